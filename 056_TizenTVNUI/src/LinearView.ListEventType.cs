/*
 * Nested in the partial LinearView control, lists the kinds of list event it reports: focus and
 * item changes, moves, scrolling, state, appearing, move mode and paging.
 */
namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>What a list event tells.</summary>
        public enum ListEventType
        {
            FocusChange,
            FocusMoveOut,
            ItemClicked,
            ItemSelected,
            ItemFocusInEnd,
            ItemFocusOutEnd,
            ItemMoved,
            ListScrolled,
            ListStateChanged,
            AppearFinished,
            MoveModeCanceled,
            MoveModeFinished,
            PageMoveSuccess,
            PageToEnd,
        }
    }
}
