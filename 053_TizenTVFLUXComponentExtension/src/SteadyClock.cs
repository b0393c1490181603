/*
 * Reads a nanosecond timestamp through the DaliExtensionTV interop for motion timing;
 * NanosecondsPerMilisecond holds the factor from milliseconds.
 */
using System;
using Tizen.TV.FLUX.Component.Extension.Interop;

namespace Tizen.TV.FLUX.Component.Extension {

    internal static class SteadyClock {
        public const UInt32 NanosecondsPerMilisecond = (1000 * 1000);

        public static UInt64 GetNanoseconds() {
            return DaliExtensionTV.GetNanoseconds();
        }
    }
}
