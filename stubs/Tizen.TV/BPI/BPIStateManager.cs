// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): imported by a caller's `using static`; no caller uses a member.
namespace Tizen.TV.Service.CoBA.BPI
{
    public static class BPIStateManager
    {
    }
}
