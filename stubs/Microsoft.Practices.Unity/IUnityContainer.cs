// Stand-in for Unity 2's Microsoft.Practices.Unity.IUnityContainer (only the resolves the code uses).
using System;

namespace Microsoft.Practices.Unity
{
    public interface IUnityContainer
    {
        T Resolve<T>();
        object Resolve(Type t);
    }
}
