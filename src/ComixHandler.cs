/*
 * Plays a comic only for the first instance to wake while the static flag is unset: it pauses time
 * and shows one child page at a time, and nextPage advances it, resuming time once past the last
 * page.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComixHandler : MonoBehaviour {

    int index = -1;

    static bool shown = false;

	// Use this for initialization
	void Awake () {
        if (!shown)
        {
            shown = true;
            Time.timeScale = 0;
            nextPage();
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void nextPage()
    {
        index++;
        // One step past the last child, every page is hidden and time resumes; later calls keep
        // all pages hidden without changing the time scale.
        if (index == transform.childCount)
        {
            Time.timeScale = 1;
        }

        foreach (Transform child in transform)
        {
            if (index < transform.childCount && transform.GetChild(index) == child)
            {
                child.gameObject.SetActive(true);
            }
            else
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}
