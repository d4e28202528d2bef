using UnityEngine;

namespace GUI3DManager
{
	/// <summary>
	/// A textured quad on the GUI camera, with its own copy of the GUI material.
	/// </summary>
	public class GUI3DTexture : Empty_object
	{
		public Rect uv;
		public bool transparent;

		public GUI3DTexture(string name, Rect position, TextureMapper mapper, GameObject parent)
			: this(name, position, mapper, parent, false)
		{
		}

		public GUI3DTexture(string name, Rect position, TextureMapper mapper, GameObject parent, bool transparent)
			: base(name, position, parent)
		{
			this.transparent = transparent;
			_object.AddComponent<MeshRenderer>().material = new Material(GUI3DSettings.GetInstance().material);
			set_mapper(mapper);
		}

		protected void set_mapper(TextureMapper mapper)
		{
			_object.renderer.material.mainTexture = mapper.texture;
			uv = mapper.uv;
		}

		public void reset_uvs()
		{
			uv = new Rect(0f, 0f, 1f, 1f);
		}
	}
}
