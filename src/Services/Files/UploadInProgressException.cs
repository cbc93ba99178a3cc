using System;
using System.Runtime.Serialization;

namespace Autodesk.Social.Services.Files
{
    /// <summary>
    /// Thrown if a file is found that is currently being uploaded
    /// </summary>
    [Serializable]
    public class UploadInProgressException : FilesException
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public UploadInProgressException()
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        public UploadInProgressException(string msg)
            : base(msg)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="inner"></param>
        public UploadInProgressException(string msg, Exception inner)
            : base(msg, inner)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected UploadInProgressException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}
    }
}
