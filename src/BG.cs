/*
 * Applies the assigned texture to this object's material on start.
 */
using UnityEngine;

public class BG : MonoBehaviour {
	
	public Texture BG_Texture;
	public TextAsset _xml;
	
	void Start () {

		gameObject.renderer.material.mainTexture=BG_Texture;
		
	}

	void Update () {
	
	}
}
