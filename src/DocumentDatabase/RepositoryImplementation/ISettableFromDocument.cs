/*
 * Lets an object initialise its state from a stored document.
 */
namespace Autodesk.Social.DocumentDatabase.RepositoryImplementation
{
    public interface ISettableFromDocument
    {
        void InitFromDocument( IDocument doc );
    }
}
