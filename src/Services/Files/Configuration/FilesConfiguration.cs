/*
 * Maps the FilesConfiguration section of the application config to typed properties, which the
 * settings classes read through ConfigurationManager.GetSection. The four scalar attributes are
 * required, so loading the section fails if any of them is absent. S3Storage and DiskStorage are
 * optional child elements, used by the S3 and disk settings classes.
 */
using System.Configuration;

namespace Autodesk.Social.Services.Files.Configuration
{
    public class FilesConfiguration : ConfigurationSection
    {
        #region Public properties

        [ConfigurationProperty("DatabaseName", IsRequired = true)]
        public string DatabaseName
        {
            get { return (string)base["DatabaseName"]; }
        }

        [ConfigurationProperty("DatabaseType", IsRequired = true)]
        public string DatabaseType
        {
            get { return (string) base["DatabaseType"]; }
        }

        [ConfigurationProperty("TempPath", IsRequired = true)]
        public string TempPath
        {
            get { return (string) base["TempPath"]; }
        }

        [ConfigurationProperty("MaxSynchronousUploadSize", IsRequired = true)]
        public long MaxSynchronousUploadSize
        {
            // This is a long so limits above 2 GB can be configured; FilesImplementationSettings
            // copies it once, in its constructor.
            get { return (long) base["MaxSynchronousUploadSize"]; }
        }

        [ConfigurationProperty("S3Storage", IsRequired = false)]
        public S3StorageElement S3Storage
        {
            get { return (S3StorageElement) base["S3Storage"]; }
        }

        [ConfigurationProperty("DiskStorage", IsRequired = false)]
        public DiskStorageElement DiskStorage
        {
            get { return (DiskStorageElement)base["DiskStorage"]; }
        }

        #endregion
    }
}
