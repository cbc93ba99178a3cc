/*
 * Builds IDocumentDatabaseQuery objects from criteria. Each method returns a query that does
 * nothing until Execute runs it against a database. Variants match one field, a field range or
 * several fields, optionally aggregating ids, bulk-getting over a list of values, grouping or
 * joining. Others select by id, by id and revision, by prefix search or by a list of ids. The file
 * also holds SortOrder.
 */
using System.Collections.Generic;
using Autodesk.Social.DocumentDatabase;

namespace Autodesk.Social.DocumentDatabase
{
    public interface IQueryFactory
    {
        IDocumentDatabaseQuery CreateSingleFieldQuery( string fieldName, string fieldValue );

        IDocumentDatabaseQuery CreateSingleFieldRangeQuery( string fieldName, string firstValue, string lastValue );

        IDocumentDatabaseQuery CreateMultipleFieldQuery( IDictionary<string, object> queryValues );

        IDocumentDatabaseQuery CreateMultipleFieldQueryWithIdFieldAggregation( IDictionary<string, object> queryValues, string fieldToAggregate );

        IDocumentDatabaseQuery CreateMultipleFieldQueryWithBulkGet( IDictionary<string, object> queryValues, string fieldToDoBulkGetOn,
                                                                    IEnumerable<object> fieldValues );

        IDocumentDatabaseQuery CreateMultipleFieldQueryWithGrouping( IDictionary<string, object> queryValues, string fieldToGroupBy );

        IDocumentDatabaseQuery CreateMultipleFieldJoinedQuery( PrimaryQueryInfoForJoin primaryQueryInfo, IEnumerable<JoinInfo> joins );

        IDocumentDatabaseQuery CreateByDocumentIdQuery( string documentId );

        IDocumentDatabaseQuery CreateByDocumentIdAndRevisionQuery( string documentId, string revision );

        IDocumentDatabaseQuery CreateStartsWithQuery( IDictionary<string, object> queryValues, string startsWithField, string searchString );

        IDocumentDatabaseQuery CreateSingleWordStartsWithQuery( IDictionary<string, object> queryValues, string startsWithField, string searchString );

        IDocumentDatabaseQuery CreateByMultipleIdsQuery( IEnumerable<string> documentIds );
    }

    /// <summary>
    /// Descending is the first member, so it is SortOrder's default value.
    /// </summary>
    public enum SortOrder
    {
        Descending,
        Ascending
    }
}
