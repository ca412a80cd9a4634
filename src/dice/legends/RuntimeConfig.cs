/*
 * Holds global runtime settings: fixed version and link constants, the platform and quality labels
 * that ApplicationContext sets at startup, and the network config parsed from raw XML.
 */
using com.telrania.dice.legends.model.config;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace com.telrania.dice.legends
{
    public static class RuntimeConfig
    {
        /// <summary>
        /// The label joins Version and BuildNumber: "0.3.13" and 1683 give "0.3.13.1683", so the
        /// three must be changed together.
        /// </summary>
        public const string VersionLabel = "0.3.13.1683";
        public const string Version = "0.3.13";
        public const int BuildNumber = 1683;

        public const string ConfigUrl = "https://www.company.example/network-config.xml";

        public const string TelraniaUrl = "http://www.company.example";
        public const string CustomerSupport = "https://support.company.example/support_main.do";
        public const string TermsOfService = "https://www.company.example/terms-of-service.html";
        public const string PrivacyPolicy = "https://www.company.example/privacy-policy.html";

        public static string CurrentQuality { get; set; }
        public static string CurrentPlatform { get; set; }
        public static INetworkConfig NetworkConfig { get; private set; }

        public static void ParseNetworkConfig(string rawData)
        {
            var deserializer = new XmlSerializer(typeof(NetworkConfig));
            
            // DTDs are prohibited and no resolver is set, so the XML cannot pull in external
            // entities; a parse error throws and leaves the previous NetworkConfig in place.
            using (var reader = XmlReader.Create(new StringReader(rawData), new XmlReaderSettings { ProhibitDtd = true, XmlResolver = null }))
            {
                NetworkConfig = (NetworkConfig)deserializer.Deserialize(reader);
            }
        }
    }
}
