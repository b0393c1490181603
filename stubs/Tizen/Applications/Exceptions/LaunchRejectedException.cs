// Stand-in for the OS launch failure LaunchRejectedException (Tizen.Applications.Exceptions).
using System;

namespace Tizen.Applications.Exceptions
{
    public class LaunchRejectedException : InvalidOperationException
    {
        public LaunchRejectedException(string message) : base(message)
        {
        }
    }
}
