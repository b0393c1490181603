// Stand-in for the TV's UI framework (FLUX): its log, written through the OS log (tag "FLUX") to standard error.
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace Tizen.TV.FLUX
{
    /// <summary>
    /// Two call forms. Info/Warn/Error/Fatal(message, args...): each %d, %s or %f place holder (with or without its
    /// number) takes the next argument in turn. The P forms (message, d1..d5, s1..s5, f1..f5): %dN, %sN and %fN take
    /// the numbered slot; 9999999 marks a slot left unused. A P form called with arguments that fit no slot (a text
    /// where a number goes) takes them in turn, as the first form.
    /// </summary>
    public static class FluxLogger
    {
        private const string Tag = "FLUX";
        private const long Unused = 9999999;
        private static readonly Regex Holder = new Regex("%([dsf])([1-5]?)");

        public static void Info(string message, params object[] args) => Tizen.Log.Info(Tag, Fill(message, args));

        public static void Warn(string message, params object[] args) => Tizen.Log.Warn(Tag, Fill(message, args));

        public static void Error(string message, params object[] args) => Tizen.Log.Error(Tag, Fill(message, args));

        public static void Fatal(string message, params object[] args) => Tizen.Log.Fatal(Tag, Fill(message, args));

        public static void DebugP(string message,
            long d1 = Unused, long d2 = Unused, long d3 = Unused, long d4 = Unused, long d5 = Unused,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = Unused, double f2 = Unused, double f3 = Unused, double f4 = Unused, double f5 = Unused,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
            => Tizen.Log.Debug(Tag, Slots(message, new[] { d1, d2, d3, d4, d5 }, new[] { s1, s2, s3, s4, s5 }, new[] { f1, f2, f3, f4, f5 }), sourceFilePath, memberName, sourceLineNumber);

        /// <summary>The positional form: each place holder takes the next argument in turn.</summary>
        public static void DebugP(string message = "", params object[] args) => Tizen.Log.Debug(Tag, Fill(message, args));

        public static void InfoP(string message,
            long d1 = Unused, long d2 = Unused, long d3 = Unused, long d4 = Unused, long d5 = Unused,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = Unused, double f2 = Unused, double f3 = Unused, double f4 = Unused, double f5 = Unused,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
            => Tizen.Log.Info(Tag, Slots(message, new[] { d1, d2, d3, d4, d5 }, new[] { s1, s2, s3, s4, s5 }, new[] { f1, f2, f3, f4, f5 }), sourceFilePath, memberName, sourceLineNumber);

        /// <summary>The positional form: each place holder takes the next argument in turn.</summary>
        public static void InfoP(string message = "", params object[] args) => Tizen.Log.Info(Tag, Fill(message, args));

        public static void WarnP(string message,
            long d1 = Unused, long d2 = Unused, long d3 = Unused, long d4 = Unused, long d5 = Unused,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = Unused, double f2 = Unused, double f3 = Unused, double f4 = Unused, double f5 = Unused,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
            => Tizen.Log.Warn(Tag, Slots(message, new[] { d1, d2, d3, d4, d5 }, new[] { s1, s2, s3, s4, s5 }, new[] { f1, f2, f3, f4, f5 }), sourceFilePath, memberName, sourceLineNumber);

        /// <summary>The positional form: each place holder takes the next argument in turn.</summary>
        public static void WarnP(string message = "", params object[] args) => Tizen.Log.Warn(Tag, Fill(message, args));

        public static void ErrorP(string message,
            long d1 = Unused, long d2 = Unused, long d3 = Unused, long d4 = Unused, long d5 = Unused,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = Unused, double f2 = Unused, double f3 = Unused, double f4 = Unused, double f5 = Unused,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
            => Tizen.Log.Error(Tag, Slots(message, new[] { d1, d2, d3, d4, d5 }, new[] { s1, s2, s3, s4, s5 }, new[] { f1, f2, f3, f4, f5 }), sourceFilePath, memberName, sourceLineNumber);

        /// <summary>The positional form: each place holder takes the next argument in turn.</summary>
        public static void ErrorP(string message = "", params object[] args) => Tizen.Log.Error(Tag, Fill(message, args));

        public static void FatalP(string message,
            long d1 = Unused, long d2 = Unused, long d3 = Unused, long d4 = Unused, long d5 = Unused,
            string s1 = null, string s2 = null, string s3 = null, string s4 = null, string s5 = null,
            double f1 = Unused, double f2 = Unused, double f3 = Unused, double f4 = Unused, double f5 = Unused,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
            => Tizen.Log.Fatal(Tag, Slots(message, new[] { d1, d2, d3, d4, d5 }, new[] { s1, s2, s3, s4, s5 }, new[] { f1, f2, f3, f4, f5 }), sourceFilePath, memberName, sourceLineNumber);

        /// <summary>The positional form: each place holder takes the next argument in turn.</summary>
        public static void FatalP(string message = "", params object[] args) => Tizen.Log.Fatal(Tag, Fill(message, args));

        /// <summary>The name of an enum value (for the %s slots).</summary>
        public static string EnumToString<T>(T value) where T : Enum => value.ToString();

        private static string Fill(string message, object[] args)
        {
            if (message == null || args == null || args.Length == 0)
            {
                return message ?? "";
            }
            int next = 0;
            return Holder.Replace(message, m => next < args.Length ? Convert.ToString(args[next++], CultureInfo.InvariantCulture) : m.Value);
        }

        private static string Slots(string message, long[] d, string[] s, double[] f)
        {
            if (message == null)
            {
                return "";
            }
            return Holder.Replace(message, m =>
            {
                int slot = m.Groups[2].Value.Length == 0 ? 0 : m.Groups[2].Value[0] - '1';
                switch (m.Groups[1].Value)
                {
                    case "d": return d[slot].ToString(CultureInfo.InvariantCulture);
                    case "f": return f[slot].ToString(CultureInfo.InvariantCulture);
                    default: return s[slot] ?? "(null)";
                }
            });
        }
    }
}
