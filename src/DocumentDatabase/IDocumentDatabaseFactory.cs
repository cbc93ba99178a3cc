/*
 * Builds the document-database objects: a server from its URL, a collection over queryable
 * databases, a database from URL and name, and a document from location, id, revision and fields.
 */
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Social.DocumentDatabase
{
    public interface IDocumentDatabaseFactory
    {
        IDocumentDatabaseServer GetServer( string serverUrl );

        IDocumentDatabaseCollection CreateDatabaseCollection( IQueryable<IDocumentDatabase> collection );

        IDocumentDatabase CreateDatabase( string serverUrl, string databaseName );

        IDocument CreateDocument( string serverUrl, string databaseName, string id, string revision, IEnumerable<KeyValuePair<string, object>> fields );
    }
}
