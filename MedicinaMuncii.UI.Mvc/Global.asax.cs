/*
 * Starts the web application by registering routes, configuring log4net from XML configuration and
 * installing CustomControllerFactory to build controllers. Unhandled request errors are logged in
 * Application_Error.
 */
using System;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using log4net;
using MedicinaMuncii.UI.Mvc.Util;

namespace MedicinaMuncii.UI.Mvc
{
    public partial class MvcApplication : System.Web.HttpApplication
    {
        protected readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public MvcApplication()
        {

        }

        public static void RegisterRoutes(RouteCollection routes)
        {
            // Requests for .axd handler resources bypass MVC routing.
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // An empty path goes to Application/AptitudeForm, which makes the aptitude form the
            // start page.
            routes.MapRoute(
                "Default",
                "{controller}/{action}/{id}",
                new { controller = "Application", action = "AptitudeForm", id = UrlParameter.Optional });
        }

        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();

            RegisterRoutes(RouteTable.Routes);
            // Logging is configured after routing and before the controller factory, and the
            // startup message is its first entry.
            ConfigureLogger();
            ConfigureContainer();
        }

        protected void Application_Error()
        {
            // The error is only logged and not cleared, so ASP.NET's normal error handling still
            // follows; nothing is logged when no exception is recorded.
            Exception exception = HttpContext.Current.Server.GetLastError();

            if (exception != null)
            {
                log.Error(exception);
            }
        }

        private void ConfigureContainer()
        {
            ControllerBuilder.Current.SetControllerFactory(typeof(CustomControllerFactory));
        }

        private void ConfigureLogger()
        {
            log4net.Config.XmlConfigurator.Configure();
            log.Info("Application started.");
        }
    }
}
