using System.Net;
using Autodesk.Social.Core;

namespace Autodesk.Social.Web
{
    /// <summary>
    /// A class that creates web requests
    /// </summary>
    internal class WebRequestFactory : IWebRequestFactory
    {
        /// <summary>
        /// Creates a web request for the input url
        /// </summary>
        /// <param name="url"></param>
        public WebRequest CreateRequest(string url)
        {
            // The scheme of the url decides which request subclass comes back, so callers may need
            // to cast to HttpWebRequest for HTTP-only settings.
            return WebRequest.Create(url);
        }
    }
}
