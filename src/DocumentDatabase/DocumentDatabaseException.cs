/*
 * Defines the exceptions for document database failures: a base type deriving from CoreException
 * and three subtypes, for a server that cannot be reached, a missing document and a revision
 * mismatch. Each type has the usual four constructors, so callers can throw with no message, with
 * a message, or with a message and an inner exception. The protected constructors let instances be
 * rebuilt from serialized data. Only BadRevisionException carries extra state, which it writes and
 * reads under fixed keys so that DocumentId and Revision survive serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using Autodesk.Social.Core;

namespace Autodesk.Social.DocumentDatabase
{
    /// <summary>
    /// Exception thrown when something unexpected happens with the document database
    /// </summary>
    [Serializable]
    public class DocumentDatabaseException : CoreException
    {
        public DocumentDatabaseException()
        {
        }

        public DocumentDatabaseException(string msg) : base(msg)
        {
        }
        
        public DocumentDatabaseException(string msg, Exception inner) : base(msg, inner)
        {
        }

        /// <summary>
        /// The serialization infrastructure calls this to rebuild a serialized instance, and
        /// chaining to the base restores the message and the inner exception.
        /// </summary>
        protected DocumentDatabaseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Exception thrown when the server can not be connected to
    /// </summary>
    [Serializable]
    public class DatabaseServerNotAvailableException : DocumentDatabaseException
    {
        public DatabaseServerNotAvailableException()
        {
        }

        public DatabaseServerNotAvailableException(string msg) : base(msg)
        {
        }
        
        public DatabaseServerNotAvailableException(string msg, Exception inner) : base(msg, inner)
        {
        }

        protected DatabaseServerNotAvailableException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    /// <summary>
    /// Exception thrown when a document with the given id does not exist
    /// </summary>
    [Serializable]
    public class ResourceNotFoundException : DocumentDatabaseException
    {
        public ResourceNotFoundException()
        {
        }

        public ResourceNotFoundException(string msg) : base(msg)
        {
        }
        
        public ResourceNotFoundException(string msg, Exception inner) : base(msg, inner)
        {
        }

        protected ResourceNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
    
    /// <summary>
    /// Exception thrown when the revision doesn't match the expected/required revision in the database
    /// </summary>
    [Serializable]
    public class BadRevisionException : DocumentDatabaseException
    {
        public BadRevisionException()
        {
        }

        public BadRevisionException(string msg) : base(msg)
        {
        }
        
        public BadRevisionException(string msg, Exception inner) : base(msg, inner)
        {
        }

        protected BadRevisionException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // These key names must match the ones written in GetObjectData exactly, or GetValue
            // throws SerializationException during deserialization.
            DocumentId = (String)info.GetValue("DocumentId", typeof(string));
            Revision = (String)info.GetValue("Revision", typeof(string));
        }

        /// <summary>
        /// No constructor sets this, so it stays null unless the code that throws the exception
        /// assigns it after construction.
        /// </summary>
        public String DocumentId { get; set; }

        public String Revision { get; set; }

        [SecurityPermission(SecurityAction.Demand,SerializationFormatter=true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Calling the base first keeps the message, stack trace and inner exception in the
            // serialized data, and the two extra values are added alongside them.
            base.GetObjectData(info, context);
            info.AddValue("DocumentId", DocumentId);
            info.AddValue("Revision", Revision);
        }
    }
}
