/*
 * Implements the shared ILogger on Tizen's Log API under one tag fixed at construction. The
 * compiler fills in the caller's file, member and line through the attributed defaults, and these
 * are forwarded to each log call. Debug, Error, Fatal and Info all write at error level. Verbose
 * and Warn keep their own levels. TraceBegin and TraceEnd write "BEGIN" and "END" through Error.
 */
using System.Runtime.CompilerServices;
using Tizen;
using VirtualRemoteControl.Core.Infrastructures;

namespace VirtualRemoteControl.TizenTV.Infrastructures
{
	public class TizenTVLogger: ILogger
	{
		private string _tag;
		public TizenTVLogger(string tag)
		{
			_tag = tag;
		}

		public void Debug(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
		{
			Log.Error(_tag, message, file, func, line);
		}

		public void Error(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
		{
			Log.Error(_tag, message, file, func, line);
		}

		public void Fatal(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
		{
			Log.Error(_tag, message, file, func, line);
		}

		public void Info(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
		{
			Log.Error(_tag, message, file, func, line);
		}

		public void TraceBegin([CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
		{
			// Passing file, func and line on explicitly keeps the original caller's location in
			// the record, instead of this method's own location.
			Error("BEGIN", file, func, line);
		}

		public void TraceEnd([CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
		{
			Error("END", file, func, line);
		}

		public void Verbose(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
		{
			Log.Verbose(_tag, message, file, func, line);
		}

		public void Warn(string message, [CallerFilePath] string file = "", [CallerMemberName] string func = "", [CallerLineNumber] int line = 0)
		{
			Log.Warn(_tag, message, file, func, line);
		}
	}
}
