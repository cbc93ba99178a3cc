using System;
using System.Runtime.Serialization;

namespace Autodesk.Social.Services.Files
{
    /// <summary>
    /// Exception thrown when the file is found, but is too large for the caller
    /// </summary>
    [Serializable]
    public class FileTooLargeException : FilesException
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FileTooLargeException()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        public FileTooLargeException(string msg)
            : base(msg)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="inner"></param>
        public FileTooLargeException(string msg, Exception inner)
            : base(msg, inner)
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected FileTooLargeException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
