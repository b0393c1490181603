// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): the markup's namespaces (the toolkit's own, the language's x:, clr-namespace:)
// mapped to the types of the loaded assemblies.
using System;
using System.Linq;
using System.Reflection;

namespace Tizen.NUI.Xaml
{
    internal static class XamlTypes
    {
        public const string ToolkitNamespace = "http://tizen.org/Tizen.NUI/2018/XAML";
        public const string LanguageNamespace = "http://schemas.microsoft.com/winfx/2009/xaml";

        private static readonly string[] toolkitNamespaces = { "Tizen.NUI", "Tizen.NUI.BaseComponents", "Tizen.NUI.Binding", "Tizen.NUI.Xaml" };

        /// <summary>The type named so in the markup namespace; name may be generic (`N), nested (+) or an extension without its suffix.</summary>
        public static Type Find(string xmlns, string name, Assembly currentAssembly)
        {
            if (xmlns == LanguageNamespace) return Find(typeof(object).Assembly, "System", name) ?? Find(typeof(XamlTypes).Assembly, "Tizen.NUI.Xaml", name);
            if (xmlns == ToolkitNamespace)
            {
                foreach (string ns in toolkitNamespaces)
                {
                    Type type = Find(typeof(XamlTypes).Assembly, ns, name);
                    if (type != null) return type;
                }
                return null;
            }
            string clrNamespace = null, assemblyName = null;
            foreach (string part in xmlns.Split(';'))
            {
                string item = part.Trim();
                if (item.StartsWith("clr-namespace:")) clrNamespace = item.Substring("clr-namespace:".Length);
                else if (item.StartsWith("using:")) clrNamespace = item.Substring("using:".Length);
                else if (item.StartsWith("assembly=")) assemblyName = item.Substring("assembly=".Length);
            }
            if (clrNamespace == null) return null;
            Assembly named = assemblyName == null ? currentAssembly : LoadAssembly(assemblyName);
            Type found = named == null ? null : Find(named, clrNamespace, name);
            if (found != null) return found;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                found = Find(assembly, clrNamespace, name);
                if (found != null) return found;
            }
            return null;
        }

        private static Assembly LoadAssembly(string name)
        {
            if (name == "mscorlib") return typeof(object).Assembly;
            Assembly loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
            if (loaded != null) return loaded;
            try
            {
                return Assembly.Load(new AssemblyName(name));
            }
            catch (Exception e) when (e is global::System.IO.FileNotFoundException || e is global::System.IO.FileLoadException || e is BadImageFormatException)
            {
                return null;
            }
        }

        private static Type Find(Assembly assembly, string ns, string name)
        {
            return assembly.GetType(ns + "." + name) ?? assembly.GetType(ns + "." + name + "Extension");
        }
    }
}
