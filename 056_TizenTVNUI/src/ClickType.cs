/*
 * Tells apart clicks coming from touch input and from key presses.
 */
namespace Tizen.TV.NUI
{
    internal enum ClickType
    {
        Touch,

        Key
    }
}
