using System.Runtime.Serialization;

namespace Autodesk.Social.Services.Files.ServiceContracts
{
    /// <summary>
    /// Fault returned when a file has an error
    /// </summary>
    [DataContract(Namespace = "http://autodesk.com/files/2009/01")]
    public class FileFault
    {}
}
