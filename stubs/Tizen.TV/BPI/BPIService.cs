// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): named by callers' using aliases; no caller uses a member.
namespace Tizen.TV.Service.CoBA.BPI
{
    public static class BPIService
    {
    }
}
