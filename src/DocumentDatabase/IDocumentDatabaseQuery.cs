/*
 * A built query that runs against a chosen database with paging and sorting info.
 */
using System.Collections.Generic;

namespace Autodesk.Social.DocumentDatabase
{
    public interface IDocumentDatabaseQuery
    {
        IEnumerable<IDocument> Execute( IDocumentDatabase database, PagingAndSortingInfo pagingAndSortingInfo );
    }
}
