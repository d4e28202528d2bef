using UnityEngine;

namespace GUI3DManager
{
	/// <summary>
	/// A text on the GUI camera, in the style's font, at size times the font's size.
	/// </summary>
	public class GUI3DLabel : Empty_object
	{
		private TextMesh _mesh;

		public GUI3DLabel(string name, Rect position, string text, GUI3DStyle style, float size, GameObject parent)
			: base(name, position, parent)
		{
			_mesh = _object.AddComponent<TextMesh>();
			_mesh.font = style.font;
			_mesh.characterSize = size;
			_mesh.text = text;
		}

		public Vector3 worldposition
		{
			get { return _object.transform.position; }
		}

		public void Text_editor(string text)
		{
			_mesh.text = text;
		}
	}
}
