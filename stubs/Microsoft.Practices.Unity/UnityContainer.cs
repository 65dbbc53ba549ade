// Stand-in for Unity 2's Microsoft.Practices.Unity.UnityContainer: hands on to Unity 5.11.10.
using System;
using Unity;
using Unity.Injection;
using U5 = Unity.Lifetime;

namespace Microsoft.Practices.Unity
{
    public class UnityContainer : IUnityContainer
    {
        readonly global::Unity.UnityContainer inner = new global::Unity.UnityContainer();

        public T Resolve<T>() { return inner.Resolve<T>(); }

        public object Resolve(Type t) { return inner.Resolve(t); }

        /// <summary>
        /// Registration exists only through this internal method, used by the configuration
        /// section. Unity 2's container offers public RegisterType overloads and named
        /// registrations.
        /// </summary>
        internal void Register(Type from, Type to, LifetimeManager lifetime, bool defaultCtor)
        {
            inner.RegisterType(from, to, lifetime == null ? null : new Adapter(lifetime),
                defaultCtor ? new InjectionMember[] { new InjectionConstructor() } : new InjectionMember[0]);
        }

        class Adapter : U5.LifetimeManager, U5.ITypeLifetimeManager
        {
            readonly LifetimeManager m;

            public Adapter(LifetimeManager m) { this.m = m; }

            public override object GetValue(U5.ILifetimeContainer c = null) { return m.GetValue() ?? NoValue; }

            public override void SetValue(object v, U5.ILifetimeContainer c = null) { m.SetValue(v); }

            public override void RemoveValue(U5.ILifetimeContainer c = null) { m.RemoveValue(); }

            protected override U5.LifetimeManager OnCreateLifetimeManager()
            {
                return new Adapter((LifetimeManager)Activator.CreateInstance(m.GetType()));
            }
        }
    }
}
