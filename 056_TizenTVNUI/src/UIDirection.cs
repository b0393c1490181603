namespace Tizen.TV.NUI
{
    /// <summary>The direction the widgets lay out in: left to right, or right to left.</summary>
    public enum UIDirection
    {
        LTR,
        RTL,
    }
}
