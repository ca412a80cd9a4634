/*
 * Maps each coupon request type to a URL bound from XML and returns the URL for a given type.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace com.telrania.dice.legends.model.config
{
	[XmlType("coupon")]
	public class CouponConfig
	{
		[XmlArray("requests")]
		[XmlArrayItem("request", typeof (CouponConfig.Request))]
		public Request[] Requests { get; set; }

		/// <summary>
		/// Members carry no explicit numbers, so they run 0 to 7 in listed order; the XML uses the
		/// XmlEnum names, such as collectAll.
		/// </summary>
		[XmlType("coupon-request-type")] public enum RequestType
		{
			[XmlEnum("coupons")]
			Coupons,

			[XmlEnum("collect")]
			Collect,

			[XmlEnum("collectAll")]
			CollectAll,

			[XmlEnum("create")]
			Create,

			[XmlEnum("createSend")]
			CreateSend,

			[XmlEnum("reject")]
			Reject,

			[XmlEnum("send")]
			Send,

			[XmlEnum("userStats")]
			UserStats
		}

		public string GetRequestUrl(RequestType type)
		{
			// An absent type or a null Requests array becomes one Exception naming the type;
			// duplicate types resolve to the first entry.
			try
			{
				return Requests.First(r => r.RequestType == type).Url;
			}
			catch
			{
				throw new Exception(string.Format("Request {0} is not presented in config", type));
			}
		}

		[XmlType("coupon-request")] public class Request
		{
			[XmlAttribute("type")]
			public RequestType RequestType { get; set; }

			[XmlText]
			public string Url { get; set; }
		}
	}

}
