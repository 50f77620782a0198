/*
 * Sets the main texture on the KennyBody2 (Instance) material: with no copTexture, one random
 * index picks both mesh and texture; otherwise copTexture applies and the mesh stays.
 */
using UnityEngine;

public class SetTexture : MonoBehaviour {

	public Texture[] texture;
	public Mesh[] mesh;
	public Texture copTexture;
	// Use this for initialization
	void Start () {
		if(copTexture==null){
			// texture and mesh need matching lengths, as one index serves both.
			int index = Random.Range(0,texture.Length);
			transform.GetComponent<SkinnedMeshRenderer>().sharedMesh=mesh[index];
			Material tempMat=null;
			foreach(Material childMat in renderer.materials){
				if(childMat.name=="KennyBody2 (Instance)"){
					tempMat=	childMat;
				}
			}
			if(tempMat){
				tempMat.SetTexture("_MainTex", texture[index]);
				
			}
		}
		else{
			Material tempMat=null;
			foreach(Material childMat in renderer.materials){
				if(childMat.name=="KennyBody2 (Instance)"){
					tempMat=	childMat;
				}
			}
			if(tempMat){
				tempMat.SetTexture("_MainTex", copTexture);
				
			}
		}
	}
}
