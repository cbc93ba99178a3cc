using System;
using System.Collections.Generic;

namespace Autodesk.Social.Core.InversionOfControl
{
    /// <summary>
    /// Abstract wrapper around the Castle WindsorContainer.
    /// </summary>
    public abstract class CastleClassFactory
    {
        /// <summary>
        /// Singleton instance of the factory
        /// </summary>
        public static CastleClassFactory Instance
        {
            get
            {
                // Never null once type initialization has completed.
                return _instance;
            }
        }
        /// <summary>
        /// Assigned only by the static constructor. Its type is always CastleClassFactoryImpl, and
        /// the same instance is shared by the whole AppDomain.
        /// </summary>
        private static readonly CastleClassFactory _instance;

        /// <summary>
        /// Static constructor.
        /// </summary>
        static CastleClassFactory()
        {
            // The CLR runs this once, thread-safely, before Instance is first used. Building the
            // Windsor container itself is deferred to the first resolve.
            _instance = new CastleClassFactoryImpl();
        }

        /// <summary>
        /// Protected constructor.
        /// </summary>
        protected CastleClassFactory()
        {}

        /// <summary>
        /// Adds a configuration file to the IoC system.
        /// </summary>
        /// <param name="configFile">Path to configuration file. NOTE this must be an XML file.</param>
        public abstract void AddConfigFile (string configFile);

        /// <summary>
        /// Resolves components by type.
        /// </summary>
        /// <typeparam name="T">Type of the requested component.</typeparam>
        /// <returns>T</returns>
        public abstract T Resolve<T>();

        /// <summary>
        /// Resolves components by type.
        /// </summary>
        /// <typeparam name="T">Type of the requested component.</typeparam>
        /// <param name="arguments">Map of arguments to be passed to the component being resolved.</param>
        /// <returns>T</returns>
        public abstract T Resolve<T>(IEnumerable<KeyValuePair<String, Object>> arguments);

        /// <summary>
        /// Resolves components by key.
        /// </summary>
        /// <typeparam name="T">Type of the requested component. This method will ensure
        /// type safety.</typeparam>
        /// <param name="key">Key for the component being resolved.</param>
        /// <returns>T</returns>
        public abstract T Resolve<T>(string key) where T : class;

        /// <summary>
        /// Resolves components by type.
        /// </summary>
        /// <typeparam name="T">Type of the requested component.</typeparam>
        /// <param name="key">Key for the component being resolved.</param>
        /// <param name="arguments">Map of arguments to be passed to the component being resolved.</param>
        /// <returns>T</returns>
        public abstract T Resolve<T>(string key, IEnumerable<KeyValuePair<String, Object>> arguments);

        /// <summary>
        /// Destroys an object to free up resources of its Windsor component.
        /// </summary>
        /// <param name="instance">Component to be destroyed.</param>
        public abstract void Release(Object instance);

        /// <summary>
        /// Stops the container and clears all the registed configurations
        /// </summary>
        public abstract void Shutdown();
    }
}
