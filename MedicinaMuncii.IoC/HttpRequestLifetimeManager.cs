/*
 * Stores a Unity-resolved object in the current HTTP request's Items, giving one instance per
 * request.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Unity;
using System.Web;

namespace MedicinaMuncii.IoC
{
    public class HttpRequestLifetimeManager : LifetimeManager
    {
        /// <summary>
        /// A fresh GUID per manager keeps each registration's entry separate within a request's
        /// Items.
        /// </summary>
        private string key = Guid.NewGuid().ToString();

        public override object GetValue()
        {
            return HttpContext.Current.Items[key];
        }
        public override void SetValue(object value)
        {
            HttpContext.Current.Items[key] = value;
        }
        public override void RemoveValue()
        {
            HttpContext.Current.Items.Remove(key);
        }
    }
}
