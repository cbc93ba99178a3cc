using System.Runtime.Serialization;

namespace Autodesk.Social.Services.Files.ServiceContracts
{
    /// <summary>
    /// Fault returned when a file requested for download is being uploaded and is not yet available.
    /// </summary>
    [DataContract(Namespace = "http://autodesk.com/files/2009/01")]
    public class FileNotYetAvailableFault
    {}
}
