using UnityEngine;

namespace GUI3DManager
{
	public class GUI3DStyle
	{
		public TextureMapper normal_UV;
		public TextureMapper active_UV;
		public Font font;
		public Material Font_Material;
		public TextAlignment alignment;
		public TextAnchor anchor;
	}
}
