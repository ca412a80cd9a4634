/*
 * Holds three URL strings bound by XmlSerializer to the editor-url, client-url and static-url
 * elements.
 */
using System.Xml.Serialization;

namespace com.telrania.dice.legends.model.config
{
	public class AssetServerConfig
	{
		[XmlElement("editor-url")]
		public string EditorUrl { get; set; }

		[XmlElement("client-url")]
		public string ClientUrl { get; set; }

		[XmlElement("static-url")]
		public string StaticUrl { get; set; }
	}

}
