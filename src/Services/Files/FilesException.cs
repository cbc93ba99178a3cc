using System;
using System.Runtime.Serialization;
using Autodesk.Social.Core;

namespace Autodesk.Social.Services.Files
{
    /// <summary>
    /// THrown when a files error occurrs
    /// </summary>
    [Serializable]
    public class FilesException : CoreException
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FilesException()
        {}
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        public FilesException(string msg) : base(msg)
        {}
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="inner"></param>
        public FilesException(string msg, Exception inner)
            : base(msg, inner)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected FilesException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}
    }
}
