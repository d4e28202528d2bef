using UnityEngine;

/// <summary>
/// The GUI camera, layer, design size and material that the GUI3DManager widgets are built with.
/// </summary>
public class GUI3DSettings : MonoBehaviour {

	public Camera GUICamera;
	public string GUI_layer_name;
	public float DESIGN_WIDTH;
	public float DESIGN_HEIGHT;
	public Material material;

	private static GUI3DSettings _settings = null;

	void Awake()
	{
		if(_settings == null)
		{
			_settings = this;
		}
	}

	public static GUI3DSettings GetInstance()
	{
		return _settings;
	}
}
