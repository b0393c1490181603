/*
 * Identifies entries a menu page can show; the one-way menu's lookups handle only PowerOff through
 * Rotation and throw on the rest.
 */
namespace PanelKeyApp.Core.Shared
{
    /// <summary>
    /// Defines the <see cref="MenuItemId" />.
    /// </summary>
    public enum MenuItemId
    {
        PowerOff,
        ChannelUp,
        ChannelDown,
        VolumeUp,
        VolumeDown,
        Source,
        Rotation,
        Home,
        Settings,
        Back,
        EyeSaverMode,
        FocusSelect,
        FocusUp,
        FocusDown,
        FocusLeft,
        FocusRight,
        Menu
    }
}
