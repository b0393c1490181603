using System;
using System.Runtime.InteropServices;

/// <summary>
/// The platform's media player, which plays the wizard's background music (no file names its library: named after the
/// class, libmmplayer-api.so).
/// </summary>
internal static partial class Interop
{
    internal static class MMPlayerAPI
    {
        private const string Library = "libmmplayer-api.so";

        /// <summary>
        /// The player's states; no file gives their numbers, only that NONE is the state before a query.
        /// </summary>
        internal enum PlayerState
        {
            PLAYER_STATE_NONE,
        }

        [DllImport(Library, EntryPoint = "player_create")]
        internal static extern int player_create(out IntPtr player);

        [DllImport(Library, EntryPoint = "player_set_uri")]
        internal static extern int player_set_uri(IntPtr player, string uri);

        [DllImport(Library, EntryPoint = "player_prepare")]
        internal static extern int player_prepare(IntPtr player);

        [DllImport(Library, EntryPoint = "player_unprepare")]
        internal static extern int player_unprepare(IntPtr player);

        [DllImport(Library, EntryPoint = "player_destroy")]
        internal static extern int player_destroy(IntPtr player);

        [DllImport(Library, EntryPoint = "player_start")]
        internal static extern int player_start(IntPtr player);

        [DllImport(Library, EntryPoint = "player_stop")]
        internal static extern int player_stop(IntPtr player);

        [DllImport(Library, EntryPoint = "player_set_volume")]
        internal static extern int player_set_volume(IntPtr player, float left, float right);

        [DllImport(Library, EntryPoint = "player_set_looping")]
        internal static extern int player_set_looping(IntPtr player, bool looping);

        [DllImport(Library, EntryPoint = "player_get_state")]
        internal static extern int player_get_state(IntPtr player, out PlayerState state);
    }
}
