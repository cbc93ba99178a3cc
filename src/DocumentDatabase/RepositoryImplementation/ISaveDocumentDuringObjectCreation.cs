/*
 * Lets an object persist a document while the object is being created.
 */
namespace Autodesk.Social.DocumentDatabase.RepositoryImplementation
{
    public interface ISaveDocumentDuringObjectCreation
    {
        void SaveDocument( IDocument doc );
    }
}
