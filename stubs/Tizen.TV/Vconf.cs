// Stand-in for the TV platform's settings store (vconf): the native store of the process (stubs/native/vconf.c), seeded from vconf.ini,
// and shared with the other processes started with the same run folder (TV_RUN_DIR).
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
    /// The settings store: the native store of the process (stubs/native/vconf.c, /usr/lib/libvconf.so.0), which the
    /// device-library stand-ins read and write too. It is seeded at first use from the key=value file that VCONF_INI
    /// names, else vconf.ini beside this library. A key never set reads as 0, false or ""; a bool is kept as 1 or 0.
    /// Every set (here or by a device library) calls the callbacks registered for that key with a
    /// <see cref="VconfKeyNode"/>. Results are 0 (success). With TV_RUN_DIR set, a value set is also kept in its vconf
    /// folder (a file a key), where every process started with that folder reads it, as the OS shares the store between
    /// apps; a process with callbacks for a key hears another's change of it there.
    /// </summary>
    public static class Vconf
    {
        public delegate void VconfCallBack(IntPtr node, IntPtr userData);

        private const string Library = "/usr/lib/libvconf.so.0";

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void ChangedHook(string key, string value);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern void vconf_stub_seed(string path);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern void vconf_stub_set_hook(ChangedHook hook);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr vconf_get_str(string key);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern int vconf_set_str(string key, string value);

        [DllImport(Library, CallingConvention = CallingConvention.Cdecl)]
        private static extern void vconf_stub_free(IntPtr value);

        private static readonly object Lock = new object();
        private static readonly Dictionary<string, List<KeyValuePair<VconfCallBack, IntPtr>>> Callbacks =
            new Dictionary<string, List<KeyValuePair<VconfCallBack, IntPtr>>>();
        // Kept here so the native store's pointer to it stays valid.
        private static readonly ChangedHook Hook = Changed;

        static Vconf()
        {
            string path = Environment.GetEnvironmentVariable("VCONF_INI");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(AppContext.BaseDirectory, "vconf.ini");
            }
            vconf_stub_seed(path);
            vconf_stub_set_hook(Hook);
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
            string shared = SharedPath(key);
            if (shared != null && File.Exists(shared))
            {
                try
                {
                    return File.ReadAllText(shared);
                }
                catch (IOException)
                {
                }
            }
            return Own(key);
        }

        // The value in this process's store.
        private static string Own(string key)
        {
            IntPtr value = vconf_get_str(key);
            if (value == IntPtr.Zero)
            {
                return null;
            }
            try
            {
                return Marshal.PtrToStringUTF8(value);
            }
            finally
            {
                vconf_stub_free(value);
            }
        }

        private static int Set(string key, string value) => vconf_set_str(key, value);

        // A value set in this process (here or by a device library) goes to the shared folder too.
        private static void Share(string key, string value)
        {
            string shared = SharedPath(key);
            if (shared == null)
            {
                return;
            }
            lock (Lock)
            {
                // Renamed into place: a reader never sees it half written.
                File.WriteAllText(shared + "." + Environment.ProcessId, value);
                File.Move(shared + "." + Environment.ProcessId, shared, true);
            }
        }

        private static FileSystemWatcher watcher;

        // Another process's set of a key this process has callbacks for: taken into this process's store, whose
        // change calls them.
        private static void ChangedElsewhere(string fileName)
        {
            string key = null;
            lock (Lock)
            {
                foreach (string registered in Callbacks.Keys)
                {
                    if (Path.GetFileName(SharedPath(registered)) == fileName)
                    {
                        key = registered;
                    }
                }
            }
            if (key == null)
            {
                return;
            }
            string value;
            try
            {
                value = File.ReadAllText(SharedPath(key));
            }
            catch (IOException)
            {
                return;
            }
            if (Own(key) != value)
            {
                vconf_set_str(key, value);
            }
        }

        private static void Changed(string key, string value)
        {
            Share(key, value);
            KeyValuePair<VconfCallBack, IntPtr>[] callbacks;
            lock (Lock)
            {
                callbacks = Callbacks.TryGetValue(key, out var list) ? list.ToArray() : new KeyValuePair<VconfCallBack, IntPtr>[0];
            }
            if (callbacks.Length == 0)
            {
                return;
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
                    // This process's own sets arrive renamed from its own temp file: taken back, a read that overtook
                    // a later set here would put the older value back.
                    watcher.Renamed += (s, e) =>
                    {
                        if (!e.OldName.EndsWith("." + Environment.ProcessId))
                        {
                            ChangedElsewhere(e.Name);
                        }
                    };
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
