namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// The tile last chosen in a view, kept across launches in the app's preferences under the view's file name:
    /// the view type (the layout) and the tile's entity id.
    /// </summary>
    internal static class KeyMemory
    {
        private const string PREFIX = "keymemory.";

        public static void Rember(string file, string layoutName, string viewType)
        {
            PreferenceLoc.Set(PREFIX + file + ".view", viewType ?? "");
            PreferenceLoc.Set(PREFIX + file + ".layout", layoutName ?? "");
        }

        /// <summary>False when nothing is kept for the file.</summary>
        public static bool GetMemory(string file, out string viewType, out string layoutName)
        {
            viewType = null;
            layoutName = null;
            if (!PreferenceLoc.Contains(PREFIX + file + ".view") || !PreferenceLoc.Contains(PREFIX + file + ".layout"))
            {
                return false;
            }
            viewType = PreferenceLoc.GetString(PREFIX + file + ".view");
            layoutName = PreferenceLoc.GetString(PREFIX + file + ".layout");
            return true;
        }

        /// <summary>Forgets what is kept for the file (no file shows what the flag changes; it is kept as given).</summary>
        public static void Remove(string file, bool removeAll)
        {
            if (PreferenceLoc.Contains(PREFIX + file + ".view"))
            {
                PreferenceLoc.Remove(PREFIX + file + ".view");
            }
            if (PreferenceLoc.Contains(PREFIX + file + ".layout"))
            {
                PreferenceLoc.Remove(PREFIX + file + ".layout");
            }
        }
    }
}
