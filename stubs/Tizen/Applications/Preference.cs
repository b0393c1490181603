// Stand-in for the OS preferences (Tizen.Applications.Preference): the app's values kept in a file in its data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Tizen.Applications
{
    /// <summary>
    /// Values of the types the OS keeps (string, int, double, bool), kept in ".preference" in the running app's data
    /// folder (Application.Current.DirectoryInfo.Data: TV_APP_DATA_DIR, else data/ in its package folder), one a
    /// line: key, type and value separated by tabs, with \t, \n and \\ escaped.
    /// </summary>
    public static class Preference
    {
        private static readonly object sync = new object();

        private static string FilePath
        {
            get
            {
                var app = Application.Current;
                string data = app != null ? app.DirectoryInfo.Data : new DirectoryInfo(new ApplicationInfo()).Data;
                return Path.Combine(data, ".preference");
            }
        }

        private static Dictionary<string, object> Load()
        {
            var values = new Dictionary<string, object>();
            string file = FilePath;
            if (!File.Exists(file))
            {
                return values;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] f = line.Split('\t');
                if (f.Length != 3)
                {
                    continue;
                }
                string key = Unescape(f[0]);
                string text = Unescape(f[2]);
                switch (f[1])
                {
                    case "int": values[key] = int.Parse(text, CultureInfo.InvariantCulture); break;
                    case "double": values[key] = double.Parse(text, CultureInfo.InvariantCulture); break;
                    case "bool": values[key] = bool.Parse(text); break;
                    default: values[key] = text; break;
                }
            }
            return values;
        }

        private static void Save(Dictionary<string, object> values)
        {
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                string type = kv.Value is int ? "int" : kv.Value is double ? "double" : kv.Value is bool ? "bool" : "string";
                string text = kv.Value is IFormattable f ? f.ToString(null, CultureInfo.InvariantCulture) : kv.Value.ToString();
                sb.Append(Escape(kv.Key)).Append('\t').Append(type).Append('\t').Append(Escape(text)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString());
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");

        private static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        public static IEnumerable<string> Keys
        {
            get
            {
                lock (sync)
                {
                    return new List<string>(Load().Keys);
                }
            }
        }

        /// <summary>Keeps a string, int, double or bool; other types throw ArgumentException.</summary>
        public static void Set(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (!(value is string || value is int || value is double || value is bool))
            {
                throw new ArgumentException("a preference is a string, int, double or bool: " + value?.GetType());
            }
            lock (sync)
            {
                var values = Load();
                values[key] = value;
                Save(values);
            }
        }

        /// <summary>The value kept under key; KeyNotFoundException when there is none.</summary>
        public static T Get<T>(string key)
        {
            lock (sync)
            {
                if (key == null || !Load().TryGetValue(key, out object value))
                {
                    throw new KeyNotFoundException("no preference: " + key);
                }
                return (T)value;
            }
        }

        public static bool Contains(string key)
        {
            lock (sync)
            {
                return key != null && Load().ContainsKey(key);
            }
        }

        public static void Remove(string key)
        {
            lock (sync)
            {
                var values = Load();
                if (key == null || !values.Remove(key))
                {
                    throw new KeyNotFoundException("no preference: " + key);
                }
                Save(values);
            }
        }

        public static void RemoveAll()
        {
            lock (sync)
            {
                Save(new Dictionary<string, object>());
            }
        }
    }
}
