// Stand-in for the OS CPU inheritance policies (Tizen.System.HighPerfomanceType).
namespace Tizen.System
{
    public enum HighPerfomanceType
    {
        BOOST_POLICY_DYNAMIC_FREQ_SCALING,
    }
}
