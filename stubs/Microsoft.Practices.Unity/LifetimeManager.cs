// Stand-in for Unity 2's Microsoft.Practices.Unity.LifetimeManager: null from GetValue means no value.
namespace Microsoft.Practices.Unity
{
    public abstract class LifetimeManager
    {
        public abstract object GetValue();
        public abstract void SetValue(object newValue);
        public abstract void RemoveValue();
    }
}
