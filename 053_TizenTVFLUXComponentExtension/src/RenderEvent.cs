using System;
using System.Linq;
using Tizen.NUI;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// Event Type between main and render thread
    /// <remarks>
    /// Render thread Event
    /// - After bind request
    ///     -> COMPLETE_BIND_COMPONENT
    ///     (COMPLETE_BIND_GROUP_NAME)
    /// - Relayout after event
    ///     -> INSERT, REMOVE, UPDATE, MOVE
    ///  - Un initializing state
    ///     -> DRAG(Exclusive)
    /// </remarks>
    /// </summary>
    class RenderEvent
    {
        /// <summary>
        /// The order of the members sets their numeric values, so insert new members at the end if
        /// any value is stored or compared as a number.
        /// </summary>
        public enum EType
        {
            // Render Manager & Layout (Layout creates a itemcontainer)
            /// <summary>
            ///  Item insert/remove (from data selection manager)
            /// </summary>
            INSERT,
            REMOVE,

            /// <summary>
            /// Item size changed
            /// </summary>
            UPDATE,

            /// <summary>
            /// Item move
            /// </summary>
            MOVE,
            /// <summary>
            /// Complete to bind a component
            /// </summary>
            COMPLETE_BIND_COMPONENT,
            /// <summary>
            /// Complete to bind a group name
            /// </summary>
            COMPLETE_BIND_GROUP_NAME,
            COMPLETE_BIND_GROUPDIVIDER,
            /// <summary>
            /// Bind Bridge request (connect renderer)
            /// </summary>
            BIND_BRIDGE,
            /// <summary>
            /// Unbind Bridge request (disconnect renderer)
            /// </summary>
            UNBIND_BRIDGE,
            /// <summary>
            /// Update group name
            /// </summary>
            UPDATE_GROUPNAME,
            /// <summary>
            /// reset all items
            /// from data adapter
            /// to render thread
            /// </summary>
            RESET_ITEMS,

            EDIT_MODE_PREPARE,
            EDIT_MODE_START,
            EDIT_MODE_END,

            /// <summary>
            /// UI Direction has changed.
            /// from data adapter
            /// to render thread
            /// </summary>
            UI_DIRECTION_CHANGED,
            /// <summary>
            /// Reset focus item.
            /// from data adapter
            /// to render thread
            /// </summary>
            RESET_FOCUS,
            /// <summary>
            /// Update renderer component focus.
            /// from data adapter
            /// to render thread
            /// </summary>
            UPDATE_FOCUSPOLICY,



            DRAG_PREPARE,
            DRAG_MOVED,
            DRAG_END,
            DRAG_IDLE,

            VISIBILITY_CHANGED,
            Collapse,
            LAYOUT_CHANGED,
            REQUEST_PAGE_MOVE,

            UPDATE_VISIBILITYCHANGE_OPTION,
            REFRESH_ITEMS,
            COMPLETE_BIND_GROUPBACKGROUND,
            SPAN_COUNT_CHANGED,
            SCALE_FACTOR_CHANGED
        }

        public struct Bridge
        {
            public int renderUID;
        }

        /// <summary>
        /// width and height include the divider size.
        /// </summary>
        public struct ConnectComponent
        {
            public uint componentId;
            public uint dividerId;
            #region include divider size
            public int width;
            public int height;
            #endregion
        }

        public struct DisconnectComponent
        {
            public object item;
            public Component component;
        }

        /// <summary>
        /// The arrays are parallel: count, uid, width, height, unbindable and isCollapsed entry i
        /// all describe the same inserted item.
        /// </summary>
        public struct Insert
        {
            public int count;
            /// <summary>
            /// Array of Component UID
            /// </summary>
            public int[] uid;

            public int[] width;
            public int[] height;

            public bool[] unbindable;
            public bool[] isCollapsed;
        }

        public struct Move
        {
            public int groupIndex;
            public int from;
            public int to;
        }

        public struct Remove
        {
            public int groupIndex;
            public bool removeGroup;
            public int count;
        }

        public struct Update
        {
            public uint compId;
            public int width;
            public int height;
            public bool morphingOn;
            public FocusPolicy focusPolicy;
            public int focusOffset;
            public string morphType;
        }

        public EType requestType;

        /// <summary>
        /// To DataSelectionManager: Insert/Remove, To ItemContainerList: Remove
        /// </summary>
        public int indexGroup;
        /// <summary>
        /// To DataSelectionManager: Insert/Remove, To ItemContainerList: Remove
        /// </summary>
        public int indexItem;
        /// <summary>
        /// To DataSelectionManager: Insert/Remove
        /// </summary>
        public int linearIndex;
        /// <summary>
        /// To Component: Update, component->SetDimension
        /// </summary>
        public int uid;

        public UIDirection uiDirection;
        public Drag drag;
        public Bridge bridge;
        public Insert insert;
        public Remove remove;
        public Move move;
        public Update update;
        /// <summary>
        /// These flags default to false and the edit-mode indices to -1, so a freshly built event
        /// requests no motion, focus move or edit range.
        /// </summary>
        public bool moveFocus = false;
        public bool visiblity = false;
        public bool needCheckLastVisibleItemBindRequest = false;

        public bool enableMotion = false;

        public int editModeGap = 0;
        public int spanCount = 0;
        public int editModeStartIndex = -1;
        public int editModeEndIndex = -1;
        /// <summary>
        /// 1.0f is full opacity, so edit mode does not fade items unless this is set.
        /// </summary>
        public float editModeOpacity = 1.0f;

        public bool flagBool;
        public ConnectComponent connectComponent;
        public ConnectComponent groupDivider;
        public DisconnectComponent disconnectComponent;
        public Collapse collapse;

        public VisibilityChangeOption[] visibilityChangeOptions;

        #region Drag
        public struct Drag
        {
            public uint componentID;
            public float x, y;
            public float startItemPos;
            public float offset;
        }
        #endregion

        public RenderEvent()
        {

        }

        /// <summary>
        /// itemIndex and isCollapsed are parallel arrays, one entry per item of groupIndex.
        /// </summary>
        public struct Collapse
        {
            public int groupIndex;
            public int[] itemIndex;
            public bool[] isCollapsed;
        }

        #region VisibilityChangeRqDefitition
        public struct VisibilityChangeOption
        {
            public bool ConsiderVisibilityBasedOnAnimationCompletion;
            public bool ConsiderVisibleWhenFullyVisible;
            public int offsetStart;
            public int offsetEnd;
            public int itemIndex;
        }
        #endregion
    }
}
