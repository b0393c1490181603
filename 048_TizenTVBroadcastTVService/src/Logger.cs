namespace Tizen.TV.Broadcast.TVService
{
    /// <summary>
    /// The log every class of this library writes to: the dlog lines of <see cref="Interop.Logger"/>.
    /// </summary>
    internal static class Logger
    {
        internal static void Debug(string message) => Interop.Logger.Debug(message);

        /// <summary>A debug line that names the place it comes from.</summary>
        internal static void Debug(string message, string place) => Interop.Logger.Debug(place + ": " + message);

        internal static void Info(string message) => Interop.Logger.Info(message);

        internal static void Error(string message) => Interop.Logger.Error(message);

        internal static void Fatal(string message) => Interop.Logger.Fatal(message);
    }
}
