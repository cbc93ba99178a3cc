using System.Net;

namespace Autodesk.Social.Web
{
    /// <summary>
    /// A simple wrapper to <see cref="System.Net.WebRequest">System.Net.WebRequest</see>
    /// The motivation behind this interface is doing dependency injection so that we can do unit test.
    /// </summary>
    public interface IWebRequestFactory
    {
        /// <summary>
        /// Behind an interface, so requests can be replaced in tests.
        /// </summary>
        WebRequest CreateRequest( string url );
    }
}
