/*
 * A half-height orthographic size makes one world unit equal one screen pixel.
 */
using UnityEngine;

public class OrthographicSize : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {

		gameObject.camera.orthographicSize = Screen.height * 0.5f;
		
	}
	
	void Start () {
	
	}
	
	void Update(){
		
	}
}
