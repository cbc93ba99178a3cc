using System.Runtime.Serialization;

namespace Autodesk.Social.Services.Files.ServiceContracts
{
    /// <summary>
    /// Fault returned when an upload of the file is already in progress.
    /// </summary>
    [DataContract(Namespace = "http://autodesk.com/files/2009/01")]
    public class UploadAlreadyInProgressFault
    {}
}
