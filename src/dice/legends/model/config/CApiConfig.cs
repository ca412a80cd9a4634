/*
 * Binds a list of request elements, each pairing a type attribute with a URL in its text, and
 * looks up the URL for one request type.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace com.telrania.dice.legends.model.config
{
	[XmlType("capi")]
	public class CApiConfig
	{
		[XmlArray("requests")]
		[XmlArrayItem("request", typeof (CApiConfig.Request))]
		public Request[] Requests { get; set; }

		[XmlType("capi-request-type")] public enum RequestType
		{
			[XmlEnum("get-payment-page")]
			GetPaymentPage = 0,

			[XmlEnum("create-transaction")]
			CreateTransaction = 1,

			[XmlEnum("update-transaction")]
			UpdateTransaction = 2,
		}

		public string GetRequestUrl(RequestType type)
		{
			// A missing type, a null Requests array or a null entry all surface as one plain
			// Exception naming the type; with duplicate types the first one listed wins.
			try
			{
				return Requests.First(r => r.RequestType == type).Url;
			}
			catch
			{
				throw new Exception(string.Format("Request {0} is not presented in config", type));
			}
		}

		[XmlType("capi-request")] public class Request
		{
			[XmlAttribute("type")]
			public RequestType RequestType { get; set; }

			[XmlText]
			public string Url { get; set; }
		}
	}

}
