namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>The list's states: normal, focused, an item selected, an item being moved.</summary>
        public enum States
        {
            Normal,
            Focused,
            Select,
            Moving,
        }
    }
}
