/*
 * Removes abandoned upload versions, given the file repository and the storage holding saved
 * files.
 */
using Autodesk.Social.Services.Files.Repository;

namespace Autodesk.Social.Services.Files.Internals
{
    public interface IAbandonedUploadChecker
    {
        void DeleteAbandonedVersions( IFileRepository fileRepository, IFileStorage<SaveFileCallbackContext> fileStorage );
    }
}
