// Stand-in for the TV's conditional-access library (Tizen.TV.Security.CA.OperatorApplications.OperatorAppType): the
// operator's app kinds; no file gives their numbers: declared order.
namespace Tizen.TV.Security.CA.OperatorApplications
{
    public enum OperatorAppType
    {
        TVKeyHome,
    }
}
