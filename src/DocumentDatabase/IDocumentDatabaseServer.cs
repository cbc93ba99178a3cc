/*
 * Contract for a named server that lists its databases and creates or deletes them by name.
 */
namespace Autodesk.Social.DocumentDatabase
{
    public interface IDocumentDatabaseServer
    {
        IDocumentDatabaseCollection Databases { get; }

        void CreateDatabase(string databaseName);

        void DeleteDatabase(string databaseName);

        string Name { get; }
    }
}
