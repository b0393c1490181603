using System.Runtime.InteropServices;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// The value a signal carries: one 64-bit value (a service id) or, over the same bytes, 32-bit values (a source).
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public unsafe struct SignalData
    {
        [FieldOffset(0)]
        public long ll;

        [FieldOffset(0)]
        public fixed int l[2];
    }
}
