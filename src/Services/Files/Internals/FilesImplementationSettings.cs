/*
 * Reads TempPath and MaxSynchronousUploadSize from the FilesConfiguration section once, in the
 * constructor, so an existing instance keeps those values; a missing section makes the constructor
 * throw NullReferenceException.
 */
using System.Configuration;
using Autodesk.Social.Services.Files.Configuration;

namespace Autodesk.Social.Services.Files.Internals
{
    internal class FilesImplementationSettings : IFilesImplementationSettings
    {
        #region Public methods

        public FilesImplementationSettings()
        {
            FilesConfiguration filesConfig = (FilesConfiguration)ConfigurationManager.GetSection("FilesConfiguration");

            TempPath = filesConfig.TempPath;
            MaxSynchronousUploadSize = filesConfig.MaxSynchronousUploadSize;
        }


        #endregion

        #region Properties

        public string TempPath { get; private set; }

        public long MaxSynchronousUploadSize { get; private set; }

        #endregion
    }
}
