/*
 * Turns the S3Storage timing values, given in whole seconds, into the TimeSpans that
 * AbandonedUploadChecker uses. Every property access reads the configuration again, and any of
 * them throws FilesException when FilesConfig.S3Storage is null. The two configuration properties
 * are virtual, so a subclass can supply values from another source.
 */
using System;
using System.Configuration;
using Autodesk.Social.Services.Files.Configuration;

namespace Autodesk.Social.Services.Files.Internals
{
    internal class AbandonedUploadSettings : IAbandonedUploadSettings
    {
        #region Properties

        public TimeSpan AbandonedUploadCheckFrequency
        {
            // new TimeSpan(0, 0, s) normalises large second counts, so 3600 becomes one hour.
            get { return new TimeSpan(0, 0, S3Config.AbandonedUploadCheckFrequencySeconds); }
        }

        public TimeSpan UploadingToFileManagerTimeout
        {
            get { return new TimeSpan(0, 0, S3Config.UploadingToFileManagerTimeoutSeconds); }
        }

        public TimeSpan UploadingToS3Timeout
        {
            get { return new TimeSpan(0, 0, S3Config.UploadingToS3TimeoutSeconds); }
        }

        protected virtual S3StorageElement S3Config
        {
            get
            {
                if (FilesConfig.S3Storage != null)
                {
                    return FilesConfig.S3Storage;
                }
                else
                {
                    throw new FilesException("Trying to use S3 but S3Storage settings are not in Files.config");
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
