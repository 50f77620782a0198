// A stand-in for the blur image effect of Unity's standard assets: nothing is drawn, so only
// `enabled`, which StageHandler.gameover sets, tells whether the blur shows.
using UnityEngine;

public class BlurEffect : MonoBehaviour {
}
