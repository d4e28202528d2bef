using System.Globalization;
using System.Xml;
using UnityEngine;

namespace GUI3DManager
{
	/// <summary>
	/// Reads rectangles from a position or atlas XML: one element per path, with x, y, width and
	/// height attributes (y from the top).
	/// </summary>
	public class XmlPositionReader
	{
		private XmlDocument _document = new XmlDocument();

		public XmlPositionReader(TextAsset xml)
		{
			_document.LoadXml(xml.ToString());
		}

		public Rect get_position(string path)
		{
			XmlNode node = _document.SelectSingleNode(path);
			if (node == null) throw new XmlException("no element " + path);
			return new Rect(value(node, "x"), value(node, "y"), value(node, "width"), value(node, "height"));
		}

		private float value(XmlNode node, string attribute)
		{
			return float.Parse(node.Attributes[attribute].Value, CultureInfo.InvariantCulture);
		}
	}
}
