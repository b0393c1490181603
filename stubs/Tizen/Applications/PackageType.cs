// Stand-in for the OS package types (Tizen.Applications.PackageType).
namespace Tizen.Applications
{
    public enum PackageType
    {
        Tpk,
        Wgt,
    }
}
