// Stand-in for the OS UI toolkit (Tizen.NUI): a map of property values under number or string keys.
using System;
using System.Collections.Generic;

namespace Tizen.NUI
{
    public class PropertyMap : IDisposable
    {
        private readonly List<KeyValuePair<object, PropertyValue>> entries = new List<KeyValuePair<object, PropertyValue>>();

        public PropertyMap() { }

        /// <summary>
        /// Returns int here, where the toolkit's PropertyMap.Count returns uint.
        /// </summary>
        public int Count() => entries.Count;

        public bool Empty() => entries.Count == 0;

        private int IndexOf(object key) => entries.FindIndex(e => e.Key.Equals(key));

        private PropertyMap Set(object key, PropertyValue value)
        {
            int index = IndexOf(key);
            var entry = new KeyValuePair<object, PropertyValue>(key, value);
            if (index >= 0) entries[index] = entry;
            else entries.Add(entry);
            return this;
        }

        public PropertyValue this[int key] { get => Find(key); set => Set(key, value); }

        public PropertyMap Add(string key, PropertyValue value) => Set(key, value);
        public PropertyMap Add(int key, PropertyValue value) => Set(key, value);

        public PropertyValue Find(int key)
        {
            int index = IndexOf(key);
            return index >= 0 ? entries[index].Value : null;
        }

        public PropertyValue Find(string key)
        {
            int index = IndexOf(key);
            return index >= 0 ? entries[index].Value : null;
        }

        /// <summary>The value under the number key, else under the string key.</summary>
        public PropertyValue Find(int indexKey, string stringKey) => Find(indexKey) ?? Find(stringKey);

        public bool Remove(int key) => entries.RemoveAll(e => e.Key.Equals(key)) > 0;
        public bool Remove(string key) => entries.RemoveAll(e => e.Key.Equals(key)) > 0;

        public void Merge(PropertyMap from)
        {
            foreach (var entry in from.entries) Set(entry.Key, entry.Value);
        }

        /// <summary>
        /// Does nothing here, whereas the toolkit's Dispose frees the native map.
        /// </summary>
        public void Dispose() { }
    }
}
