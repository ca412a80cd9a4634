// Stand-in for the web servers the game calls (network config, asset server, coupon and payment REST, pictures): WWW asks it in-process.
using System.Collections.Generic;

namespace Web
{
    /// <summary>What a web server answered: the body, or the error WWW reports.</summary>
    public class WebReply
    {
        public byte[] Body;
        public string Error;
    }

    public static class WebServer
    {
        /// <summary>Answers a GET (form null) or a POST of form fields to the url.</summary>
        public static WebReply Handle(string url, IDictionary<string, string> form)
        {
            return new WebReply { Error = "404 Not Found: " + url };
        }
    }
}
