// Stands in for the document database server, which cannot be had here: servers, databases and
// documents kept in memory by the factory that FilesCastle.config registers. Only the members
// that the repositories call are implemented; the others throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Autodesk.Social.DocumentDatabase;
using Autodesk.Social.DocumentDatabase.RepositoryImplementation;
using Newtonsoft.Json.Linq;

namespace Stubs.DocumentDatabase
{
    /// <summary>
    /// One in-memory server per url.
    /// </summary>
    public class InMemoryDocumentDatabaseFactory : IDocumentDatabaseFactory
    {
        private readonly ConcurrentDictionary<string, InMemoryServer> _servers = new ConcurrentDictionary<string, InMemoryServer>();

        public IDocumentDatabaseServer GetServer(string serverUrl)
        {
            return _servers.GetOrAdd(serverUrl, url => new InMemoryServer(url));
        }

        public IDocumentDatabaseCollection CreateDatabaseCollection(IQueryable<IDocumentDatabase> collection)
        {
            throw new NotSupportedException();
        }

        public IDocumentDatabase CreateDatabase(string serverUrl, string databaseName)
        {
            throw new NotSupportedException();
        }

        public IDocument CreateDocument(string serverUrl, string databaseName, string id, string revision, IEnumerable<KeyValuePair<string, object>> fields)
        {
            throw new NotSupportedException();
        }
    }

    internal class InMemoryServer : IDocumentDatabaseServer
    {
        private readonly List<IDocumentDatabase> _databases = new List<IDocumentDatabase>();

        public InMemoryServer(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public IDocumentDatabaseCollection Databases
        {
            get
            {
                lock (_databases)
                {
                    return new InMemoryDatabaseCollection(_databases.ToList().AsQueryable());
                }
            }
        }

        public void CreateDatabase(string databaseName)
        {
            lock (_databases)
            {
                if (!_databases.Any(d => d.Name == databaseName))
                {
                    _databases.Add(new InMemoryDatabase(Name, databaseName));
                }
            }
        }

        public void DeleteDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }
    }

    internal class InMemoryDatabaseCollection : IDocumentDatabaseCollection
    {
        private readonly IQueryable<IDocumentDatabase> _databases;

        public InMemoryDatabaseCollection(IQueryable<IDocumentDatabase> databases)
        {
            _databases = databases;
        }

        public IDocumentDatabaseCollection WithName(string databaseName)
        {
            return new InMemoryDatabaseCollection(_databases.Where(d => d.Name == databaseName));
        }

        public Type ElementType { get { return _databases.ElementType; } }

        public Expression Expression { get { return _databases.Expression; } }

        public IQueryProvider Provider { get { return _databases.Provider; } }

        public IEnumerator<IDocumentDatabase> GetEnumerator()
        {
            return _databases.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Documents by id. A write names the revision it replaces (null for a new document) and fails
    /// with BadRevisionException when the stored one differs; every write gives a new revision.
    /// </summary>
    internal class InMemoryDatabase : IDocumentDatabase
    {
        private readonly Dictionary<string, KeyValuePair<string, Dictionary<string, object>>> _documents =
            new Dictionary<string, KeyValuePair<string, Dictionary<string, object>>>();

        public InMemoryDatabase(string server, string name)
        {
            Server = server;
            Name = name;
        }

        public string Name { get; private set; }

        public string Server { get; private set; }

        public IEnumerable<IDocument> Documents
        {
            get
            {
                lock (_documents)
                {
                    return _documents.Select(d => new InMemoryDocument(this, d.Key, d.Value.Key, d.Value.Value)).ToList();
                }
            }
        }

        public DocumentCreationInfo CreateDocument(IDictionary<string, object> fields)
        {
            throw new NotSupportedException();
        }

        public DocumentCreationInfo CreateDocument(object objectToAdd, Dictionary<string, object> additionalFields)
        {
            return CreateDocumentWithId(Guid.NewGuid().ToString("N"), objectToAdd, additionalFields);
        }

        public DocumentCreationInfo CreateDocumentWithId(string id, object objectToAdd, Dictionary<string, object> additionalFields)
        {
            return new DocumentCreationInfo { Id = id, Revision = Write(id, null, ToFields(objectToAdd, additionalFields)) };
        }

        public IEnumerable<DocumentCreationInfo> AddDocumentsInBulk(IEnumerable<BulkAddInfo> objectsToAdd)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Stores the fields under id in place of expectedRevision, or removes the document when
        /// fields is null; returns the new revision.
        /// </summary>
        internal string Write(string id, string expectedRevision, Dictionary<string, object> fields)
        {
            lock (_documents)
            {
                KeyValuePair<string, Dictionary<string, object>> stored;
                var storedRevision = _documents.TryGetValue(id, out stored) ? stored.Key : null;
                if (storedRevision != expectedRevision)
                {
                    throw new BadRevisionException("Document " + id + " is not at revision " + expectedRevision) { DocumentId = id, Revision = expectedRevision };
                }

                if (fields == null)
                {
                    _documents.Remove(id);
                    return null;
                }

                var revision = Guid.NewGuid().ToString("N");
                _documents[id] = new KeyValuePair<string, Dictionary<string, object>>(revision, fields);
                return revision;
            }
        }

        /// <summary>
        /// The object's JSON properties, then the extra fields, as plain values.
        /// </summary>
        internal static Dictionary<string, object> ToFields(object objectToAdd, IDictionary<string, object> extraFields)
        {
            var fields = JObject.FromObject(objectToAdd).Properties().ToDictionary(p => p.Name, p => ToPlainValue(p.Value));
            foreach (var field in extraFields ?? new Dictionary<string, object>())
            {
                fields[field.Key] = ToPlainValue(field.Value);
            }
            return fields;
        }

        /// <summary>
        /// A value as JSON would store it: numbers become long or double, enums their number.
        /// </summary>
        internal static object ToPlainValue(object value)
        {
            var token = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            switch (token.Type)
            {
                case JTokenType.Integer:
                    return (long)token;
                case JTokenType.Float:
                    return (double)token;
                default:
                    var plain = token as JValue;
                    return plain != null ? plain.Value : token;
            }
        }
    }

    internal class InMemoryDocument : IDocument
    {
        private readonly InMemoryDatabase _database;

        public InMemoryDocument(InMemoryDatabase database, string id, string revision, Dictionary<string, object> fields)
        {
            _database = database;
            Id = id;
            Revision = revision;
            Fields = new Dictionary<string, object>(fields);
        }

        public string Id { get; private set; }

        public string Revision { get; private set; }

        public Dictionary<string, object> Fields { get; private set; }

        public void ReviseDocument(object newObject, IDictionary<string, object> extraFields)
        {
            var fields = InMemoryDatabase.ToFields(newObject, extraFields);
            Revision = _database.Write(Id, Revision, fields);
            Fields = new Dictionary<string, object>(fields);
        }

        public IDocument Clone()
        {
            throw new NotSupportedException();
        }

        public void Delete()
        {
            _database.Write(Id, Revision, null);
        }

        public T DeserializeToObject<T>() where T : class, new()
        {
            var result = JObject.FromObject(Fields).ToObject<T>();
            var idAndRevision = result as IIdAndRevisionGetterAndSetter;
            if (idAndRevision != null)
            {
                idAndRevision.SetIdFromDocumentCreation(Id, Revision);
            }
            var documentSaver = result as ISaveDocumentDuringObjectCreation;
            if (documentSaver != null)
            {
                documentSaver.SaveDocument(this);
            }
            return result;
        }
    }
}
