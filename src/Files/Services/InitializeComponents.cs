using System.Configuration;
using Castle.Core.Logging;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Autodesk.Social.Core.InversionOfControl;
using Autodesk.Social.Services.Files;
using Autodesk.Social.Services.Files.Configuration;

namespace Autodesk.Social.Files.Services
{
    /// <summary>
    /// Entry points the host calls when the application starts and stops.
    /// </summary>
    internal static class InitializeComponents
    {
        #region Public Methods

        /// <summary>
        /// Starts the service components: FilesService's constructor adds the Castle files, and
        /// IFiles is resolved once, so a configuration error shows when the application starts.
        /// </summary>
        public static void Startup()
        {
            new FilesService();
            CastleClassFactory.Instance.Resolve<IFiles>();
        }

        /// <summary>
        /// Stops the service components.
        /// </summary>
        public static void Shutdown()
        {
            // Shuts down the shared Castle factory that every FilesService instance in this
            // process uses.
            CastleClassFactory.Instance.Shutdown();
        }

        #endregion

        #region Private Methods

        private static FilesConfiguration _FilesConfig
        {
            get { return (FilesConfiguration)ConfigurationManager.GetSection("FilesConfiguration");}
        }

        #endregion
    }
}
