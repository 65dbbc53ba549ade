/*
 * Holds one process-wide Unity container, filled from the configuration's "unity" section, and
 * hands out resolved objects through static calls.
 */
using System;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.Configuration;
using System.Configuration;

namespace MedicinaMuncii.IoC
{
    public static class IoCWorker
    {
        static IUnityContainer
            container = new UnityContainer();
        /// <summary>
        /// Runs once before the first Resolve call, so every resolution sees the configured
        /// registrations.
        /// </summary>
        static IoCWorker()
        {
            UnityConfigurationSection unitySection = (UnityConfigurationSection)ConfigurationManager.GetSection("unity");
            unitySection.Configure(container);
        }
        public static T Resolve<T>()
        {
            return container.Resolve<T>();
        }
        public static object Resolve(Type t)
        {
            return container.Resolve(t);
        }
    }
}
