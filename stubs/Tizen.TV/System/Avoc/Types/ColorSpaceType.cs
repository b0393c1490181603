// Stand-in for the TV picture library's colour spaces (Tizen.TV.System.Avoc.Types.ColorSpaceType); its callers only cast to it: no member is named.
namespace Tizen.TV.System.Avoc.Types
{
    public enum ColorSpaceType
    {
    }
}
