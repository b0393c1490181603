// Stand-in for the OS bundle (Tizen.Applications.Bundle): keys with a text, a list of texts or bytes, carried between apps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Tizen.Applications
{
    public class Bundle : IDisposable
    {
        private readonly Dictionary<string, object> items = new Dictionary<string, object>();
        private readonly List<string> order = new List<string>();

        public Bundle()
        {
            SafeBundleHandle = new SafeBundleHandle(this);
        }

        /// <summary>A copy of the bundle the handle belongs to.</summary>
        public Bundle(SafeBundleHandle handle) : this()
        {
            Bundle from = handle?.Bundle;
            if (from == null)
            {
                throw new ArgumentNullException(nameof(handle));
            }
            foreach (string key in from.order)
            {
                Set(key, from.items[key]);
            }
        }

        public SafeBundleHandle SafeBundleHandle { get; }

        public int Count => items.Count;

        public IEnumerable<string> Keys => new List<string>(order);

        private void Set(string key, object value)
        {
            if (!items.ContainsKey(key))
            {
                order.Add(key);
            }
            items[key] = value;
        }

        private void AddNew(string key, object value)
        {
            if (key == null || value == null)
            {
                throw new ArgumentNullException(key == null ? "key" : "value");
            }
            if (items.ContainsKey(key))
            {
                throw new ArgumentException("the key is already in the bundle: " + key);
            }
            Set(key, value);
        }

        public bool Contains(string key) => key != null && items.ContainsKey(key);

        public void AddItem(string key, string value) => AddNew(key, value);

        public void AddItem(string key, byte[] value) => AddNew(key, value?.ToArray());

        public void AddItem(string key, IEnumerable<string> value) => AddNew(key, value?.ToArray());

        /// <summary>The item: a string, a string[] or a byte[]; KeyNotFoundException for a key not here.</summary>
        public object GetItem(string key)
        {
            if (key == null || !items.TryGetValue(key, out object value))
            {
                throw new KeyNotFoundException("no item: " + key);
            }
            return value;
        }

        public T GetItem<T>(string key)
        {
            object value = GetItem(key);
            if (value is T t)
            {
                return t;
            }
            throw new InvalidCastException("the item is a " + value.GetType().Name + ": " + key);
        }

        public bool TryGetItem(string key, out string value)
        {
            value = key != null && items.TryGetValue(key, out object item) ? item as string : null;
            return value != null;
        }

        public bool TryGetItem(string key, out byte[] value)
        {
            value = key != null && items.TryGetValue(key, out object item) ? item as byte[] : null;
            return value != null;
        }

        public bool TryGetItem(string key, out IEnumerable<string> value)
        {
            value = key != null && items.TryGetValue(key, out object item) ? item as string[] : null;
            return value != null;
        }

        public bool RemoveItem(string key)
        {
            if (key == null || !items.Remove(key))
            {
                return false;
            }
            order.Remove(key);
            return true;
        }

        /// <summary>The bundle as text: one item a line, key, type (s, a, b) and value, each in base64.</summary>
        public string Encode()
        {
            var sb = new StringBuilder();
            foreach (string key in order)
            {
                object v = items[key];
                string type = v is string ? "s" : v is string[] ? "a" : "b";
                byte[] data = v is string s ? Encoding.UTF8.GetBytes(s)
                    : v is string[] a ? Encoding.UTF8.GetBytes(string.Join("\n", a.Select(x => Convert.ToBase64String(Encoding.UTF8.GetBytes(x)))))
                    : (byte[])v;
                sb.Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(key))).Append(' ').Append(type).Append(' ')
                  .Append(Convert.ToBase64String(data)).Append(';');
            }
            return sb.ToString();
        }

        /// <summary>A bundle from the text of <see cref="Encode"/>; ArgumentException for other text.</summary>
        public static Bundle Decode(string bundleRaw)
        {
            var bundle = new Bundle();
            try
            {
                foreach (string entry in (bundleRaw ?? throw new ArgumentNullException(nameof(bundleRaw))).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] f = entry.Split(' ');
                    string key = Encoding.UTF8.GetString(Convert.FromBase64String(f[0]));
                    byte[] data = Convert.FromBase64String(f[2]);
                    switch (f[1])
                    {
                        case "s":
                            bundle.Set(key, Encoding.UTF8.GetString(data));
                            break;
                        case "a":
                            string text = Encoding.UTF8.GetString(data);
                            bundle.Set(key, text.Length == 0 ? new string[0]
                                : text.Split('\n').Select(x => Encoding.UTF8.GetString(Convert.FromBase64String(x))).ToArray());
                            break;
                        default:
                            bundle.Set(key, data);
                            break;
                    }
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                throw new ArgumentException("not an encoded bundle", e);
            }
            return bundle;
        }

        /// <summary>
        /// Does nothing here, so the bundle stays usable after Dispose; the Tizen bundle frees its
        /// native handle, and its calls then throw InvalidOperationException.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
