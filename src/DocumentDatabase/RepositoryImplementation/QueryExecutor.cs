/*
 * Runs a document query and turns each resulting document into a T. The mapping is applied through
 * Select, so each object is built only when the returned sequence is enumerated, and built again
 * on every enumeration.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Autodesk.Social.DocumentDatabase.RepositoryImplementation
{

    internal static class QueryExecutor
    {
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "The same type specifier is used multiple times in this code")]
        internal static IEnumerable<T> ExecuteQueryWithCorrectTypeReturnedFromQuery<T>(IDocumentDatabase database, IDocumentDatabaseQuery query, PagingAndSortingInfo pagingAndSortingInfo) where T : class,IIdAndRevisionGetterAndSetter, new()
        {
            var documents = query.Execute(database, pagingAndSortingInfo);
            return documents.Select(d => CreateResult<T>(d));
        }

        /// <summary>
        /// Types implementing ISettableFromDocument are filled in place from the document; for any
        /// other type the fresh instance is discarded and the document is deserialized into a new T
        /// instead.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "The same type specifier is used multiple times in this code")]
        internal static T CreateResult<T>(IDocument doc) where T : class,IIdAndRevisionGetterAndSetter, new()
        {
            T result = new T();

            var settable = result as ISettableFromDocument;
            if (settable != null)
            {
                settable.InitFromDocument(doc);
            }
            else
            {
                result = doc.DeserializeToObject<T>();
            }

            return result;
        }

    }
}
