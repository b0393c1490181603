/*
 * Creates objects from assemblies at runtime. One method loads a DLL by path and instantiates the
 * first exported type whose simple name matches. The other hands an interface's type info and the
 * path to ReflectionEliminator.BPILoader and casts what it returns.
 */
using System;
using System.Linq;
using System.Reflection;
using Tizen.TV.Dotnet;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class AssemblyLoader
    {

        public static object CreateByName(string dllName, string className)
        {
            var assembly = global::System.Reflection.Assembly.LoadFile(dllName);
            if (assembly != null)
            {
                var type = assembly.ExportedTypes.FirstOrDefault(type => type.Name == className);
                var result = type != null ? Activator.CreateInstance(type) : null;
                if (result != null)
                {
                    return result;
                }
            }
            // Reached both when no exported type has that name and when instantiation gives null,
            // so callers see one exception for either case.
            throw new Exception("Could not load type " + className + " from assembly " + dllName);
        }

        public static T CreateByIface<T>(string dllName) where T : class
        {
            var typeInfo = typeof(T).GetTypeInfo();
            return (T)ReflectionEliminator.BPILoader.Invoke(typeInfo, dllName);
        }
    }   
}
