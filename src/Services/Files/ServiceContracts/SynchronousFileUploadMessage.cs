using System.Collections.Generic;
using System.IO;
using System.ServiceModel;

namespace Autodesk.Social.Services.Files.ServiceContracts
{
    /// <summary>
    /// Message used as an input to the RestEndPoint ... specifies an where the body of the input stream contains the file to be uploaded
    /// </summary>
    [MessageContract]
    public class SynchronousFileUploadMessage
    {
        /// <summary>
        /// ApplicationId of the upload
        /// </summary>
        [MessageHeader]
        public string ApplicationId { get; set; }

        /// <summary>
        /// ScopingId of the upload
        /// </summary>
        [MessageHeader]
        public string ScopingId { get; set; }

        /// <summary>
        /// Length of the content
        /// </summary>
        [MessageHeader]
        public long ContentLength { get; set; }

        /// <summary>
        /// Attributes of the file
        /// </summary>
        [MessageHeader]
        public Dictionary<string, object> Attributes { get; set; }

        /// <summary>
        /// Stream containing the file
        /// </summary>
        [MessageBodyMember]
        public Stream Stream { get; set; }
    }
}
