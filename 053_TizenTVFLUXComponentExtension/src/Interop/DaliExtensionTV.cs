using System;
using System.Diagnostics;

namespace Tizen.TV.FLUX.Component.Extension.Interop
{
    /// <summary>
    /// The toolkit extension's monotonic clock.
    /// </summary>
    internal static class DaliExtensionTV
    {
        /// <summary>
        /// Monotonic time in nanoseconds.
        /// </summary>
        public static UInt64 GetNanoseconds()
        {
            return (UInt64)(Stopwatch.GetTimestamp() * (1000000000.0 / Stopwatch.Frequency));
        }
    }
}
