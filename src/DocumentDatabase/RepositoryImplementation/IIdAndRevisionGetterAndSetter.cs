/*
 * Lets an object take, and expose, the id and revision assigned when its document was created.
 */
using Autodesk.Social.DocumentDatabase;

namespace Autodesk.Social.DocumentDatabase.RepositoryImplementation
{
    public interface IIdAndRevisionGetterAndSetter
    {
        void SetIdFromDocumentCreation( string id, string revision );

        string Id { get; }

        string Revision { get; }
    }
}
