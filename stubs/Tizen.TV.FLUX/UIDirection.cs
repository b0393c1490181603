// Stand-in for the TV's UI framework (FLUX): the UI's writing direction.
namespace Tizen.TV.FLUX
{
    /// <summary>The direction the UI is laid out in: left to right, or right to left.</summary>
    public enum UIDirection
    {
        LTR,
        RTL,
    }
}
