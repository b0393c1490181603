// Stand-in for the OS tracer (Tizen.Tracer): a traced value is written as a TRACE line to standard error.
using System;

namespace Tizen
{
    public static class Tracer
    {
        public static void TraceValue(int value, string message)
        {
            Console.Error.WriteLine("TRACE/" + value + ": " + message);
        }
    }
}
