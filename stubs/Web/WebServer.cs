// Stand-in for the web servers the game calls (network config, asset server, coupon and payment REST, pictures): WWW asks it in-process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Web
{
    /// <summary>What a web server answered: the body, or the error WWW reports.</summary>
    public class WebReply
    {
        public byte[] Body;
        public string Error;
    }

    /// <summary>The game server's accounts, handed to the web stand-ins by the game server stand-in when it starts.</summary>
    public interface IGameAccounts
    {
        /// <summary>The social network id (the Facebook id once connected) of the account with the game user id.</summary>
        string SocialId(string userId);

        /// <summary>Adds the coins to that account's balance as the named BalanceTransactionType, and tells its sessions.</summary>
        void Credit(string userId, long coins, string transaction);
    }

    public static class WebServer
    {
        /// <summary>The accounts the coupon and payment servers know users by and credit.</summary>
        public static IGameAccounts Accounts;

        /// <summary>
        /// The network config the config server serves: null serves network-config.xml next to the
        /// running assembly, an empty string makes the config server unreachable.
        /// </summary>
        public static string NetworkConfigXml;

        private const string ConfigFile = "network-config.xml";

        // A 1x1 transparent PNG: what every picture URL answers.
        private static readonly byte[] BlankPicture = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

        // Under the asset server's client url: <version>/platform/<platform>/quality/<quality>[/<bundle>].
        private static readonly Regex BundlePath = new Regex(@"^/[^/]+/platform/[^/]+/quality/[^/]+(/[^/]+)?$");
        private static readonly Regex GraphPicture = new Regex(@"^/[^/]+/picture$");
        private static readonly string[] PictureExtensions = { ".png", ".jpg", ".jpeg" };

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Converters = { new FractionConverter() } };

        /// <summary>Answers a GET (form null) or a POST of form fields to the url.</summary>
        public static WebReply Handle(string url, IDictionary<string, string> form)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                return Fail("400 Bad Request", url);

            var path = uri.AbsolutePath;
            if (path.EndsWith("/" + ConfigFile))
                return ServeConfig(url);

            var key = uri.Host + path.TrimEnd('/');
            var config = LoadConfig();
            if (config != null)
            {
                string request;
                if (Requests(config, "coupon").TryGetValue(key, out request))
                    return CouponServer.Answer(request, Fields(uri, form));
                if (Requests(config, "capi").TryGetValue(key, out request))
                    return PaymentServer.Answer(request, Fields(uri, form));

                var assets = UrlKey(config, "client-url");
                if (assets != null && key.StartsWith(assets + "/") && BundlePath.IsMatch(key.Substring(assets.Length)))
                    return new WebReply { Body = Encoding.UTF8.GetBytes("AssetBundle " + path) };

                var statics = UrlKey(config, "static-url");
                if (statics != null && key.StartsWith(statics + "/") && PictureExtensions.Any(e => path.EndsWith(e, StringComparison.OrdinalIgnoreCase)))
                    return new WebReply { Body = BlankPicture };
            }

            if (uri.Host == "graph.facebook.com" && GraphPicture.IsMatch(path))
                return new WebReply { Body = BlankPicture };

            return Fail("404 Not Found", url);
        }

        internal static WebReply Json(object value)
        {
            return new WebReply { Body = JsonSerializer.SerializeToUtf8Bytes(value, JsonOptions) };
        }

        internal static WebReply Fail(string status, string detail)
        {
            return new WebReply { Error = status + ": " + detail };
        }

        private static WebReply ServeConfig(string url)
        {
            if (NetworkConfigXml == string.Empty)
                return Fail("503 Service Unavailable", url);
            var text = NetworkConfigXml ?? ShippedConfig();
            return text == null ? Fail("404 Not Found", url) : new WebReply { Body = Encoding.UTF8.GetBytes(text) };
        }

        private static string ShippedConfig()
        {
            var file = Path.Combine(AppContext.BaseDirectory, ConfigFile);
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        /// <summary>The config the servers route by: the served one, or the shipped one while the config server is down.</summary>
        private static XElement LoadConfig()
        {
            var text = string.IsNullOrEmpty(NetworkConfigXml) ? ShippedConfig() : NetworkConfigXml;
            return text == null ? null : XDocument.Parse(text).Root;
        }

        /// <summary>Host and path of each request url of a service, mapped to its request type.</summary>
        private static Dictionary<string, string> Requests(XElement config, string service)
        {
            var requests = new Dictionary<string, string>();
            foreach (var request in config.Descendants(service).Descendants("request"))
            {
                var key = Key(request.Value);
                if (key != null && !requests.ContainsKey(key))
                    requests.Add(key, (string)request.Attribute("type"));
            }
            return requests;
        }

        private static string UrlKey(XElement config, string element)
        {
            var url = config.Descendants("asset-server").Elements(element).FirstOrDefault();
            return url == null ? null : Key(url.Value);
        }

        private static string Key(string url)
        {
            Uri uri;
            return Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri) ? uri.Host + uri.AbsolutePath.TrimEnd('/') : null;
        }

        /// <summary>The query's fields, overridden by the posted form's.</summary>
        private static Dictionary<string, string> Fields(Uri uri, IDictionary<string, string> form)
        {
            var fields = new Dictionary<string, string>();
            foreach (var pair in uri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = pair.Split('=', 2);
                fields[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : string.Empty;
            }
            if (form != null)
            {
                foreach (var field in form)
                    fields[field.Key] = field.Value;
            }
            return fields;
        }

        /// <summary>Writes doubles with a decimal point, so JSON readers take them as fractions and not as integers.</summary>
        private class FractionConverter : JsonConverter<double>
        {
            public override double Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                return reader.GetDouble();
            }

            public override void Write(Utf8JsonWriter writer, double value, JsonSerializerOptions options)
            {
                writer.WriteRawValue(value.ToString("0.0##############", CultureInfo.InvariantCulture));
            }
        }
    }
}
