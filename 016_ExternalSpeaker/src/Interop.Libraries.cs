internal static partial class Interop
{
    internal static class ExternalSpeakerLibraries
    {
        /// <summary>
        /// An absolute path, so the runtime loads exactly this file.
        /// </summary>
        public const string Bridge = "/usr/lib/libsscservice-api.so";
    }
}
