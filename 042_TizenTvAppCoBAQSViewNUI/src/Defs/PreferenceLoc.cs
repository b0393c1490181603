/*
 * Static wrappers that pass each call straight to the OS preference store, so the app's persisted
 * key-value pairs are read and written in one place.
 */
using Tizen.Applications;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>The app's own preference values (the OS preference store of the app).</summary>
    internal static class PreferenceLoc
    {
        public static void Set(string key, object value)
        {
            Preference.Set(key, value);
        }

        public static bool Contains(string key)
        {
            return Preference.Contains(key);
        }

        public static void Remove(string key)
        {
            Preference.Remove(key);
        }

        /// <summary>
        /// Callers such as KeyMemory check Contains before reading a key.
        /// </summary>
        public static string GetString(string key)
        {
            return Preference.Get<string>(key);
        }
    }
}
