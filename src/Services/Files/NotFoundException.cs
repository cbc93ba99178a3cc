using System;
using System.Runtime.Serialization;

namespace Autodesk.Social.Services.Files
{
    /// <summary>
    /// Exception thrown when a file is not found
    /// </summary>
    [Serializable]
    public class NotFoundException : FilesException
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public NotFoundException()
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        public NotFoundException(string msg)
            : base(msg)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="inner"></param>
        public NotFoundException(string msg, Exception inner)
            : base(msg, inner)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected NotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}
    }
}
