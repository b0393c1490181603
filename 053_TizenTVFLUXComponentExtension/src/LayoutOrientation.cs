namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// The axis a scrollable layout places its items along.
    /// </summary>
    internal enum LayoutOrientation
    {
        Horizontal,
        Vertical,
    }
}
