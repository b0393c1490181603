/*
 * Helpers meant to be imported with using static. The logging forms pass the caller's member, file
 * and line, which the compiler fills in, on to FSLogger; the other helpers format a value or check
 * an argument.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Short logging and argument checks for `using static`: _D/_I/_E log a line, _paramC shows a value with
    /// the expression it came from, _strFile is the calling source file, AssertNotNull refuses a null argument.
    /// </summary>
    public static class FSAssertion
    {
        public static void _D(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            FSLogger.Debug(message, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void _I(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            FSLogger.Info(message, memberName, sourceFilePath, sourceLineNumber);
        }

        public static void _E(string message, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            FSLogger.Error(message, memberName, sourceFilePath, sourceLineNumber);
        }

        /// <summary>
        /// CallerArgumentExpression supplies the argument's source text, so _paramC(count) with
        /// count equal to 3 returns "count:3", and a null value gives "count:null".
        /// </summary>
        public static string _paramC<T>(T value, [CallerArgumentExpression("value")] string expression = "")
        {
            return expression + ":" + (value == null ? "null" : value.ToString());
        }

        public static void _Exception(Exception e, [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            FSLogger.Exception(e, memberName, sourceFilePath, sourceLineNumber);
        }

        public static string _strFile
        {
            get
            {
                // Frame 1 is the code that reads this property; when the debug symbols carry no
                // file information the name is null and "" is returned.
                return new StackFrame(1, true).GetFileName() ?? "";
            }
        }

        public static void AssertNotNull(string name, object value)
        {
            // Throws ArgumentNullException with name as the parameter name.
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }
}
