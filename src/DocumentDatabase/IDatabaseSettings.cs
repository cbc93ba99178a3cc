/*
 * Supplies the database name and server for reaching the document database.
 */
namespace Autodesk.Social.DocumentDatabase
{
    public interface IDatabaseSettings
    {
        string DatabaseName { get; }

        string DocumentDatabaseServer { get; }
    }
}
