// Stand-in for the OS UI toolkit (Tizen.NUI.Binding): resources (templates, values) kept under their keys.
using System.Collections;
using System.Collections.Generic;

namespace Tizen.NUI.Binding
{
    public class ResourceDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public ResourceDictionary() { }

        public int Count => values.Count;

        public IEnumerable<string> Keys => values.Keys;

        public object this[string key]
        {
            // A missing key gives null here, whereas the toolkit's indexer throws
            // KeyNotFoundException.
            get => values.TryGetValue(key, out object value) ? value : null;
            set => values[key] = value;
        }

        public void Add(string key, object value) => values.Add(key, value);

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public bool Remove(string key) => values.Remove(key);

        public bool TryGetValue(string key, out object value) => values.TryGetValue(key, out value);

        public void Clear() => values.Clear();

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
