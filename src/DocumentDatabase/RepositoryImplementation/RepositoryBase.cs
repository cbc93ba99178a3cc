/*
 * Base for repositories that store typed objects as documents. Every document written here gets a
 * "type" field holding typeof(T).ToString(), and the id lookups below also filter on it, so
 * documents of another type are not matched. The database handle is looked up by name, created
 * when missing and cached; ExecuteQuery drops that cache and retries once on
 * ResourceNotFoundException. Updates first locate the stored document by id and revision through a
 * retrying query.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Autodesk.Social.Core;

namespace Autodesk.Social.DocumentDatabase.RepositoryImplementation
{
    public class RepositoryBase
    {
        /// <summary>
        /// Cached handle filled by GetDatabase and cleared by ExecuteQuery before its retry.
        /// </summary>
        private IDocumentDatabase _database;

        public static string TypeFieldName { get { return "type"; } }

        protected IDatabaseSettings DatabaseSettings { get; private set; }
        protected IQueryFactory QueryFactory { get; private set; }
        protected IDocumentDatabaseFactory DocumentDatabaseFactory { get; private set; }

        protected RepositoryBase(IDocumentDatabaseFactory databaseFactory, IDatabaseSettings settings, IQueryFactory queryFactory)
        {
            DatabaseSettings = settings;
            QueryFactory = queryFactory;
            DocumentDatabaseFactory = databaseFactory;
        }

        /// <summary>
        /// Writes the type tag, for example "MyApp.Widget" for T = MyApp.Widget, then copies the id
        /// and revision the database assigned back onto the object, so later updates can find it.
        /// </summary>
        protected void AddObjectToDatabase<T>(T newObject) where T : class,IIdAndRevisionGetterAndSetter
        {
            var extraFields = new Dictionary<string, object>
                {{TypeFieldName, typeof (T).ToString()}};

            var docCreationInfo = GetDatabase().CreateDocument(newObject, extraFields);

            newObject.SetIdFromDocumentCreation(docCreationInfo.Id, docCreationInfo.Revision);
        }

        /// <summary>
        /// The lookup is retried up to six times, sleeping 100, 200, 400, 800, 1600 and 3200 ms
        /// after each miss, which is about 6.3 s at worst. A document whose revision differs counts
        /// as a miss. If no match is found by then, a CoreException is thrown.
        /// </summary>
        protected void UpdateObjectInDatabase<T>(T objectToUpdate, IDictionary<string,object> attributeFields) where T : class, IIdAndRevisionGetterAndSetter
        {
            var objectType = typeof(T);

            var query = QueryFactory.CreateByDocumentIdAndRevisionQuery(
                                            objectToUpdate.Id,objectToUpdate.Revision);

            var retryingSeeker =
                new RetryingQueryWithIdAndRevisionMatch(GetDatabase(), query, objectToUpdate.Id, objectToUpdate.Revision);

            var foundDoc = retryingSeeker.RetrieveData();

            if (foundDoc == null)
            {
                throw new CoreException(string.Format("No documents match the {0} id: {1}", objectType.Name,objectToUpdate.Id));
            }

            // Works on a copy, so the caller's dictionary is left unchanged; the type entry then
            // overwrites any value the caller gave for that key.
            var fieldValues = attributeFields != null
                                  ? new Dictionary<string, object>(attributeFields)
                                  : new Dictionary<string, object>();
            
            fieldValues[TypeFieldName] = objectType.ToString();

            foundDoc.ReviseDocument(objectToUpdate, fieldValues); 
            // Stores the new revision on the object; without this, the next update would search
            // for the old revision and fail.
            objectToUpdate.SetIdFromDocumentCreation(foundDoc.Id,foundDoc.Revision);
        }

        /// <summary>
        /// Matches on both _id and type, so an id stored under a different type counts as not found
        /// and raises ResourceNotFoundException. Every matching document is deleted.
        /// </summary>
        protected void DeleteObjectInDatabase<T>(string docId)
        {
            var fields = new Dictionary<string, object>
                             {{"_id", docId}, {TypeFieldName, typeof (T).ToString()}};
            
            var query = QueryFactory.CreateMultipleFieldQuery(fields);

            var docs = query.Execute(GetDatabase(), null);

            if (docs.Count() == 0)
            {
                throw new ResourceNotFoundException("Could not find document with id " + docId + " to delete");
            }

            foreach(var doc in docs)
            {
                doc.Delete();
            }
        }

        /// <summary>
        /// Goes through ExecuteQuery, so it gets the one retry with a fresh database handle and the
        /// ISettableFromDocument-aware conversion.
        /// </summary>
        protected IEnumerable<T> GetObjectByDocId<T>(string docId)
            where T : class, IIdAndRevisionGetterAndSetter, new()
        {
            var fields = new Dictionary<string, object>
                 {{"_id", docId}, {TypeFieldName, typeof (T).ToString()}};

            var query = QueryFactory.CreateMultipleFieldQuery(fields);

            return ExecuteQuery<T>(query, null);
        }

        /// <summary>
        /// Unlike ExecuteQuery, this converts each document with DeserializeToObject directly and
        /// has no retry; conversion is deferred until the result is enumerated.
        /// </summary>
        protected IEnumerable<T> GetObjectsById<T>(
                                IEnumerable<string> ids, 
                                PagingAndSortingInfo pagingAndSortingInfo) 
            where T : class,IIdAndRevisionGetterAndSetter, new()
        {
            if (ids == null)
            {
                throw new System.ArgumentNullException("ids");
            }

            IDocumentDatabaseQuery query = QueryFactory.CreateByMultipleIdsQuery(ids);
            var docs = query.Execute(GetDatabase(), pagingAndSortingInfo);

            return docs.Select(d => d.DeserializeToObject<T>());
        }

        /// <summary>
        /// First attempt uses the cached handle. If ResourceNotFoundException is thrown, the cache
        /// is cleared and the query runs once more, and any failure on that second attempt reaches
        /// the caller.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "The same type specifier is used multiple times in this code")]
        protected IEnumerable<T> ExecuteQuery<T>(IDocumentDatabaseQuery query, PagingAndSortingInfo pagingAndSortingInfo)
             where T : class, IIdAndRevisionGetterAndSetter, new()
        {
            try
            {
                return QueryExecutor.ExecuteQueryWithCorrectTypeReturnedFromQuery<T>(GetDatabase(),query,pagingAndSortingInfo);
            }
            catch(ResourceNotFoundException)
            {
            }

            _database = null;  //get new database object in case old one is stale.
            return QueryExecutor.ExecuteQueryWithCorrectTypeReturnedFromQuery<T>(GetDatabase(), query, pagingAndSortingInfo);
        }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "The same type specifier is used multiple times in this code")]
        protected static T CreateResult<T>(IDocument doc)
            where T : class, IIdAndRevisionGetterAndSetter, new() 
        {
            return QueryExecutor.CreateResult<T>(doc);
        }
        
        /// <summary>
        /// Resolved from the factory on every access, using the server named in the settings;
        /// virtual so a subclass can supply another server.
        /// </summary>
        protected virtual IDocumentDatabaseServer Server
        {
            get
            {
                return DocumentDatabaseFactory.GetServer(DatabaseSettings.DocumentDatabaseServer);
            }
        }

        /// <summary>
        /// When nothing is cached, looks the database up by name and creates it if absent. A
        /// DocumentDatabaseException from creation is ignored and the lookup is repeated; if the
        /// database still does not exist, First throws InvalidOperationException and nothing is
        /// cached.
        /// </summary>
        protected virtual IDocumentDatabase GetDatabase()
        {
            if (_database == null)
            {
                string dbName = DatabaseSettings.DatabaseName;

                var server = Server;
                var dbs = server.Databases.WithName(dbName);
                if (dbs.Count() == 0)
                {
                    try
                    {
                        server.CreateDatabase(dbName);
                    }
                    catch (DocumentDatabaseException)
                    {
                    }

                    dbs = server.Databases.WithName(dbName);
                }

                _database = dbs.First();
            }
            return _database;
        }

        /// <summary>
        /// Sorts before skipping and taking, so pages are cut from the sorted order. Example:
        /// StartIndex 20 and ItemsPerPage 10 give items 21 to 30. StartIndex zero or below skips
        /// nothing. All steps are deferred LINQ and run only when the result is enumerated.
        /// </summary>
        protected static IEnumerable<IDocument> ApplyPagingAndSortingToDocumentList(
                PagingAndSortingInfo pagingAndSortingInfo,
                IEnumerable<IDocument> documents)
        {
          if (pagingAndSortingInfo == null)
          {
              return documents;  //no paging or sorting
          }

          if (pagingAndSortingInfo.SupportsSorting)
          {
              if (pagingAndSortingInfo.SortOrder == SortOrder.Ascending)
              {
                  documents = documents.OrderBy(a => _GetDocumentFieldValue(pagingAndSortingInfo.SortField, a));
              }
              else
              {
                  documents = documents.OrderByDescending(a => _GetDocumentFieldValue(pagingAndSortingInfo.SortField, a));
              }
          }

          if (pagingAndSortingInfo.StartIndex > 0)
          {
              documents =documents.Skip(pagingAndSortingInfo.StartIndex);
          }

          if (pagingAndSortingInfo.ItemsPerPage != PagingAndSortingInfo.IncludeAllItemsConstant)
          {
              documents = documents.Take(pagingAndSortingInfo.ItemsPerPage);
          }

          return documents;
        }
        
        /// <summary>
        /// A document lacking the sort field yields null, so it still takes part in the ordering
        /// instead of throwing.
        /// </summary>
        private static object _GetDocumentFieldValue(string fieldName, IDocument doc)
        {
            object value;
            if (doc.Fields.TryGetValue(fieldName, out value ))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Runs the id-and-revision query on each attempt; a document counts as valid only when it
        /// exists and its id and revision both match exactly. The base gets a null logger, so it
        /// uses NullLogger.
        /// </summary>
        private class RetryingQueryWithIdAndRevisionMatch : RetryingDataRetrieverTemplate<IDocument>
        {
            private readonly IDocumentDatabase _database;
            private readonly IDocumentDatabaseQuery _query;
            private readonly string _id;
            private readonly string _revision;

            public RetryingQueryWithIdAndRevisionMatch(IDocumentDatabase database, IDocumentDatabaseQuery query, string id, string revision)
                : base(null)
            {
          
            _database = database;
            _query = query;
            _id = id;
            _revision = revision;
            }

            public override IDocument GetData()
            {
                var docs = _query.Execute(_database, null);
                // More than one match throws straight away and ends the retry loop, instead of
                // being treated as invalid data and retried.
                if (docs.Count() > 1)
                {
                    throw new CoreException(string.Format("Multiple documents match id: {0}", this._id));
                }

                return docs.FirstOrDefault();
            }

            public override bool IsDataValid(IDocument doc)
            {
                return ((doc != null) &&
                    (doc.Id == this._id) &&
                    (doc.Revision == this._revision));
            }

            /// <summary>
            /// Returned once all retries fail; UpdateObjectInDatabase turns this null into a
            /// CoreException.
            /// </summary>
            public override IDocument GetValueForInvalidData()
            {
                return null;
            }
        }
    }
}
