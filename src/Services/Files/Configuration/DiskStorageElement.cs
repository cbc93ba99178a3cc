/*
 * Reads the required StoragePath attribute of the DiskStorage configuration element, which is the
 * folder DiskFileStorage writes to and reads from.
 */
using System.Configuration;

namespace Autodesk.Social.Services.Files.Configuration
{
    public class DiskStorageElement : ConfigurationElement
    {
        #region Public properties

        [ConfigurationProperty("StoragePath", IsRequired = true)]
        public string StoragePath
        {
            get { return (string) base["StoragePath"]; }
        }

        #endregion
    }
}
