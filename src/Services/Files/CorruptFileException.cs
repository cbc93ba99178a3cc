using System;
using System.Runtime.Serialization;

namespace Autodesk.Social.Services.Files
{
    /// <summary>
    /// Exception thrown when a file is found that is corrupt or incomplete
    /// </summary>
    [Serializable]
    public class CorruptFileException : FilesException
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public CorruptFileException()
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        public CorruptFileException(string msg)
            : base(msg)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="inner"></param>
        public CorruptFileException(string msg, Exception inner)
            : base(msg, inner)
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected CorruptFileException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}
    }
}
