namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The value of color theme.
    /// </summary>
    public class KeyValueOfThemeColor
    {
        /// <summary>
        /// Gets or sets the name of the theme color property.
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// Gets or sets the color value of the theme color property.
        /// </summary>
        public string ColorValue { get; set; }

        /// <summary>
        /// Gets or sets the color type of the theme color property.
        /// </summary>
        public ThemeColorType ColorType { get; set; }
    }
}
