using System;
using System.Runtime.Serialization;
using C = System.Diagnostics.CodeAnalysis;

namespace Autodesk.Social.Core.InversionOfControl
{
    /// <summary>
    /// Exception for IoC specific problems
    /// </summary>
    [Serializable]
    public class InversionOfControlException : CoreException
    {
        /// <summary>
        /// Initializes a new instance of the InversionOfControlException class.
        /// </summary>
        public InversionOfControlException()
        { }

        /// <summary>
        /// Initializes a new instance of the InversionOfControlException class.
        /// </summary>
        /// <param name="msg">Error message</param>
        public InversionOfControlException(String msg)
            : base(msg)
        { }

        /// <summary>
        /// Initializes a new instance of the InversionOfControlException class.
        /// </summary>
        /// <param name="msg">Error message</param>
        /// <param name="inner">Inner exception</param>
        public InversionOfControlException(String msg, Exception inner)
            : base(msg, inner)
        { }

        /// <summary>
        /// Special constructor for serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [C.SuppressMessage("Microsoft.Design", "CA1047:DoNotDeclareProtectedMembersInSealedTypes", Justification = "Needed for serialization.")]
        protected InversionOfControlException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}
    }
}
