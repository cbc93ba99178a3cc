using System.ServiceModel;
using System.IO;

namespace Autodesk.Social.Services.Files.ServiceContracts
{
    /// <summary>
    /// Message used as an input to the RestEndPoint ... specifies an where the body of the input stream contains the chunk of data to uploaded to 
    /// the specified file id.
    /// </summary>
    [MessageContract]
    public class FileUploadMessage
    {
        /// <summary>
        /// Id of the upload
        /// </summary>
        [MessageHeader]
        public string UploadId { get; set; }

        /// <summary>
        /// Stream containing the file
        /// </summary>
        [MessageBodyMember]
        public Stream Stream { get; set; }
    }
}
