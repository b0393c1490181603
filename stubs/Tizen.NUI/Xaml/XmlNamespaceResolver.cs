// Stand-in for the OS UI toolkit (Tizen.NUI.Xaml): the markup's namespace prefixes and the namespaces they stand for.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Tizen.NUI.Xaml
{
    public class XmlNamespaceResolver : IXmlNamespaceResolver, IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> namespaces = new Dictionary<string, string>();

        public XmlNamespaceResolver() { }

        public void Add(string prefix, string ns) => namespaces[prefix] = ns;

        public IDictionary<string, string> GetNamespacesInScope(XmlNamespaceScope scope) => new Dictionary<string, string>(namespaces);

        public string LookupNamespace(string prefix) => prefix != null && namespaces.TryGetValue(prefix, out string ns) ? ns : null;

        public string LookupPrefix(string namespaceName) => namespaces.FirstOrDefault(pair => pair.Value == namespaceName).Key;

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => namespaces.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
