// Stand-in for the TV platform's settings store (vconf): values kept in memory, seeded from vconf.ini, and shared with
// the other processes started with the same run folder (TV_RUN_DIR).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Tizen.TV.System
{
    /// <summary>The node a key-changed callback gets a pointer to: the key's name and its new value.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct VconfKeyNode
    {
        public IntPtr keyname;
        public int intValue;
        public int boolValue;
        public IntPtr strValue;
    }

    /// <summary>
    /// The settings store. Values are kept in memory, seeded at first use from the key=value file that VCONF_INI
    /// names, else vconf.ini beside this library. A key never set reads as 0, false or ""; a bool is kept as 1 or 0. Every set calls the
    /// callbacks registered for that key with a <see cref="VconfKeyNode"/>. Results are 0 (success). With TV_RUN_DIR
    /// set, a value set is also kept in its vconf folder (a file a key), where every process started with that folder
    /// reads it, as the OS shares the store between apps; a process with callbacks for a key hears another's change
    /// of it there.
    /// </summary>
    public static class Vconf
    {
        public delegate void VconfCallBack(IntPtr node, IntPtr userData);

        private static readonly object Lock = new object();
        private static readonly Dictionary<string, string> Values = Load();
        private static readonly Dictionary<string, List<KeyValuePair<VconfCallBack, IntPtr>>> Callbacks =
            new Dictionary<string, List<KeyValuePair<VconfCallBack, IntPtr>>>();

        private static Dictionary<string, string> Load()
        {
            var values = new Dictionary<string, string>();
            string path = Environment.GetEnvironmentVariable("VCONF_INI");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(AppContext.BaseDirectory, "vconf.ini");
            }
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int eq = line.IndexOf('=');
                    if (line.StartsWith("#") || eq <= 0)
                    {
                        continue;
                    }
                    values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
                }
            }
            return values;
        }

        private static string SharedPath(string key)
        {
            string dir = Environment.GetEnvironmentVariable("TV_RUN_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                return null;
            }
            dir = Path.Combine(dir, "vconf");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, key.Replace('/', '_'));
        }

        private static string Get(string key)
        {
            lock (Lock)
            {
                string shared = SharedPath(key);
                if (shared != null && File.Exists(shared))
                {
                    return File.ReadAllText(shared);
                }
                return Values.TryGetValue(key, out string value) ? value : null;
            }
        }

        private static int Set(string key, string value)
        {
            KeyValuePair<VconfCallBack, IntPtr>[] callbacks;
            lock (Lock)
            {
                Values[key] = value;
                string shared = SharedPath(key);
                if (shared != null)
                {
                    // Renamed into place: a reader never sees it half written.
                    File.WriteAllText(shared + "." + Environment.ProcessId, value);
                    File.Move(shared + "." + Environment.ProcessId, shared, true);
                }
                callbacks = Callbacks.TryGetValue(key, out var list) ? list.ToArray() : new KeyValuePair<VconfCallBack, IntPtr>[0];
            }
            return Notify(key, value, callbacks);
        }

        private static FileSystemWatcher watcher;

        // Another process's set of a key this process has callbacks for: taken and told to them.
        private static void ChangedElsewhere(string fileName)
        {
            string key = null, value;
            KeyValuePair<VconfCallBack, IntPtr>[] callbacks;
            lock (Lock)
            {
                foreach (string registered in Callbacks.Keys)
                {
                    if (Path.GetFileName(SharedPath(registered)) == fileName)
                    {
                        key = registered;
                    }
                }
                if (key == null)
                {
                    return;
                }
                try
                {
                    value = File.ReadAllText(SharedPath(key));
                }
                catch (IOException)
                {
                    return;
                }
                if (Values.TryGetValue(key, out string known) && known == value)
                {
                    return;
                }
                Values[key] = value;
                callbacks = Callbacks[key].ToArray();
            }
            Notify(key, value, callbacks);
        }

        private static int Notify(string key, string value, KeyValuePair<VconfCallBack, IntPtr>[] callbacks)
        {
            if (callbacks.Length == 0)
            {
                return 0;
            }
            int.TryParse(value, out int intValue);
            var node = new VconfKeyNode
            {
                keyname = Marshal.StringToHGlobalAnsi(key),
                intValue = intValue,
                boolValue = intValue,
                strValue = Marshal.StringToHGlobalAnsi(value),
            };
            IntPtr nodePtr = Marshal.AllocHGlobal(Marshal.SizeOf<VconfKeyNode>());
            try
            {
                Marshal.StructureToPtr(node, nodePtr, false);
                foreach (var callback in callbacks)
                {
                    callback.Key(nodePtr, callback.Value);
                }
            }
            finally
            {
                Marshal.FreeHGlobal(nodePtr);
                Marshal.FreeHGlobal(node.keyname);
                Marshal.FreeHGlobal(node.strValue);
            }
            return 0;
        }

        public static int GetInt(string key, out int value)
        {
            string stored = Get(key);
            value = int.TryParse(stored, out int parsed) ? parsed : 0;
            return 0;
        }

        public static int GetBool(string key, out bool value)
        {
            string stored = Get(key);
            value = int.TryParse(stored, out int parsed) && parsed != 0;
            return 0;
        }

        public static string GetString(string key)
        {
            return Get(key) ?? "";
        }

        public static int SetInt(string key, int value) => Set(key, value.ToString());

        public static int SetBool(string key, bool value) => Set(key, value ? "1" : "0");

        public static int SetString(string key, string value) => Set(key, value ?? "");

        public static int SetIntAsync(string key, int value) => SetInt(key, value);

        public static int SetStringAsync(string key, string value) => SetString(key, value);

        public static int NotifyKeyChanged(string key, VconfCallBack callback, IntPtr userData = default)
        {
            lock (Lock)
            {
                if (!Callbacks.TryGetValue(key, out var list))
                {
                    Callbacks[key] = list = new List<KeyValuePair<VconfCallBack, IntPtr>>();
                }
                list.Add(new KeyValuePair<VconfCallBack, IntPtr>(callback, userData));
                string shared = SharedPath(key);
                if (shared != null && watcher == null)
                {
                    watcher = new FileSystemWatcher(Path.GetDirectoryName(shared));
                    watcher.Created += (s, e) => ChangedElsewhere(e.Name);
                    watcher.Changed += (s, e) => ChangedElsewhere(e.Name);
                    watcher.Renamed += (s, e) => ChangedElsewhere(e.Name);
                    watcher.EnableRaisingEvents = true;
                }
            }
            return 0;
        }

        public static int IgnoreKeyChanged(string key, VconfCallBack callback)
        {
            lock (Lock)
            {
                if (Callbacks.TryGetValue(key, out var list))
                {
                    list.RemoveAll(entry => entry.Key == callback);
                }
            }
            return 0;
        }

        public static string KeynodeGetName(ref VconfKeyNode node) => Marshal.PtrToStringAnsi(node.keyname);

        public static int KeynodeGetInt(ref VconfKeyNode node) => node.intValue;
    }
}
