// Stand-in for the TV's view-plug-in loader (Tizen.TV.Dotnet.ReflectionEliminator.ViewPluginLoader): loads a view-plug-in
// library and asks its Tizen.TV.Service.ViewPlugin.Factory for its view plug-ins.
using System;
using System.Reflection;

namespace Tizen.TV.Dotnet
{
    public static partial class ReflectionEliminator
    {
        public static class ViewPluginLoader
        {
            private const string FactoryType = "Tizen.TV.Service.ViewPlugin.Factory";

            /// <summary>
            /// Loads the library at <paramref name="file"/>, makes its Factory and calls GetViewPlugin(ref versionManager)
            /// with a new version manager; returns the version manager as the factory left it.
            /// </summary>
            public static object Invoke(string file)
            {
                Assembly assembly = Assembly.LoadFrom(file);
                Type factoryType = assembly.GetType(FactoryType, true);
                MethodInfo getViewPlugin = factoryType.GetMethod("GetViewPlugin");
                Type managerType = getViewPlugin.GetParameters()[0].ParameterType.GetElementType();
                object[] args = { Activator.CreateInstance(managerType) };
                getViewPlugin.Invoke(Activator.CreateInstance(factoryType), args);
                return args[0];
            }
        }
    }
}
