// Stand-in for the TV's UI framework (FLUX): its StateUtility, which 052/053 import with "using static"; no caller uses a member of it.
namespace Tizen.TV.FLUX
{
    public static class StateUtility
    {
    }
}
