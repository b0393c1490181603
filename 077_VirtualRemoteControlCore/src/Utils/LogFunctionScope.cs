using System;
using System.Runtime.CompilerServices;
using VirtualRemoteControl.Core.Infrastructures;

namespace VirtualRemoteControl.Core.Utils
{
    /// <summary>
    /// Traces a function: TraceBegin when made, TraceEnd when disposed at the end of the caller's scope
    /// (`using var _ = new LogFunctionScope(_logger);`), both under the caller's file, name and line.
    /// </summary>
    public sealed class LogFunctionScope : IDisposable
    {
        private readonly ILogger _logger;
        private readonly string _file;
        private readonly string _func;
        private readonly int _line;

        public LogFunctionScope(ILogger logger, [CallerFilePath] string file = "",
            [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
        {
            _logger = logger;
            _file = file;
            _func = func;
            _line = line;
            _logger?.TraceBegin(file, func, line);
        }

        public void Dispose()
        {
            _logger?.TraceEnd(_file, _func, _line);
        }
    }
}
