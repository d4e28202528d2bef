using UnityEngine;
using GUI3DHiddenObjectsManager;

namespace GUI3DManager
{
	/// <summary>
	/// An object placed on the GUI camera: the rectangle, in design units with y from the top, gives
	/// its position and its scale. Each new object lies in front of the ones before it.
	/// </summary>
	public class Empty_object
	{
		public GameObject _object;
		protected Rect screen_rect;

		public Empty_object(string name, Rect position, GameObject parent)
		{
			GUI3DSettings settings = GUI3DSettings.GetInstance();
			Camera camera = settings.GUICamera;
			screen_rect = GUILayerManager.resolution(position);
			float unit = 2f * camera.orthographicSize / Screen.height;

			_object = new GameObject(name);
			_object.layer = LayerMask.NameToLayer(settings.GUI_layer_name);
			GUILayerManager.layer += 0.01f;
			Vector3 center = camera.ScreenToWorldPoint(new Vector3(screen_rect.x + screen_rect.width / 2f, Screen.height - screen_rect.y - screen_rect.height / 2f, 0f));
			center.z = -GUILayerManager.layer;
			_object.transform.position = center;
			_object.transform.localScale = new Vector3(screen_rect.width * unit, screen_rect.height * unit, 1f);
			if (parent != null) _object.transform.parent = parent.transform;
		}
	}
}
