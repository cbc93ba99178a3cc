using System.Runtime.Serialization;

namespace Autodesk.Social.Services.Files.ServiceContracts
{
    /// <summary>
    /// Fault returned when a file is not found
    /// </summary>
    [DataContract(Namespace = "http://autodesk.com/files/2009/01")]
    public class NotFoundFault
    {}
}
