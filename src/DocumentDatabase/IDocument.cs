/*
 * Contract for one stored document with id, revision and raw fields, supporting revision, cloning,
 * deletion and typed deserialization.
 */
using System.Collections.Generic;

namespace Autodesk.Social.DocumentDatabase
{
    public interface IDocument
    {
        string Id { get; }
        string Revision { get; }

        Dictionary<string, object> Fields { get; }

        void ReviseDocument( object newObject, IDictionary<string, object> extraFields );

        IDocument Clone();

        void Delete();

        T DeserializeToObject<T>() where T : class, new();
    }
}
