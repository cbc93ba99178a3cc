/*
 * Settings for the disk storage path, the temporary path and the largest synchronous upload size
 * allowed.
 */
namespace Autodesk.Social.Services.Files.Internals
{
    internal interface IDiskFileStorageSettings
    {
        string StoragePath { get; }
    }

    public interface IFilesImplementationSettings
    {
        string TempPath { get; }

        long MaxSynchronousUploadSize { get; }
    }
}
