// Stands in for the document database server's queries: each query is a test on a document's id,
// revision or fields, run over the in-memory database's documents. Only the queries that the
// repositories create are implemented; the others throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Social.DocumentDatabase;
using Autodesk.Social.DocumentDatabase.RepositoryImplementation;

namespace Stubs.DocumentDatabase
{
    public class InMemoryQueryFactory : IQueryFactory
    {
        /// <summary>
        /// Every named field equals its value; "_id" is the document's id.
        /// </summary>
        public IDocumentDatabaseQuery CreateMultipleFieldQuery(IDictionary<string, object> queryValues)
        {
            var wanted = queryValues.ToDictionary(v => v.Key, v => InMemoryDatabase.ToPlainValue(v.Value));
            return new InMemoryQuery(doc => wanted.All(w =>
                {
                    object value;
                    return w.Key == "_id" ? doc.Id == (string)w.Value : doc.Fields.TryGetValue(w.Key, out value) && Equals(value, w.Value);
                }));
        }

        public IDocumentDatabaseQuery CreateByDocumentIdAndRevisionQuery(string documentId, string revision)
        {
            return new InMemoryQuery(doc => doc.Id == documentId && doc.Revision == revision);
        }

        public IDocumentDatabaseQuery CreateByMultipleIdsQuery(IEnumerable<string> documentIds)
        {
            var ids = new HashSet<string>(documentIds);
            return new InMemoryQuery(doc => ids.Contains(doc.Id));
        }

        public IDocumentDatabaseQuery CreateSingleFieldQuery(string fieldName, string fieldValue)
        {
            throw new NotSupportedException();
        }

        public IDocumentDatabaseQuery CreateSingleFieldRangeQuery(string fieldName, string firstValue, string lastValue)
        {
            throw new NotSupportedException();
        }

        public IDocumentDatabaseQuery CreateMultipleFieldQueryWithIdFieldAggregation(IDictionary<string, object> queryValues, string fieldToAggregate)
        {
            throw new NotSupportedException();
        }

        public IDocumentDatabaseQuery CreateMultipleFieldQueryWithBulkGet(IDictionary<string, object> queryValues, string fieldToDoBulkGetOn, IEnumerable<object> fieldValues)
        {
            throw new NotSupportedException();
        }

        public IDocumentDatabaseQuery CreateMultipleFieldQueryWithGrouping(IDictionary<string, object> queryValues, string fieldToGroupBy)
        {
            throw new NotSupportedException();
        }

        public IDocumentDatabaseQuery CreateMultipleFieldJoinedQuery(PrimaryQueryInfoForJoin primaryQueryInfo, IEnumerable<JoinInfo> joins)
        {
            throw new NotSupportedException();
        }

        public IDocumentDatabaseQuery CreateByDocumentIdQuery(string documentId)
        {
            throw new NotSupportedException();
        }

        public IDocumentDatabaseQuery CreateStartsWithQuery(IDictionary<string, object> queryValues, string startsWithField, string searchString)
        {
            throw new NotSupportedException();
        }

        public IDocumentDatabaseQuery CreateSingleWordStartsWithQuery(IDictionary<string, object> queryValues, string startsWithField, string searchString)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Derives from RepositoryBase only to apply its paging and sorting rule to the matches.
    /// </summary>
    internal class InMemoryQuery : RepositoryBase, IDocumentDatabaseQuery
    {
        private readonly Func<IDocument, bool> _matches;

        public InMemoryQuery(Func<IDocument, bool> matches)
            : base(null, null, null)
        {
            _matches = matches;
        }

        public IEnumerable<IDocument> Execute(IDocumentDatabase database, PagingAndSortingInfo pagingAndSortingInfo)
        {
            return ApplyPagingAndSortingToDocumentList(pagingAndSortingInfo, database.Documents.Where(_matches)).ToList();
        }
    }
}
