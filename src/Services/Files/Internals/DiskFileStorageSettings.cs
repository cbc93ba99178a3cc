/*
 * Supplies DiskFileStorage with its storage folder from the DiskStorage element of the
 * FilesConfiguration section, reading it again on each access. It throws FilesException when that
 * element is null. Its two configuration properties are virtual, so a subclass can supply values
 * without an application config file.
 */
using System.Configuration;
using Autodesk.Social.Services.Files.Configuration;

namespace Autodesk.Social.Services.Files.Internals
{
    internal class DiskFileStorageSettings : IDiskFileStorageSettings
    {
        #region Public properties

        public string StoragePath
        {
            get { return DiskConfig.StoragePath; }
        }
        
        #endregion

        #region Protected properties

        protected virtual DiskStorageElement DiskConfig
        {
            get
            {
                if (FilesConfig.DiskStorage != null)
                {
                    return FilesConfig.DiskStorage;
                }
                else
                {
                    throw new FilesException("Trying to use disk but DiskStorage settings are not in Files.config");
                }
            }
        }

        protected virtual FilesConfiguration FilesConfig
        {
            get
            {
                return (FilesConfiguration)ConfigurationManager.GetSection("FilesConfiguration");
            }
        }

        #endregion
    }
}
