/*
 * Deserializes the network-config XML root into server endpoints, a mixed list of service configs
 * and two key/value variable lists. It then answers typed lookups over them: endpoints by
 * connection type, services by runtime type, and variables by enum name, converted by
 * ParseVariable.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Globalization;

namespace com.telrania.dice.legends.model.config
{
	[XmlRoot("network-config")]
	public class NetworkConfig : INetworkConfig
	{
		public enum ConnectionType
		{
			[XmlEnum("tcp")]
			Tcp,

			[XmlEnum("bluebox")]
			BlueBox,

			[XmlEnum("websocket")]
			WebSocket
		}

		[XmlArray("sfs")]
		[XmlArrayItem("endpoint", typeof(EndPoint))]
		public EndPoint[] SfsEndPoints { get; set; }

		/// <summary>
		/// The element name picks the bound class, so this array holds CApiConfig,
		/// AssetServerConfig and CouponConfig objects side by side.
		/// </summary>
		[XmlArray("services")]
		[XmlArrayItem("capi", typeof (CApiConfig))]
		[XmlArrayItem("asset-server", typeof (AssetServerConfig))]
		[XmlArrayItem("coupon", typeof(CouponConfig))]
		public object[] Services { get; set; }

		[XmlArray("social")]
		[XmlArrayItem("item", typeof(Variable))]
		public Variable[] SocialVariables { get; set; }

		[XmlArray("variables")]
		[XmlArrayItem("item", typeof(Variable))]
		public Variable[] ServerVariables { get; set; }

		public IEnumerable<EndPoint> GetSfsEndPoints(ConnectionType connectionType)
		{
			return SfsEndPoints.Where(e => e.ConnectionType == connectionType);
		}

		public T GetServiceConfig<T>()
		{
			// Returns the first service of type T; for a class T with no such entry, the cast of
			// null yields null.
			return (T) Services.FirstOrDefault(s => s is T);
		}

		public T GetSocialVariable<T>(SocialVariables variable)
		{
			// Keys must match the enum name exactly; with no match, the default Variable has a
			// null Value, which comes back as null for string and throws for numeric or bool T.
			string rawValue = SocialVariables.FirstOrDefault(v => v.Type.Equals(variable.ToString())).Value;
			return ParseVariable<T>(rawValue);
		}

		public T GetServerVariable<T>(ServerVariables variable)
		{
			string rawValue = ServerVariables.FirstOrDefault(v => v.Type.Equals(variable.ToString())).Value;
			return ParseVariable<T>(rawValue);
		}

		/// <summary>
		/// Reads float and double with the invariant culture, so "1.5" reads the same on every
		/// device. Any unlisted T throws.
		/// </summary>
		private T ParseVariable<T>(string value)
		{
			if(typeof(T) == typeof(string))
				return (T)(object)value;
			if(typeof(T) == typeof(int))
				return (T)(object)int.Parse(value);
			if(typeof(T) == typeof(float))
				return (T)(object)float.Parse(value, CultureInfo.InvariantCulture);
			if(typeof(T) == typeof(long))
				return (T)(object)long.Parse(value);
			if (typeof(T) == typeof(double))
				return (T)(object)double.Parse(value, CultureInfo.InvariantCulture);
			if(typeof(T) == typeof(bool))
				return (T)(object)Boolean.Parse(value);
			throw new NotImplementedException();
		}
	}

}
