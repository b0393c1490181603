// Stand-in for the TV's UI framework (FLUX): its Constant, which 052/053 import with "using static"; no caller uses a member of it.
namespace Tizen.TV.FLUX
{
    public static class Constant
    {
    }
}
