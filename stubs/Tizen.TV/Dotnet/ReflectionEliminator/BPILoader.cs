// Stand-in for the TV's BPI loader (Tizen.TV.Dotnet.ReflectionEliminator.BPILoader): makes the first type of a library
// that implements the asked interface.
using System;
using System.Linq;
using System.Reflection;

namespace Tizen.TV.Dotnet
{
    public static partial class ReflectionEliminator
    {
        public static class BPILoader
        {
            public static object Invoke(TypeInfo iface, string dllName)
            {
                Assembly assembly = Assembly.LoadFrom(dllName);
                Type type = assembly.ExportedTypes.First(t => !t.IsAbstract && iface.IsAssignableFrom(t));
                return Activator.CreateInstance(type);
            }
        }
    }
}
