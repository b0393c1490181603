// Stand-in for the OS launch failure PermissionDeniedException (Tizen.Applications.Exceptions).
using System;

namespace Tizen.Applications.Exceptions
{
    public class PermissionDeniedException : InvalidOperationException
    {
        public PermissionDeniedException(string message) : base(message)
        {
        }
    }
}
