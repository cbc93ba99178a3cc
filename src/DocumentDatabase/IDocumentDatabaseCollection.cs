/*
 * A queryable set of databases that can be narrowed to one database name.
 */
using System.Linq;

namespace Autodesk.Social.DocumentDatabase
{
    public interface IDocumentDatabaseCollection : IQueryable<IDocumentDatabase>
    {
        IDocumentDatabaseCollection WithName( string databaseName );
    }
}
