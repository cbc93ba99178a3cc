/*
 * Contract for one named database on a server. It lists its documents and creates them from raw
 * fields, from an object plus extra fields, under a chosen id, or in bulk, each reporting
 * DocumentCreationInfo.
 */
using System.Collections.Generic;

namespace Autodesk.Social.DocumentDatabase
{
    public interface IDocumentDatabase
    {
        string Name { get; }
        string Server { get; }

        IEnumerable<IDocument> Documents { get; }

        DocumentCreationInfo CreateDocument( IDictionary<string, object> fields );

        DocumentCreationInfo CreateDocument( object objectToAdd, Dictionary<string, object> additionalFields );

        DocumentCreationInfo CreateDocumentWithId( string id, object objectToAdd, Dictionary<string, object> additionalFields );

        IEnumerable<DocumentCreationInfo> AddDocumentsInBulk( IEnumerable<BulkAddInfo> objectsToAdd );
    }
}
