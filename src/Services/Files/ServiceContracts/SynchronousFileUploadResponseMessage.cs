using System.ServiceModel;

namespace Autodesk.Social.Services.Files.ServiceContracts
{
    /// <summary>
    /// Message used as an output from the Synchronous Upload method
    /// </summary>
    [MessageContract]
    public class SynchronousFileUploadResponseMessage
    {
        /// <summary>
        /// Id of the resulting file
        /// </summary>
        [MessageHeader]
        public string FileId { get; set; }
    }
}
