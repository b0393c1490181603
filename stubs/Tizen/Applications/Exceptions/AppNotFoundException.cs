// Stand-in for the OS launch failure AppNotFoundException (Tizen.Applications.Exceptions).
using System;

namespace Tizen.Applications.Exceptions
{
    public class AppNotFoundException : InvalidOperationException
    {
        public AppNotFoundException(string message) : base(message)
        {
        }
    }
}
