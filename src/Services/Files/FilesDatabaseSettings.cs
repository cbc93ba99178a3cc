/*
 * Supplies the database settings for the files service. It reads the database name lazily from the
 * FilesConfiguration section of the application configuration and caches it after the first
 * successful read.
 */
using System.Configuration;
using Autodesk.Social.Core;
using Autodesk.Social.Services.Files.Configuration;
using Autodesk.Social.DocumentDatabase;

namespace Autodesk.Social.Services.Files
{
    /// <summary>
    /// Database settings for the files service
    /// </summary>
    internal class FilesDatabaseSettings : IDatabaseSettings
    {
        private string _databaseName;
        private string _documentDatabaseServer;

        /// <summary>
        /// Default constructor
        /// </summary>
        public FilesDatabaseSettings()
        {}

        /// <summary>
        /// DataBase Name
        /// </summary>
        public string DatabaseName
        {
            get
            {
                // The name is cached only once it is non-null, so if the section yields a null
                // name the lookup repeats on every call.
                if (_databaseName == null)
                {
                    // ConfigurationManager.GetSection returns null when the section is absent from
                    // the configuration file, and that case becomes a CoreException.
                    if (FilesConfig == null)
                    {
                        throw new CoreException("FilesConfiguration not found in config file");
                    }
                    _databaseName = FilesConfig.DatabaseName;
                }
                return _databaseName;
            }
        }

        /// <summary>
        /// Server for the database
        /// </summary>
        public string DocumentDatabaseServer
        {
            get
            {
                // Nothing assigns this field from configuration, so the getter always returns an
                // empty string.
                if (_documentDatabaseServer == null)
                {
                    _documentDatabaseServer = "";
                }
                return _documentDatabaseServer;
            }
        }

        /// <summary>
        /// Gets to the files configuration
        /// </summary>
        protected virtual FilesConfiguration FilesConfig
        {
            // Virtual and read afresh on each access, so a subclass can supply its own
            // configuration section.
            get { return (FilesConfiguration)ConfigurationManager.GetSection("FilesConfiguration"); }
        }
    }
}
