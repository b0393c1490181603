/*
 * Carries one page event: a PageEventType naming what happened and up to three untyped parameters,
 * all set once in the constructor and read-only afterwards. The parameters are object, so the code
 * that raises and handles each event type must agree on what they hold and in which order; unused
 * ones stay null.
 */
using System;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// An event of the page model (<see cref="PageModelEventArgs"/>) or of a page view model
    /// (<see cref="PageViewModelEventArgs"/>): its type and up to three plain parameters.
    /// </summary>
    public class PageEventArgs : EventArgs
    {
        public enum PageEventType
        {
            ModelDataChanged,
            ViewModelReset,
            ViewModelDiffFinished,
            ViewModelInsertItem,
            ViewModelInsertGroup,
            ViewModelRemoveItem,
            ViewModelRemoveGroup,
            ViewModelUpdateItem,
            ViewModelUpdateGroup,
            CancelRequestMove,
            EnteredContent,
            SetReturnFocusToRemovedItem,
            DataInitialized,
            CtxEvent_UpdateList,
            ViewEvent_ListClosed,
            ViewEvent_PageReady,
            MoveCancel,
            ClearSystemMenu,
            Update,
            Refresh,
            NotifyChanged,
            OnScrollStack,
            VisibleTimerChanged,
        }

        public PageEventType Type { get; }

        public object Param1 { get; }

        public object Param2 { get; }

        public object Param3 { get; }

        public PageEventArgs(PageEventType type, object param1 = null, object param2 = null, object param3 = null)
        {
            Type = type;
            Param1 = param1;
            Param2 = param2;
            Param3 = param3;
        }

        public override string ToString()
        {
            // Only the event type is printed, so a logged ViewModelInsertItem shows none of its
            // parameters.
            return Type.ToString();
        }
    }
}
