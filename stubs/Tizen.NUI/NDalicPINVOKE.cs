// Stand-in for the OS UI toolkit (Tizen.NUI): the native layer's pending exception (never one here: no native call throws).
using System;

namespace Tizen.NUI
{
    internal static class NDalicPINVOKE
    {
        internal static class SWIGPendingException
        {
            public static bool Pending => false;

            public static Exception Retrieve() => null;
        }
    }
}
