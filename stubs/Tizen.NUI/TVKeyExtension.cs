// Stand-in for the OS UI toolkit's TV key extension (Tizen.NUI.TVKeyExtension): a key's name as a vertical list reads it, the count of held key presses.
namespace Tizen.NUI
{
    public static class TVKeyExtension
    {
        /// <summary>How many presses of the held key came in a row; kept as set.</summary>
        public static int KeyPressedCount { get; set; }

        /// <summary>The key's name as a vertical list reads it (the key's own).</summary>
        public static string KeyPressedNameInVerticalDirection(Key key) => key?.KeyPressedNameInVerticalDirection();
    }
}
