using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Castle.Windsor.Configuration;
using Castle.Windsor;
using Castle.Windsor.Configuration.Interpreters;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Social.Core.InversionOfControl
{
    /// <summary>
    /// Wrapper around the Castle WindsorContainer.
    /// </summary>
    internal class CastleClassFactoryImpl : CastleClassFactory, IDisposable
    {   
        /// <summary>
        /// Built lazily from _configFiles. It is set back to null whenever a new file is added, so
        /// the next resolve rebuilds it with every file.
        /// </summary>
        private volatile IWindsorContainer _container;

        /// <summary>
        /// Adds a configuration file to the IoC system.
        /// </summary>
        /// <param name="configFile">Path to configuration file. NOTE this must be an XML file.</param>
        public override void AddConfigFile(string configFile)
        {
            // _configFiles also serves as the lock for rebuilding the container.
            lock (_configFiles)
            {
                // Uses an exact, case-sensitive path match. A path already present is ignored and
                // does not reset the container.
                string item = _configFiles.Where(c => c == configFile).FirstOrDefault();
                if (string.IsNullOrEmpty(item))
                {
                    _configFiles.Add(configFile);
                    // Stores the Container in the lazy getter.
                    // Sets it to null so that it will be re-created by the next call to get
                    // making sure any new container files will always be added.
                    if (_container != null)
                    {
                        // Components already resolved stay tied to the old container. Only
                        // resolves after this point see the new file.
                        _container = null;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves components by type.
        /// </summary>
        /// <typeparam name="T">Type of the requested component.</typeparam>
        /// <returns>T</returns>
        public override T Resolve<T>()
        {
            return _Container.Resolve<T>();
        }

        /// <summary>
        /// Resolves components by type.
        /// </summary>
        /// <typeparam name="T">Type of the requested component.</typeparam>
        /// <param name="arguments">Map of arguments to be passed to the component being resolved.</param>
        /// <returns>T</returns>
        public override T Resolve<T>(IEnumerable<KeyValuePair<string, object>> arguments)
        {
            return _Container.Resolve<T>(arguments);
        }

        /// <summary>
        /// Resolves components by key.
        /// </summary>
        /// <typeparam name="T">Type of the requested component. This method will ensure
        /// type safety.</typeparam>
        /// <param name="key">Key for the component being resolved.</param>
        /// <returns>T</returns>
        public override T Resolve<T>(string key)
        {
            // A null result is returned as null. A component of the wrong type raises
            // InversionOfControlException instead of InvalidCastException.
            object result = _Container.Resolve(key, typeof (T));

            var downCast = result as T;

            if ((result != null) && (downCast == null))
            {
            string errorMsg = string.Format(CultureInfo.InvariantCulture, "Could not cast IoC component associated with key {0} to type {1}",
                 key, typeof(T));
                throw new InversionOfControlException(errorMsg);
            }

            return downCast;
        }

        /// <summary>
        /// Resolves components by type.
        /// </summary>
        /// <typeparam name="T">Type of the requested component.</typeparam>
        /// <param name="key">Key for the component being resolved.</param>
        /// <param name="arguments">Map of arguments to be passed to the component being resolved.</param>
        /// <returns>T</returns>
        public override T Resolve<T>(string key, IEnumerable<KeyValuePair<String, Object>> arguments)
        {
            return _Container.Resolve<T>(key, arguments);
        }

        /// <summary>
        /// Destroys an object to free up resources of its Windsor component.
        /// </summary>
        /// <param name="instance">Component to be destroyed.</param>
        public override void Release(object instance)
        {
            _Container.Release(instance);
        }

        /// <summary>
        /// Stops the container and clears all the registed configurations
        /// </summary>
        public override void Shutdown()
        {
            if(_container != null)
            {
                // Disposing releases the components the container owns. The next resolve builds a
                // new container from an empty file list.
                _container.Dispose();
                _container = null;
            }

            // Registered file paths are cleared even if no container was ever built.
            lock(_configFiles)
            {
                _configFiles.Clear();
            }
        }

        /// <summary>
        /// IDisposable Implementation
        /// </summary>
        public void Dispose()
        {
            Shutdown();

            GC.SuppressFinalize(this);
        }

        #region Private/Internal Members

        /// <summary>
        /// Lazy-loaded getter for the Container.
        /// </summary>
        private IWindsorContainer _Container
        {
            get
            {
                if (_container == null)
                {
                    lock (_configFiles)
                    {
                        try
                        {
                            // Another thread may have built it while this one waited for the lock.
                            if (_container != null)
                            {
                                return _container;
                            }

                            var interpreters = new List<IConfigurationInterpreter>();

                            foreach (var configFile in _configFiles)
                            {
                                // Files are applied in the order they were added.
                                interpreters.Add(new XmlInterpreter(configFile));
                            }

                            var wrapper = new WindsorContainerWrapper();
                            wrapper.AddInterpreters(interpreters);
                            // Cached only once every file has loaded, so a failed build is tried
                            // again by the next resolve and no thread sees a half-built container.
                            _container = wrapper;
                        }
                        catch(Exception ex)
                        {
                            Console.Error.WriteLine("Could not initialize WindsorContainer: " + ex);
                            throw new InversionOfControlException("Could not initialize WindsorContainer", ex);
                        }
                    }
                }

                return _container;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        private List<String> _configFiles = new List<string>();
        #endregion
    }
}
