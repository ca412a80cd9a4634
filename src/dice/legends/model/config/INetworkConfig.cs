/*
 * Configuration lookup keyed by enums: endpoints chosen by connection type, typed server and
 * social variable reads, and a service config picked by its type parameter.
 */
using System.Collections.Generic;

namespace com.telrania.dice.legends.model.config {
	public interface INetworkConfig {
		IEnumerable<EndPoint> GetSfsEndPoints(NetworkConfig.ConnectionType connectionType);

		/// <summary>
		/// The caller's T must match the stored variable's type.
		/// </summary>
		T GetServerVariable<T>(ServerVariables variable);

		T GetSocialVariable<T>(SocialVariables variable);

		T GetServiceConfig<T>();
	}
}
