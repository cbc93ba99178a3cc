/*
 * Holds the S3Storage configuration element: the key used for file encryption, the bucket name,
 * the retry settings and three timing values in seconds that AbandonedUploadSettings turns into
 * TimeSpans. Within this element only FileEncryptionKey is required.
 */
using System.Configuration;

namespace Autodesk.Social.Services.Files.Configuration
{
    public class S3StorageElement : ConfigurationElement
    {
        #region Public properties

        [ConfigurationProperty("FileEncryptionKey", IsRequired = true)]
        public string FileEncryptionKey
        {
            get {return (string)base["FileEncryptionKey"];}
        }

        [ConfigurationProperty("S3BucketName", IsRequired = false)]
        public string S3BucketName
        {
            get { return (string)base["S3BucketName"]; }
        }

        [ConfigurationProperty("S3RetryCount", IsRequired = false)]
        public int S3RetryCount
        {
            get { return (int)base["S3RetryCount"]; }
        }

        [ConfigurationProperty("InitialS3RetryDelayMs", IsRequired = false)]
        public int InitialS3RetryDelayMs
        {
            get { return (int)base["InitialS3RetryDelayMs"]; }
        }

        /// <summary>
        /// A number of seconds; AbandonedUploadChecker skips checks until this much time has passed
        /// since the last one, so 0 lets every call run a check.
        /// </summary>
        [ConfigurationProperty("AbandonedUploadCheckFrequencySeconds", IsRequired = false)]
        public int AbandonedUploadCheckFrequencySeconds
        {
            get { return (int)base["AbandonedUploadCheckFrequencySeconds"]; }
        }

        /// <summary>
        /// The number of seconds a file may stay in Uploading status without a newer LastUploadTime
        /// before it counts as abandoned.
        /// </summary>
        [ConfigurationProperty("UploadingToFileManagerTimeoutSeconds", IsRequired = false)]
        public int UploadingToFileManagerTimeoutSeconds
        {
            get { return (int)base["UploadingToFileManagerTimeoutSeconds"]; }
        }

        /// <summary>
        /// The same limit, applied to files in Processing status.
        /// </summary>
        [ConfigurationProperty("UploadingToS3TimeoutSeconds", IsRequired = false)]
        public int UploadingToS3TimeoutSeconds
        {
            get { return (int)base["UploadingToS3TimeoutSeconds"]; }
        }

        #endregion
    }
}
