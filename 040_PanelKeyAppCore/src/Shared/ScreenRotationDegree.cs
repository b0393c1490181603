namespace PanelKeyApp.Core.Shared
{
    /// <summary>
    /// Defines the <see cref="ScreenRotationDegree" />.
    /// </summary>
    public enum ScreenRotationDegree
    {
        /// <summary>
        /// Values 0 to 3 count quarter turns clockwise, so degrees = value × 90, e.g. CW270 = 3
        /// gives 270.
        /// </summary>
        CW0 = 0,  // Normal
        CW90 = 1,  // The display is rotated 90 degrees clockwise
                         // / the display is rotated 270 degrees counter clockwise
        CW180 = 2,  // The display is rotated 180 degrees clockwise / the display is rotated 180 degrees counter clockwise
        CW270 = 3  // The display is rotated 270 degrees clockwise / the display is rotated 90 degrees counter clockwise
    }
}
