using System.ServiceModel;
using System.IO;
using System.Collections.Generic;

namespace Autodesk.Social.Services.Files.ServiceContracts
{
    /// <summary>
    /// Message for getting a download stream
    /// </summary>
    [MessageContract]
    public class FileDownloadMessage
    {
        /// <summary>
        /// Id Of the file to download
        /// </summary>
        [MessageHeader]
        public string FileId { get; set; }
    }

    /// <summary>
    /// Message for getting a download stream
    /// </summary>
    [MessageContract]
    public class FileDownloadMessageStream : System.IDisposable
    {
        /// <summary>
        /// Id Of the file to download
        /// </summary>
        [MessageHeader]
        public string FileId { get; set; }

        /// <summary>
        /// Attributes of the file
        /// </summary>
        [MessageHeader]
        public IDictionary<string, object> Attributes { get; set; }

        /// <summary>
        /// length of the stream
        /// </summary>
        [MessageHeader]
        public long StreamLength { get; set; }

        /// <summary>
        /// Stream containing the file
        /// </summary>
        [MessageBodyMember]
        public Stream Stream { get; set; }

        /// <summary>
        /// Dispose this object
        /// </summary>
        public void Dispose()
        {
            // Safe to call more than once; the stream is cleared after it is disposed.
            if (Stream != null)
            {
                // Disposing the message closes the file content stream it carries.
                Stream.Dispose();
                Stream = null;
            }
        }
    }
}
