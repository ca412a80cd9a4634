/*
 * One key/value pair from an XML item element, with both parts kept as unparsed strings.
 */
using System.Xml.Serialization;

namespace com.telrania.dice.legends.model.config
{
	[XmlType("item")]
	public struct Variable
	{
		[XmlAttribute("key")]
		public string Type { get; set; }

		[XmlAttribute("value")]
		public string Value { get; set; }
	}
}
