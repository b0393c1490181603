// Stand-in for the TV's component loader (Tizen.TV.Dotnet.ReflectionEliminator.ComponentLoader): loads a component
// library and asks its Tizen.Tv.App.CoBA.Components.Factory for its components.
using System;
using System.Reflection;

namespace Tizen.TV.Dotnet
{
    public static partial class ReflectionEliminator
    {
        public static class ComponentLoader
        {
            private const string FactoryType = "Tizen.Tv.App.CoBA.Components.Factory";

            /// <summary>
            /// Loads the library at <paramref name="file"/>, makes its Factory and calls GetComponents(ref versionManager)
            /// with a new version manager; returns the version manager as the factory left it.
            /// </summary>
            public static object Invoke(string file)
            {
                Assembly assembly = Assembly.LoadFrom(file);
                Type factoryType = assembly.GetType(FactoryType, true);
                MethodInfo getComponents = factoryType.GetMethod("GetComponents");
                Type managerType = getComponents.GetParameters()[0].ParameterType.GetElementType();
                object[] args = { Activator.CreateInstance(managerType) };
                getComponents.Invoke(Activator.CreateInstance(factoryType), args);
                return args[0];
            }
        }
    }
}
