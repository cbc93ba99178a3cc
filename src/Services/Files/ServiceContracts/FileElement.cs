using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Autodesk.Social.Services.Files.ServiceContracts
{
    /// <summary>
    /// A soap serializable DataContract that contains attribute-based information about a file
    /// </summary>
    [DataContract(Name = "FileElement", Namespace = "http://autodesk.com/files/2009/01")]
    public class FileElement : IExtensibleDataObject
    {
        /// <summary>
        /// Starts as an empty dictionary so a new element never has null attributes unless a null
        /// is set.
        /// </summary>
        private IDictionary<string, object> _attributes = new Dictionary<string, object>();

        /// <summary>
        /// ID of the file
        /// </summary>
        [DataMember (Name = "Id")]
        public string Id { get; set; }

        /// <summary>
        /// Size of the file
        /// </summary>
        [DataMember (Name="Size")]
        public long Size { get; set; }

        /// <summary>
        /// Time the file was created
        /// </summary>
        [DataMember (Name="CreationTime")]
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// Indicates if the file is uploading or not
        /// </summary>
        [DataMember (Name="IsUploading")]
        public bool IsUploading { get; set; }

        /// <summary>
        /// List of attributes
        /// </summary>
        [DataMember (Name="Attributes")]
        public IDictionary<string, object> Attributes
        {
            // The setter stores the given dictionary itself, so elements built from a file share
            // the file's attribute dictionary.
            get { return _attributes; }
            set { _attributes = value; }
        }

        /// <summary>
        /// Data Extension Object
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
