/*
 * Holds the look of a GUI3DManager widget: GUI3DButton shows normal_UV, and active_UV while
 * pressed over it, and GUI3DLabel takes its font.
 */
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

		public GUI3DStyle()
		{
		}

		/// <summary>A button style from the atlas regions name_off (normal) and name_on (active).</summary>
		public GUI3DStyle(Texture atlas, XmlPositionReader atlas_reader, string name)
		{
			// get_position throws XmlException when either region is missing, so the constructor
			// fails instead of returning a style without both mappers.
			normal_UV = new TextureMapper(atlas, atlas_reader.get_position("ObjectsList/" + name + "_off"));
			active_UV = new TextureMapper(atlas, atlas_reader.get_position("ObjectsList/" + name + "_on"));
		}
	}
}
