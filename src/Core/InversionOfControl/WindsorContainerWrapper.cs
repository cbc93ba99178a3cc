using System;
using System.Collections.Generic;
using Castle.Windsor;
using Castle.Windsor.Configuration;

namespace Autodesk.Social.Core.InversionOfControl
{
    /// <summary>
    /// Wrapper around the Castle Container that allows us to register configuration files
    /// as a separate step.
    /// </summary>
    internal class WindsorContainerWrapper : WindsorContainer
    {
        internal WindsorContainerWrapper(IConfigurationInterpreter interpreter)
            : base(interpreter)
        { }

        internal WindsorContainerWrapper()
            : base()
        { }

        // Adds a set of Castle IoC configuration files, so that the container can initialize properly.
        internal void AddInterpreters(IEnumerable<IConfigurationInterpreter> interpreters)
        {
            if (interpreters == null)
            {
                throw new ArgumentNullException("interpreters");
            }

            foreach (var interpreter in interpreters)
            {
                // Each interpreter loads its XML into the same kernel configuration store, so all
                // files contribute to one container.
                interpreter.ProcessResource(interpreter.Source, this.Kernel.ConfigurationStore, this.Kernel);
            }

            // Runs once, after every file is loaded, to register components from the combined
            // configuration.
            this.RunInstaller();
        }
    }
}
