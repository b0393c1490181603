using System.Runtime.CompilerServices;

namespace Tizen.TV.Service.CoBA.Core
{
	/// <summary>The caller's source file and line, for CheckTime.</summary>
	internal static class CodeLine
	{
		public static string Path([CallerFilePath] string path = "") => path;

		public static int Line([CallerLineNumber] int line = 0) => line;
	}
}
