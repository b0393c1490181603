/*
 * Turns loosely typed logging calls into FSLogger's typed ones. The object-valued *C forms use
 * Slots to sort up to ten values into five whole-number, five string and five fraction slots, then
 * call the typed *C overload with them; the *P forms and FSLoggerExt go through these. Forms whose
 * last parameter is params cannot take compiler-filled caller info, so they read member, file and
 * line from the calling stack frame. They build their text with Format or Printf before logging.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// The call forms FSLogger's callers use besides the declared ones: the formatted (*C) forms with their values
    /// given in order (a whole number fills the next %dN, a fraction the next %fN, anything else, by its text or
    /// enum name, the next %sN), a message with format values ({0} or, for a format without them, the values
    /// after it), and the forms without a message.
    /// </summary>
    public partial class FSLogger {
        /// <summary>An empty value slot for the formatted forms: prints nothing.</summary>
        public const long PARAM10 = NULL_VALUE;

        /// <summary>
        /// Fills each kind's slots in argument order and drops any value past the fifth of its
        /// kind. Example: (7, "a", 2.5, 9) gives d = 7, 9; s = "a"; f = 2.5. A null argument
        /// reaches the default case and still takes a string slot, so (null, "x") puts "x" in s[1].
        /// </summary>
        private static void Slots(object[] values, long[] d, string[] s, double[] f) {
            int di = 0, si = 0, fi = 0;
            foreach (object v in values) {
                switch (v) {
                    // Every built-in integer type, signed or unsigned, becomes a long through
                    // Convert.ToInt64.
                    case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _:
                        if (di < 5) d[di++] = Convert.ToInt64(v);
                        break;
                    case ulong u:
                        if (di < 5) d[di++] = (long)u;
                        break;
                    // A decimal is converted to double, like float.
                    case float _: case double _: case decimal _:
                        if (fi < 5) f[fi++] = Convert.ToDouble(v);
                        break;
                    // An enum takes a string slot with GetEnumName's text, not a whole-number
                    // slot, even though its underlying value is an integer.
                    case Enum e:
                        if (si < 5) s[si++] = GetEnumName(e);
                        break;
                    default:
                        if (si < 5) s[si++] = v?.ToString();
                        break;
                }
            }
        }

        public static void DebugC(String message, object p1, object p2 = null, object p3 = null, object p4 = null, object p5 = null,
            object p6 = null, object p7 = null, object p8 = null, object p9 = null, object p10 = null,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            // Slots that no value reaches keep NULL_VALUE, the same marker PARAM10 carries; unused
            // string slots stay null.
            long[] d = { NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE };
            double[] f = { NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE };
            string[] s = new string[5];
            // All ten parameters, nulls included, go to Slots in order.
            Slots(new object[] { p1, p2, p3, p4, p5, p6, p7, p8, p9, p10 }, d, s, f);
            // The received caller info is passed along so the log names the original caller, not
            // this method.
            DebugC(message, d[0], d[1], d[2], d[3], d[4], s[0], s[1], s[2], s[3], s[4], f[0], f[1], f[2], f[3], f[4],
                memberName, sourceFilePath, sourceLineNumber);
        }

        public static void InfoC(String message, object p1, object p2 = null, object p3 = null, object p4 = null, object p5 = null,
            object p6 = null, object p7 = null, object p8 = null, object p9 = null, object p10 = null,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            long[] d = { NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE };
            double[] f = { NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE };
            string[] s = new string[5];
            Slots(new object[] { p1, p2, p3, p4, p5, p6, p7, p8, p9, p10 }, d, s, f);
            InfoC(message, d[0], d[1], d[2], d[3], d[4], s[0], s[1], s[2], s[3], s[4], f[0], f[1], f[2], f[3], f[4],
                memberName, sourceFilePath, sourceLineNumber);
        }

        public static void ErrorC(String message, object p1, object p2 = null, object p3 = null, object p4 = null, object p5 = null,
            object p6 = null, object p7 = null, object p8 = null, object p9 = null, object p10 = null,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            long[] d = { NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE };
            double[] f = { NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE };
            string[] s = new string[5];
            Slots(new object[] { p1, p2, p3, p4, p5, p6, p7, p8, p9, p10 }, d, s, f);
            ErrorC(message, d[0], d[1], d[2], d[3], d[4], s[0], s[1], s[2], s[3], s[4], f[0], f[1], f[2], f[3], f[4],
                memberName, sourceFilePath, sourceLineNumber);
        }

        public static void WarningC(String message, object p1, object p2 = null, object p3 = null, object p4 = null, object p5 = null,
            object p6 = null, object p7 = null, object p8 = null, object p9 = null, object p10 = null,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            long[] d = { NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE };
            double[] f = { NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE };
            string[] s = new string[5];
            Slots(new object[] { p1, p2, p3, p4, p5, p6, p7, p8, p9, p10 }, d, s, f);
            WarningC(message, d[0], d[1], d[2], d[3], d[4], s[0], s[1], s[2], s[3], s[4], f[0], f[1], f[2], f[3], f[4],
                memberName, sourceFilePath, sourceLineNumber);
        }

        public static void CheckTimeC(String message, object p1, object p2 = null, object p3 = null, object p4 = null, object p5 = null,
            object p6 = null, object p7 = null, object p8 = null, object p9 = null, object p10 = null,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            long[] d = { NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE };
            double[] f = { NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE, NULL_VALUE };
            string[] s = new string[5];
            Slots(new object[] { p1, p2, p3, p4, p5, p6, p7, p8, p9, p10 }, d, s, f);
            CheckTimeC(message, d[0], d[1], d[2], d[3], d[4], s[0], s[1], s[2], s[3], s[4], f[0], f[1], f[2], f[3], f[4],
                memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>The positional (*P) forms: the *C forms with their values in order, or none.</summary>
        public static void DebugP(String message, object p1 = null, object p2 = null, object p3 = null, object p4 = null, object p5 = null,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            // p6 to p10 are passed as null to fill the ten value places of the object-valued
            // DebugC form.
            DebugC(message, p1, p2, p3, p4, p5, null, null, null, null, null, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void ErrorP(String message, object p1 = null, object p2 = null, object p3 = null, object p4 = null, object p5 = null,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0) {
            ErrorC(message, p1, p2, p3, p4, p5, null, null, null, null, null, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// A params parameter must come last, so this form cannot take optional caller info. Frame
        /// 1 is the method that called Debug; when the symbols give no name, file or line, the
        /// member and file become empty and GetFileLineNumber gives 0.
        /// </summary>
        public static void Debug(string format, params object[] args) {
            StackFrame caller = new StackFrame(1, true);
            Debug(Format(format, args), caller.GetMethod()?.Name ?? "", caller.GetFileName() ?? "", caller.GetFileLineNumber());
        }

        /// <summary>
        /// The forms without arguments log an empty message, so the entry marks only where the call
        /// was made.
        /// </summary>
        public static void DebugC() {
            StackFrame caller = new StackFrame(1, true);
            Debug("", caller.GetMethod()?.Name ?? "", caller.GetFileName() ?? "", caller.GetFileLineNumber());
        }

        public static void InfoC() {
            StackFrame caller = new StackFrame(1, true);
            Info("", caller.GetMethod()?.Name ?? "", caller.GetFileName() ?? "", caller.GetFileLineNumber());
        }

        public static void Debug() {
            StackFrame caller = new StackFrame(1, true);
            Debug("", caller.GetMethod()?.Name ?? "", caller.GetFileName() ?? "", caller.GetFileLineNumber());
        }

        public static void Info(string format, params object[] args) {
            StackFrame caller = new StackFrame(1, true);
            Info(Format(format, args), caller.GetMethod()?.Name ?? "", caller.GetFileName() ?? "", caller.GetFileLineNumber());
        }

        public static void Info() {
            StackFrame caller = new StackFrame(1, true);
            Info("", caller.GetMethod()?.Name ?? "", caller.GetFileName() ?? "", caller.GetFileLineNumber());
        }

        public static void Error(string format, params object[] args) {
            StackFrame caller = new StackFrame(1, true);
            Error(Format(format, args), caller.GetMethod()?.Name ?? "", caller.GetFileName() ?? "", caller.GetFileLineNumber());
        }

        public static void Error() {
            StackFrame caller = new StackFrame(1, true);
            Error("", caller.GetMethod()?.Name ?? "", caller.GetFileName() ?? "", caller.GetFileLineNumber());
        }

        public static void Warning(string format, params object[] args) {
            StackFrame caller = new StackFrame(1, true);
            Warning(Format(format, args), caller.GetMethod()?.Name ?? "", caller.GetFileName() ?? "", caller.GetFileLineNumber());
        }

        public static void Warning() {
            StackFrame caller = new StackFrame(1, true);
            Warning("", caller.GetMethod()?.Name ?? "", caller.GetFileName() ?? "", caller.GetFileLineNumber());
        }

        /// <summary>The printf-style debug form: each %s or %d of the format takes the next value in order.</summary>
        public static void DebugEx(string format = "", params object[] args) {
            // Example: DebugEx("id %d name %s", 4, "tv") logs "id 4 name tv".
            StackFrame caller = new StackFrame(1, true);
            Debug(Printf(format, args), caller.GetMethod()?.Name ?? "", caller.GetFileName() ?? "", caller.GetFileLineNumber());
        }

        /// <summary>The printf-style time check form: each %s or %d of the format takes the next value in order.</summary>
        public static void CheckTimeEx(string format, params object[] args) {
            StackFrame caller = new StackFrame(1, true);
            // The text produced by Printf becomes the message of a CheckTimeC call with no values,
            // logged with caller info read from the stack frame.
            CheckTimeC(Printf(format, args), memberName: caller.GetMethod()?.Name ?? "", sourceFilePath: caller.GetFileName() ?? "",
                sourceLineNumber: caller.GetFileLineNumber());
        }

        private static string Printf(string format, object[] args) {
            // With no values the format is returned unchanged, so its % signs stay as written; a
            // null format returns null.
            if (format == null || args == null || args.Length == 0) {
                return format;
            }
            var text = new global::System.Text.StringBuilder();
            int next = 0;
            for (int i = 0; i < format.Length; i++) {
                // Only %s and %d are consumed, and both print the value's text whatever its type.
                // Once the values run out, any later %s or %d stays in the text, and values left
                // over are dropped. Example: ("a %s %d", "x") gives "a x %d".
                if (format[i] == '%' && i + 1 < format.Length && (format[i + 1] == 's' || format[i + 1] == 'd') && next < args.Length) {
                    object v = args[next++];
                    // A null value prints "null"; an enum prints through GetEnumName.
                    text.Append(v is Enum e ? GetEnumName(e) : (v?.ToString() ?? "null"));
                    // Skips the letter after % so it is not copied.
                    i++;
                } else {
                    text.Append(format[i]);
                }
            }
            return text.ToString();
        }

        private static string Format(string format, object[] args) {
            if (args == null || args.Length == 0) {
                return format;
            }
            // Only a format that contains "{0" goes through String.Format. If that throws
            // FormatException, for example "{0} {1}" with one value, the code falls back to
            // appending the values.
            if (format != null && format.Contains("{0")) {
                try {
                    return String.Format(format, args);
                } catch (FormatException) {
                }
            }
            var texts = new List<string>();
            foreach (object v in args) {
                texts.Add(v is Enum e ? GetEnumName(e) : (v?.ToString() ?? "null"));
            }
            // Each value is appended after a space: Format("count", 3, null) gives "count 3 null".
            return format + " " + String.Join(" ", texts);
        }
    }
}
