/*
 * Shared base for the MVC controllers: each new instance sets the thread's culture from the
 * DefaultLanguage setting and puts the application name into ViewData, and subclasses get a logger
 * and a helper that reads or writes a cookie by key.
 */
#region [ Using Directives ]
using System;
using System.Web;
using System.Web.Mvc;
using System.Reflection;
using System.Threading;
using System.Globalization;
using MedicinaMuncii.UI.Mvc.Util;
using log4net;
#endregion

namespace MedicinaMuncii.UI.Mvc.Controllers
{
    public abstract class BaseController : Controller
    {
        #region [ Protected members ]

        /// <summary>
        /// The initializer runs inside this class's constructor, so GetCurrentMethod's
        /// DeclaringType is BaseController and every subclass logs under that one logger name.
        /// </summary>
        protected readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        internal BaseController()
        {
            InitializeCulture();
            InitializeMaster();
        }

        /// <summary>
        /// With an empty value it copies the request cookie's value in if that cookie exists, else
        /// leaves it empty; otherwise it writes a cookie lasting a hundred years. It uses
        /// ControllerContext, so call it from actions rather than constructors.
        /// </summary>
        protected void HandleCookieValue(string key, ref string value)
        {
            // Get or set,
            if (string.IsNullOrEmpty(value))
            {
                if (this.ControllerContext.HttpContext.Request.Cookies[key] != null)
                    value = this.ControllerContext.HttpContext.Request.Cookies[key].Value;
            }
            else
            {
                HttpCookie cookie = new HttpCookie(key, value);
                cookie.Expires = DateTime.Now.AddYears(100);
                this.ControllerContext.HttpContext.Response.Cookies.Add(cookie);
            }
        }

        #endregion

        #region [ Private members ]

        private void InitializeCulture()
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture(Properties.Settings.Default.DefaultLanguage);
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        private void InitializeMaster()
        {
            ViewData["ApplicationName"] = Resources.Global.ApplicationName;
        }
        #endregion
    }
}
