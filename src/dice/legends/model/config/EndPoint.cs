/*
 * One server address bound from XML: a connection-type attribute plus host and port elements.
 */
using System.Xml.Serialization;

namespace com.telrania.dice.legends.model.config
{
	public class EndPoint
	{
		[XmlAttribute("type")]
		public NetworkConfig.ConnectionType ConnectionType { get; set; }

		[XmlElement("host")]
		public string Host { get; set; }

		[XmlElement("port")]
		public int Port { get; set; }
	}

}
