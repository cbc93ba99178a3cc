/*
 * Implements the file interface by passing each call straight to System.IO File and Path, with no
 * added checks or handling, so errors from File.Open and File.Delete reach the caller unchanged.
 */
using System.IO;

namespace Autodesk.Social.Core.Implementation.Files
{
    internal class FileIOImplementation : Core.Files.IFileIO
    {
        public Stream Open(string path, FileMode mode, FileAccess access)
        {
            return File.Open(path, mode, access);
        }

        public Stream Open(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return File.Open(path, mode, access, share);
        }

        public void DeleteFile(string path)
        {
            File.Delete(path);
        }

        public string GetRandomFileName()
        {
            return Path.GetRandomFileName();
        }
    }
}
