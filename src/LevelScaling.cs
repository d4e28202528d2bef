using UnityEngine;

/// <summary>
/// Stretches the level, this object and its children, to fill the screen's proportions. width and
/// height are the level's size in world units.
/// </summary>
public class LevelScaling : MonoBehaviour {

	public float width;
	public float height;

	// Small devices: the camera shows one quarter of the level.
	public void level_scaling()
	{
		stretch(2f);
	}

	// Big devices: the camera shows the whole level.
	public void level_scaling_big_devices()
	{
		stretch(1f);
	}

	private void stretch(float views)
	{
		float view_height = 2f * Camera.main.orthographicSize * views;
		float view_width = view_height * Screen.width / Screen.height;
		transform.localScale = new Vector3(view_width / width, view_height / height, 1f);
	}
}
