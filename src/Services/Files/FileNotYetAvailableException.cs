using System;
using System.Runtime.Serialization;

namespace Autodesk.Social.Services.Files
{
    /// <summary>
    /// Exception thrown when the file is found, but is not yet available for download
    /// </summary>
    [Serializable]
    public class FileNotYetAvailableException : FilesException
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FileNotYetAvailableException()
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        public FileNotYetAvailableException(string msg)
            : base(msg)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="inner"></param>
        public FileNotYetAvailableException(string msg, Exception inner)
            : base(msg, inner)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected FileNotYetAvailableException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}
    }
}
