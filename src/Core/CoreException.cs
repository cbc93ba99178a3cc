using System;
using System.Reflection;
using System.Runtime.Serialization;
using C = System.Diagnostics.CodeAnalysis;

namespace Autodesk.Social.Core
{
    /// <summary>
    /// Base class for all core exceptions
    /// </summary>
    [Serializable]
    public class CoreException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the CoreException class.
        /// </summary>
        public CoreException()
        { }

        /// <summary>
        /// Initializes a new instance of the CoreException class.
        /// </summary>
        /// <param name="msg">Error message</param>
        public CoreException(String msg)
            : base(msg)
        { }

        /// <summary>
        /// Initializes a new instance of the CoreException class.
        /// </summary>
        /// <param name="msg">Error message</param>
        /// <param name="inner">Inner exception</param>
        public CoreException(String msg, Exception inner)
            : base(msg, inner)
        { }

        /// <summary>
        /// Special constructor for serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        [C.SuppressMessage("Microsoft.Design", "CA1047:DoNotDeclareProtectedMembersInSealedTypes", Justification = "Needed for serialization.")]
        protected CoreException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Takes whatever exception is passed in and does
        /// its best to rethrow the exception as a CoreException
        /// if possible.
        /// </summary>
        /// <param name="exception">The exception to re-throw</param>
        /// <exception cref="Exception">Always throws an exception</exception>
        public static void WrapAndRethrowException(Exception exception)
        {
            // removeDetails is always true here, so the thrown message is always the generic
            // server error text.
            var newException = WrapException(exception, true);
            throw newException;
        }

        /// <summary>
        /// Takes the passed in exception and repackages into
        /// an exception that derives from CoreException.  If this
        /// is not possible returns an InternalSvrErr exception.
        /// </summary>
        /// <param name="exception">Exception to wrap</param>
        /// <param name="removeDetails">If true removes the details</param>
        /// <returns>Newly wrapped exception</returns>
        public static Exception WrapException(Exception exception, bool removeDetails)
        {
            var exceptionType = exception.GetType();
            // The result has the original's exact type, built through its public single-string
            // constructor. Only the message carries over; the inner exception, stack trace and
            // other properties are not kept. A null exception throws NullReferenceException.
            var ctor = exceptionType.GetConstructor(new[] { typeof(string) });

            // Types without a public (string) constructor fall back to a plain Exception, which
            // does not derive from CoreException.
            if (ctor == null)
            {
                return new Exception(removeDetails ? Constants.InternalSvrErrMsg : exception.Message);
            }

            // If that constructor throws, Invoke wraps the error in TargetInvocationException.
            return (Exception)ctor.Invoke(new object[] { removeDetails ? Constants.InternalSvrErrMsg : exception.Message });
        }
    }
}
