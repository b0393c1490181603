using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Runs a call on a worker and waits for it at most timeoutMs: true when it finished in time. A call past the
    /// limit is logged and left running; with throwException it throws TaskCanceledException instead.
    /// </summary>
    public static class FSTimeoutCall
    {
        public delegate void FunctionCall<T>(T obj);

        public static bool Run<T>(FunctionCall<T> function, T obj, int timeoutMs, bool throwException = false,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            Task task = Task.Run(() => function(obj));
            bool done;
            try
            {
                done = task.Wait(timeoutMs);
            }
            catch (AggregateException e)
            {
                throw e.InnerException ?? e;
            }
            if (!done)
            {
                FSLogger.Error("Timeout " + timeoutMs + "ms", memberName, sourceFilePath, sourceLineNumber);
                if (throwException)
                {
                    throw new TaskCanceledException("Timeout " + timeoutMs + "ms in " + memberName);
                }
            }
            return done;
        }

        /// <summary>The form without a type: the call gets obj (null when none is given); no file gives the default
        /// limit, which is FSParallelThread's default wait.</summary>
        public static bool Run(FunctionCall<object> function, object obj = null, int timeoutMs = 5000, bool throwException = false,
            [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
        {
            return Run<object>(function, obj, timeoutMs, throwException, memberName, sourceFilePath, sourceLineNumber);
        }

        public static bool Run<T>(FunctionCall<T> function, T obj, int timeoutMs, string memberName, string sourceFilePath = "", int sourceLineNumber = 0)
        {
            return Run(function, obj, timeoutMs, false, memberName, sourceFilePath, sourceLineNumber);
        }
    }
}
