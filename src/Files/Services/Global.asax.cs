/*
 * Ties the ASP.NET application's lifetime to InitializeComponents, calling Startup when the
 * application starts and Shutdown when it ends.
 */
using System;

namespace Autodesk.Social.Files.Services
{
    public class Global : System.Web.HttpApplication
    {

        protected void Application_Start(object sender, EventArgs e)
        {
            InitializeComponents.Startup();
        }        

        protected void Application_End(object sender, EventArgs e)
        {                        
            InitializeComponents.Shutdown();
        }
    }
}
