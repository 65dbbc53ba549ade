/*
 * Builds controllers through IoCWorker instead of the default activator, so their dependencies
 * come from the container.
 */
#region [ Using Directives ]
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using MedicinaMuncii.IoC;
#endregion

namespace MedicinaMuncii.UI.Mvc.Util
{
    public class CustomControllerFactory : DefaultControllerFactory
    {
        #region [ Protected Members ]

        protected override IController GetControllerInstance(RequestContext requestContext, Type controllerType)
        {
            // A null type means no controller matched the request; the base factory handles that
            // case.
            if (controllerType == null)
            {
                return base.GetControllerInstance(requestContext, controllerType);
            }

            // If the resolved object is not an IController, the as cast yields null.
            return IoCWorker.Resolve(controllerType) as IController;
        } 
        #endregion
    }
}
