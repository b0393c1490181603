using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using Tizen.NUI;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component.Extension
{
    #region MainEvent & RenderEvent
    /// <summary>
    /// Event Type between main and render thread
    /// <remarks>
    /// Main thread Event
    /// - Initial state, bind request
    ///     -> BIND_COMPONENT, UNBIND_COMPONENT
    ///     (BIND_GROUPNAME, UNBIND_GROUPNAME)
    /// - Landing state
    ///     -> LANDING_FINISH
    /// - Rendering state(before update cycle with render thread)
    ///     -> PAGE_SIZE_CHANGED
    /// </remarks>
    /// </summary>
    class MainEvent
    {
        /// <summary>
        /// Event data type
        /// </summary>
        public enum EType
        {
            /// <summary>
            /// bind request
            /// from data adapter
            /// to render thread
            /// </summary>
            BIND_COMPONENT,
            /// <summary>
            /// bind complete
            /// from component main
            /// to parent owner(list)
            /// </summary>
            UNBIND_COMPONENT,
            /// <summary>
            /// bind group header
            /// from data adapter
            /// to render thread
            /// </summary>
            BIND_GROUPNAME,
            /// <summary>
            /// component bind complete event
            /// </summary>
            UNBIND_GROUPNAME,
            
            BIND_GROUPDIVIDER,
            UNBIND_GROUPDIVIDER,
            /// <summary>
            /// Landing animation finished
            /// </summary>
            LANDING_FINISH,
            /// <summary>
            /// Page size changed event from layout manager.
            /// Layout manager can set the page size.
            /// </summary>
            PAGE_SIZE_CHANGED,
            /// <summary>
            /// Request to bridge to move page from layout to headerlayout
            /// </summary>
            RQ_MOVE,

            UNDEFINED,

            VISIBILITY_CHANGED,

            /// <summary>
            /// List event to render thread. (from => to)
            /// </summary>
            EDIT_MODE_ITEM_MOVED,

            FOCUSED_COLUMN_CHANGED,
            SCROLL,
            BIND_GROUPBACKGROUND,
            UNBIND_GROUPBACKGROUND,

            LOAD_ITEMS_FINISHED,
            UPDATE_ITEM_SIZE,
            UPDATE_GROUPNAME_SIZE

        }
        /// <summary>
        /// For the page move event from Layout to LayoutHeader
        /// </summary>
        public struct Move
        {
            public int from;
            public int to;
        }
        /// <summary>
        /// Increased number for checking thread sync.
        /// </summary>
        public ulong inc;
        public EType type;
        /// <summary>
        /// Renderer UID (ListLayout uid or List uid)
        /// </summary>
        public int renderUID;
        /// <summary>
        /// Component uid
        /// </summary>
        public int uid;
        /// <summary>
        /// Preferred initial cache index
        /// </summary>
        public int x;
        public int y;
        public int width;
        public int height;
        /// <summary>
        /// Scale factor for component size
        /// </summary>
        public float scale;
        /// <summary>
        /// whether divider or not
        /// true: divider component
        /// false: other component
        /// </summary>
        public bool divider;
        /// <summary>
        /// -1 marks an index that was not set; only the index constructors overwrite these, so a
        /// consumer can tell a UID-based event from an index-based one.
        /// </summary>
        public int groupIndex = -1;
        public int itemIndex = -1;
        /// <summary>
        /// Width of divider
        /// </summary>
        public int dividerWidth;
        /// <summary>
        /// Height of divider
        /// </summary>
        public int dividerHeight;
        public bool asyncBind;
        public bool isRemove;
        /// <summary>
        /// Edit-mode indices also default to -1 and are set only by the five-argument swapping
        /// constructor.
        /// </summary>
        public int editModeGroupIndex = -1;
        public int editModeFromItemIndex = -1;
        public int editModeToItemIndex = -1;

        public Move move;
        #region VisibilityChangeRqDefitition
        /// <summary>
        /// Together with visibilityChangeItems this carries one visibility update: UIDs that became
        /// visible and UIDs that left the view.
        /// </summary>
        public int totalColumnCount = 0;
        public struct VisibilityChangeItems
        {
            public IList<int> incomingUID;
            public IList<int> outgoingUID;
        }
        public VisibilityChangeItems visibilityChangeItems;
        #endregion
        /// <summary>
        /// -1 means no focused column was sent with the event.
        /// </summary>
        public int focusedColumnIndex = -1;

        public struct Scroll
        {
            public int scrollAmountX;
            public bool motionEnabled;
            public int requestedFocusIndex;
            public bool setFocusFirst;
            public int currentItemCount;
            internal bool isDraggingMode;
        }
        public Scroll scroll;
        public bool isLastBindRequest = false;

        #region Constructor
        /// <summary>
        /// Only this constructor sets type to UNDEFINED and scale to 1.0f; the others leave scale
        /// at 0 unless they are given it, so a receiver must not divide by scale without checking.
        /// </summary>
        public MainEvent()
        {
            type = EType.UNDEFINED;
            uid = 0;
            x = 0;
            y = 0;
            scale = 1.0f;
            divider = false;
            asyncBind = false;
        }

        /// <summary>
        /// Every constructor except the default one sets renderUID and type; the remaining fields
        /// keep their initializer or default values.
        /// </summary>
        public MainEvent(int _renderUID, EType _type)
        {
            renderUID = _renderUID;
            type = _type;
        }

        public MainEvent(int _renderUID, EType _type, int _uid, bool _isRemove)
        {
            renderUID = _renderUID;
            type = _type;
            uid = _uid;
            isRemove = _isRemove;
        }

        public MainEvent(int _renderUID, EType _type, int _uid, float _scale, bool _divider, bool _asyncBind = false)
        {
            renderUID = _renderUID;
            type = _type;
            uid = _uid;
            scale = _scale;
            divider = _divider;
            asyncBind = _asyncBind;
        }

        public MainEvent(int _renderUID, EType _type, int _uid)
        {
            renderUID = _renderUID;
            type = _type;
            uid = _uid;
        }

        public MainEvent(int _renderUID, EType _type, int _uid, int _groupIndex, int _itemIndex, bool _asyncBind)
        {
            renderUID = _renderUID;
            type = _type;
            uid = _uid;
            groupIndex = _groupIndex;
            itemIndex = _itemIndex;
            asyncBind = _asyncBind;
        }

        /// <summary>
        /// Carries a size for an item given by group and item index, with no component UID; uid
        /// stays 0.
        /// </summary>
        public MainEvent(int _renderUID, EType _type, int _groupIndex, int _itemIndex, int _width, int _height)
        {
            renderUID = _renderUID;
            type = _type;
            groupIndex = _groupIndex;
            itemIndex = _itemIndex;
            width = _width;
            height = _height;
        }
        #endregion
        #region Constructor without Component UID(groupIndex, itemIndex case)
        /// <summary>
        /// This signature differs from the UID constructor at 214 only in argument count, so
        /// passing the wrong number of ints silently fills different fields.
        /// </summary>
        public MainEvent(int _renderUID, EType _type, int _groupIndex, int _itemIndex)
        {
            renderUID = _renderUID;
            type = _type;
            groupIndex = _groupIndex;
            itemIndex = _itemIndex;
        }
        #endregion
        #region Constructor without Component UID(items swapping case)
        /// <summary>
        /// Used for an item swap in edit mode; groupIndex and itemIndex stay -1, only the editMode
        /// fields are filled.
        /// </summary>
        public MainEvent(int _renderUID, EType _type, int _editModeGroupIndex, int _editModeFromItemIndex, int _editModeToItemIndex)
        {
            renderUID = _renderUID;
            type = _type;
            editModeGroupIndex = _editModeGroupIndex;
            editModeFromItemIndex = _editModeFromItemIndex;
            editModeToItemIndex = _editModeToItemIndex;
        }
        #endregion
    }
    #endregion
}
