using System.Configuration;
using Autodesk.Social.Core.Configuration;
using Castle.Core.Logging;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Autodesk.Social.Services.Files.Configuration;

namespace Autodesk.Social.Files.Services
{
    internal static class InitializeComponents
    {
        #region Private Methods

        private static FilesConfiguration _FilesConfig
        {
            get { return (FilesConfiguration)ConfigurationManager.GetSection("FilesConfiguration");}
        }

        #endregion
    }
}
