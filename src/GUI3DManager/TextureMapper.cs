using UnityEngine;
using GUI3DHiddenObjectsManager;

namespace GUI3DManager
{
	/// <summary>
	/// A texture and the UV rectangle of it to show: a rectangle within 1x1 is taken as UVs already,
	/// a larger one as an atlas region in pixels.
	/// </summary>
	public class TextureMapper
	{
		public Texture texture;
		public Rect uv;

		public TextureMapper(Texture texture, Rect region)
		{
			this.texture = texture;
			uv = (region.width <= 1f && region.height <= 1f) ? region : GUILayerManager.UV_mapping(texture, region);
		}
	}
}
