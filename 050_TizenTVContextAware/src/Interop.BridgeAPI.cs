/*
 * Binds the managed context-aware code to the native bridge library. The delegates type the
 * callbacks that native code calls back into, and each extern maps one C entry point of the same
 * name with default marshalling. With no CharSet given, string arguments go out as null-terminated
 * ANSI text, which on Linux is UTF-8. Enum arguments travel as their underlying int.
 */
using System;
using System.Runtime.InteropServices;
using Tizen.TV.ContextAware;

internal static partial class Interop
{
    /// <summary>
    /// Native library of the context-aware service bridge. No file of the project names it; this is the build's name.
    /// </summary>
    internal static class ContextAwareLibraries
    {
        /// <summary>
        /// A const, so its value is baked into each DllImport attribute at compile time. The loader
        /// resolves the name when the first call is made.
        /// </summary>
        public const string Bridge = "libcontextaware-bridge.so";
    }

    /// <summary>
    /// P/Invoke surface of the context-aware service bridge. A bool result is the native 4-byte value; a string
    /// result is a native copy that the marshaller frees.
    /// </summary>
    internal static class BridgeAPI
    {
        /// <summary>
        /// Cdecl fixes how native code calls these delegates. A delegate handed to native code must
        /// stay referenced on the managed side for as long as native code may call it, since the
        /// garbage collector cannot see the native copy.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void RequestCallback(string Subject, string EventData, IntPtr UserData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void SubscribeCallback(string Subject, string EventData, IntPtr UserData);

        /// <summary>
        /// EventType arrives as the enum's underlying int and EventData as a managed copy of the
        /// native text. EventSize comes alongside as a separate int.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void ChannelChangedCallback(ContextAwareEventType EventType, string EventData, int EventSize, IntPtr UserData);

        /// <summary>
        /// Each extern is bound on its first call, so a missing library or entry point throws
        /// DllNotFoundException or EntryPointNotFoundException there, not at startup.
        /// </summary>
        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_InitService")]
        internal static extern bool CS_InitService();

        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_FiniService")]
        internal static extern bool CS_FiniService();

        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_SetSourceAndModel")]
        internal static extern bool CS_SetSourceAndModel(ContextAwareSrcType srcType, ContextAwareModelType modelType);

        /// <summary>
        /// ref passes pointers to the caller's variables, so the values written natively land
        /// directly in them.
        /// </summary>
        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_GetSourceAndModel")]
        internal static extern bool CS_GetSourceAndModel(ref ContextAwareSrcType srcType, ref ContextAwareModelType modelType);

        /// <summary>
        /// elementSize is passed by pointer, so it is both sent and written back.
        /// </summary>
        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_GetChannelList")]
        internal static extern string CS_GetChannelList(ref int elementSize);

        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_GetCurrentChannelInfo")]
        internal static extern string CS_GetCurrentChannelInfo();

        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_RemoveChannelFromList")]
        internal static extern bool CS_RemoveChannelFromList(int major, int minor, ContextAwareSrcExtType srcExtType);

        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_RemoveChannelFromListWithServiceID")]
        internal static extern bool CS_RemoveChannelFromListWithServiceID(int major, int minor, string serviceID, ContextAwareSrcExtType srcExtType);

        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_RegisterChannelCallback")]
        internal static extern bool CS_RegisterChannelCallback(ChannelChangedCallback callback, IntPtr userData);

        /// <summary>
        /// Takes neither a callback nor user data, so it cannot name one registration among
        /// several.
        /// </summary>
        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_UnRegisterChannelCallback")]
        internal static extern bool CS_UnRegisterChannelCallback();

        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_SetFirstscreenAction")]
        internal static extern bool CS_SetFirstscreenAction(string componentId, string jsonData);

        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_WriteItemList")]
        internal static extern bool CS_WriteItemList(string inputJson);

        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_ContextAware_Read")]
        internal static extern string CS_ContextAware_Read(string subjectId, string inputJson);

        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_ContextAware_Write")]
        internal static extern bool CS_ContextAware_Write(string subjectId, string inputJson);

        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_ContextAware_Request")]
        internal static extern bool CS_ContextAware_Request(string subjectId, string inputJson, RequestCallback callback, IntPtr userData);

        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_ContextAware_Subscribe")]
        internal static extern bool CS_ContextAware_Subscribe(string subjectId, SubscribeCallback callback, IntPtr userData);

        /// <summary>
        /// Pass the same delegate object that was given to Subscribe: marshalling a different
        /// delegate produces a different native function pointer.
        /// </summary>
        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_ContextAware_Unsubscribe")]
        internal static extern bool CS_ContextAware_Unsubscribe(string subjectId, SubscribeCallback callback, IntPtr userData);

        [DllImport(ContextAwareLibraries.Bridge, EntryPoint = "CS_ContextAware_ReadHintList")]
        internal static extern string CS_ContextAware_ReadHintList(string requester, string input);
    }
}
