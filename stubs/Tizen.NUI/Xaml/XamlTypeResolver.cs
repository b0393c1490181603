// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): finds the type a markup name (prefix:Name) stands for, through the markup's
// namespace prefixes, in the loaded assemblies and the markup's own assembly.
using System;
using System.Reflection;
using System.Xml;

namespace Tizen.NUI.Xaml
{
    public class XamlTypeResolver : IXamlTypeResolver
    {
        private readonly IXmlNamespaceResolver namespaceResolver;
        private readonly Assembly currentAssembly;

        public XamlTypeResolver(IXmlNamespaceResolver namespaceResolver, Assembly currentAssembly)
        {
            this.namespaceResolver = namespaceResolver;
            this.currentAssembly = currentAssembly;
        }

        public Type Resolve(string qualifiedTypeName, IServiceProvider serviceProvider = null)
        {
            if (TryResolve(qualifiedTypeName, out Type type)) return type;
            throw new XamlParseException($"Type {qualifiedTypeName} not found");
        }

        public bool TryResolve(string qualifiedTypeName, out Type type)
        {
            string prefix = "", name = qualifiedTypeName;
            int colon = qualifiedTypeName.IndexOf(':');
            if (colon >= 0)
            {
                prefix = qualifiedTypeName.Substring(0, colon);
                name = qualifiedTypeName.Substring(colon + 1);
            }
            string xmlns = namespaceResolver.LookupNamespace(prefix);
            type = xmlns == null ? null : XamlTypes.Find(xmlns, name, currentAssembly);
            return type != null;
        }
    }
}
