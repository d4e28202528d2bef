/*
 * Maps this object's screen point under the main camera into GUI camera world space, moves it to
 * the GUI layer, and sets depth 10 past far clip.
 */
using UnityEngine;

public class CamerLayerSwap : MonoBehaviour {

	public Camera FromCamera;
	public Camera ToCamera;

	public Vector3 ToCamera_position;
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	
	 
	}

	Vector3 camera_swap()
	{
		Vector3 screen_pos = Camera.main.WorldToScreenPoint(transform.position);
		Vector3 world_position = GUI3DSettings.GetInstance().GUICamera.ScreenToWorldPoint( screen_pos );
		gameObject.layer = LayerMask.NameToLayer(GUI3DSettings.GetInstance().GUI_layer_name);
		world_position.z =  GUI3DSettings.GetInstance().GUICamera.farClipPlane + 10f;
		return world_position;
	}
}
