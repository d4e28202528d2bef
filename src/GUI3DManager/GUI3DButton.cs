using UnityEngine;

namespace GUI3DManager
{
	/// <summary>
	/// A button: a click is a press and a release over it. While pressed over it, it shows the
	/// style's active_UV. A toggle keeps its state (0 or 1) and flips it on each click.
	/// </summary>
	public class GUI3DButton : GUI3DTexture
	{
		public Renderer renderer;
		public int state;
		private GUI3DStyle _style;
		private bool _pressed;

		public GUI3DButton(string name, Rect position, GUI3DStyle style, GameObject parent)
			: this(name, position, style, 0, parent)
		{
		}

		public GUI3DButton(string name, Rect position, GUI3DStyle style, int state, GameObject parent)
			: base(name, position, style.normal_UV, parent)
		{
			_style = style;
			this.state = state;
			renderer = _object.renderer;
		}

		public GUI3DButton(string name, Rect position, GUI3DStyle style, GameObject parent, bool transparent, bool collider)
			: this(name, position, style, parent, transparent, Vector3.one, collider)
		{
		}

		/// <summary>scale multiplies the button's size; collider lets Button_Click_ray find it.</summary>
		public GUI3DButton(string name, Rect position, GUI3DStyle style, GameObject parent, bool transparent, Vector3 scale, bool collider)
			: base(name, position, style.normal_UV, parent, transparent)
		{
			_style = style;
			renderer = _object.renderer;
			Vector3 size = _object.transform.localScale;
			size.x *= scale.x;
			size.y *= scale.y;
			_object.transform.localScale = size;
			if (collider) _object.AddComponent<BoxCollider>();
		}

		/// <summary>Over the rectangle the button was placed on.</summary>
		public bool button_click()
		{
			Vector3 mouse = Input.mousePosition;
			return click(_object.active && screen_rect.Contains(new Vector2(mouse.x, Screen.height - mouse.y)));
		}

		public bool button_click(int state)
		{
			if (!button_click()) return false;
			this.state = state;
			return true;
		}

		public bool button_click(GUI3DStyle off, GUI3DStyle on)
		{
			if (!button_click()) return false;
			state = 1 - state;
			_style = (state == 1) ? off : on;
			set_mapper(_style.normal_UV);
			return true;
		}

		/// <summary>Over the button where it is now, through the GUI camera and its collider.</summary>
		public bool Button_Click_ray()
		{
			RaycastHit hit;
			Ray ray = GUI3DSettings.GetInstance().GUICamera.ScreenPointToRay(Input.mousePosition);
			return click(_object.active && Physics.Raycast(ray, out hit) && hit.collider.gameObject == _object);
		}

		private bool click(bool over)
		{
			if (Input.GetMouseButtonDown(0)) _pressed = over;
			set_mapper((Input.GetMouseButton(0) && _pressed && over) ? _style.active_UV : _style.normal_UV);
			return _pressed && over && Input.GetMouseButtonUp(0);
		}
	}
}
