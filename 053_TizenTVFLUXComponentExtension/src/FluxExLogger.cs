/*
 * Forwards the extension's log calls to FluxLogger. The named-slot P methods pass up to five
 * integers, five texts and five doubles straight through, and unfilled slots carry the Unused
 * marker or null. The params overloads instead sort loose arguments into those slots through
 * Slots. Only the named-slot DebugP can put a bracketed tag before the message. Info calls its
 * delegate at once and logs the string it returns.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// The log kind a call may name as its last argument.
    /// </summary>
    internal enum LogType
    {
        INFO_,
        INFO_0,
    }

    /// <summary>
    /// The extension's log, written through the FLUX log. The P forms take the numbered slots of the FLUX log
    /// (d1..d5, s1..s5, f1..f5); given as a plain list, whole numbers fill the %dN slots and texts the %sN slots
    /// in turn, and a trailing LogType only names the kind of the line.
    /// </summary>
    internal static class FluxExLogger
    {
        /// <summary>
        /// The default for every long and double slot, and the value Slots pads with. It marks a
        /// slot the caller did not fill.
        /// </summary>
        private const long Unused = 9999999;

        public static void Info(Func<string> message) => FluxLogger.Info(message());

        /// <summary>A debug line; a tag, when given, goes before the message.</summary>
        public static void DebugP(string message,
            long d1 = Unused, long d2 = Unused, long d3 = Unused, long d4 = Unused, long d5 = Unused,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = Unused, double f2 = Unused, double f3 = Unused, double f4 = Unused, double f5 = Unused,
            string tag = null)
            => FluxLogger.DebugP(tag == null ? message : "[" + tag + "] " + message, d1, d2, d3, d4, d5, s1, s2, s3, s4, s5, f1, f2, f3, f4, f5);

        public static void InfoP(string message,
            long d1 = Unused, long d2 = Unused, long d3 = Unused, long d4 = Unused, long d5 = Unused,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = Unused, double f2 = Unused, double f3 = Unused, double f4 = Unused, double f5 = Unused)
            => FluxLogger.InfoP(message, d1, d2, d3, d4, d5, s1, s2, s3, s4, s5, f1, f2, f3, f4, f5);

        public static void WarnP(string message,
            long d1 = Unused, long d2 = Unused, long d3 = Unused, long d4 = Unused, long d5 = Unused,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = Unused, double f2 = Unused, double f3 = Unused, double f4 = Unused, double f5 = Unused)
            => FluxLogger.WarnP(message, d1, d2, d3, d4, d5, s1, s2, s3, s4, s5, f1, f2, f3, f4, f5);

        public static void ErrorP(string message,
            long d1 = Unused, long d2 = Unused, long d3 = Unused, long d4 = Unused, long d5 = Unused,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = Unused, double f2 = Unused, double f3 = Unused, double f4 = Unused, double f5 = Unused)
            => FluxLogger.ErrorP(message, d1, d2, d3, d4, d5, s1, s2, s3, s4, s5, f1, f2, f3, f4, f5);

        public static void FatalP(string message,
            long d1 = Unused, long d2 = Unused, long d3 = Unused, long d4 = Unused, long d5 = Unused,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = Unused, double f2 = Unused, double f3 = Unused, double f4 = Unused, double f5 = Unused)
            => FluxLogger.FatalP(message, d1, d2, d3, d4, d5, s1, s2, s3, s4, s5, f1, f2, f3, f4, f5);

        /// <summary>
        /// A call that passes only a message, or only whole numbers, binds to the named-slot
        /// overloads above, because int converts better to long than to object. A string, bool,
        /// double or LogType argument cannot go to a long parameter, so such a call comes here
        /// instead.
        /// </summary>
        public static void DebugP(string message, params object[] args) => Slots(message, args, FluxLogger.DebugP);

        public static void InfoP(string message, params object[] args) => Slots(message, args, FluxLogger.InfoP);

        public static void WarnP(string message, params object[] args) => Slots(message, args, FluxLogger.WarnP);

        public static void ErrorP(string message, params object[] args) => Slots(message, args, FluxLogger.ErrorP);

        public static string EnumToString<T>(T value) where T : Enum => FluxLogger.EnumToString(value);

        private delegate void SlotLog(string message, long d1, long d2, long d3, long d4, long d5,
            string s1, string s2, string s3, string s4, string s5,
            double f1, double f2, double f3, double f4, double f5, string memberName, string sourceFilePath, int sourceLineNumber);

        /// <summary>
        /// Walks the arguments in order. LogType values are dropped. Other IConvertible values that
        /// are not strings, enums or bools become longs in the d slots, and a double such as 2.7 is
        /// rounded to 3. Everything else, null included, goes to the s slots as text. For ("%s1
        /// %d1", "tv", 7, LogType.INFO_) this gives d1 = 7 and s1 = "tv". A non-numeric
        /// IConvertible such as a DateTime makes Convert.ToInt64 throw.
        /// </summary>
        private static void Slots(string message, object[] args, SlotLog log)
        {
            var d = new List<long>();
            var s = new List<string>();
            foreach (object arg in args ?? Array.Empty<object>())
            {
                if (arg is LogType)
                {
                    continue;
                }
                if (arg is IConvertible number && !(arg is string) && !(arg is Enum) && !(arg is bool))
                {
                    d.Add(Convert.ToInt64(number));
                }
                else
                {
                    s.Add(arg?.ToString());
                }
            }
            while (d.Count < 5) d.Add(Unused);
            while (s.Count < 5) s.Add(null);
            // Only the first five values of each kind reach the log. The padding loops above
            // guarantee these five indexes exist. The double slots are always Unused, and the
            // caller info is sent as empty strings with source line number 0.
            log(message, d[0], d[1], d[2], d[3], d[4], s[0], s[1], s[2], s[3], s[4],
                Unused, Unused, Unused, Unused, Unused, "", "", 0);
        }
    }
}
