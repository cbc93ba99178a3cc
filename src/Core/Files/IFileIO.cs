using System.IO;

namespace Autodesk.Social.Core.Files
{
    /// <summary>
    /// File-system access behind an interface, so callers can substitute it.
    /// </summary>
    public interface IFileIO
    {
        /// <summary>
        /// Deprecated, not recommended, use other version if possible.
        /// </summary>
        /// <param name="path"> file path </param>
        /// <param name="mode"> file mode </param>
        /// <param name="access"> file access </param>
        /// <returns> the opened stream </returns>
        [System.Obsolete("Please use Open(string path, FileMode mode, FileAccess access, FileShare share) because this API opens file with exclusive mode.")]
        Stream Open( string path, FileMode mode, FileAccess access );

        /// <summary>
        /// Open file with specified file mode, file access and file share.
        /// </summary>
        /// <param name="path"> file path </param>
        /// <param name="mode"> file mode </param>
        /// <param name="access"> file access </param>
        /// <param name="share"> file share </param>
        /// <returns> the opened stream </returns>
        Stream Open( string path, FileMode mode, FileAccess access, FileShare share );

        /// <summary>
        /// Removes the file at the given path.
        /// </summary>
        void DeleteFile( string path );

        /// <summary>
        /// Supplies names for new files.
        /// </summary>
        string GetRandomFileName();
    }
}
