// Stand-in for the OS CPU boosting levels (Tizen.System.CpuBoostingLevel).
namespace Tizen.System
{
    public enum CpuBoostingLevel
    {
        None,
        High,
    }
}
