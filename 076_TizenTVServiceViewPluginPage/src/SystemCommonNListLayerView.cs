/*
 * A list layer view that keeps its recorded last-focus position in step with the list as tiles are
 * added or removed, and reports the horizontal centre of the last-focused tile as an anchor
 * position. It also marks tiles selected or unselected through their TileView state. Its focus
 * setup makes the layer itself not movable, while its menu lets focus move between children.
 * Showing and hiding also apply to the optional horizontal flex layout.
 */
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using CobaLogger = Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class SystemCommonNListLayerView : CommonNListLayerView
    {
        public SystemCommonNListLayerView(MultiLayerViewModel vm) : base(vm, null)
        {
        }
        /// <summary>
        /// A new FocusState is built on every read.
        /// </summary>
        protected override FocusState FocusState
        {
            get => new FocusState(FocusType.NOT_MOVABLE_FOCUS);
        }
        protected override FocusState MenuFocusState
        {
            get => new FocusState(FocusType.CHILD_MOVABLE_FOCUS);
        }

        public override void CreateViews(object parent)
        {
            base.CreateViews(parent);
        }
        /// <summary>
        /// The description argument is ignored, and the instance always passes null as the base
        /// constructor's second argument.
        /// </summary>
        public static new LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            CobaLogger.DebugC("Alloc");
            return new SystemCommonNListLayerView(vm);
        }

        public static readonly new string TYPE = "systemcommonlist";

        /// <summary>
        /// Precreation is always turned off for the base insert, whatever the caller passed, and
        /// the focus index is then re-synced.
        /// </summary>
        protected override void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile, bool isPrecreation = false)
        {
            base.OnInsertTile(groupIndex, itemIndex, tile, false);
            CheckFocusedIndex();
        }
        /// <summary>
        /// A -1 in either index means the list has no focused item, so nothing changes. Otherwise a
        /// mismatch with the recorded position stores the new one, keeping the current offset, and
        /// raises ListFocusChange. Example: recorded (0,3), then removing item 1 shifts focus to
        /// (0,2), which updates the record.
        /// </summary>
        private void CheckFocusedIndex()
        {
            baseList.GetFocusedItemIndex(out int groupIndex, out int itemIndex);
            if (groupIndex != -1 && itemIndex != -1 && (groupIndex != LastFocusGroupIndex || itemIndex != LastFocusItemIndex))
            {
                SetLastFocusIndex(groupIndex, itemIndex, LastFocusOffset);
                ListFocusChange(groupIndex, itemIndex);
            }
        }
        internal override string GetLayerType()
        {
            return TYPE;
        }
        protected override void OnRemoveItem(int groupIndex, int itemIndex)
        {
            base.OnRemoveItem(groupIndex, itemIndex);
            CheckFocusedIndex();
        }
        internal override void ListFocusChange(int groupIndex, int itemIndex)
        {
            base.ListFocusChange(groupIndex, itemIndex);
        }

        protected override void ItemClick(int groupIndex, int itemIndex)
        {
            base.ItemClick(groupIndex, itemIndex);
        }

        public override UnitPosition GetSelectedItemPosition()
        {
            return CalculatePosition(LastFocusGroupIndex, LastFocusItemIndex, parentLayout);
        }
        /// <summary>
        /// Returns null if the item is not loaded, is not a TileView, or parent is null. X is the
        /// tile's left edge plus half its width: X=100 and width 300 give 250. Y is fixed at 1.
        /// </summary>
        private UnitPosition CalculatePosition(int groupIndex, int itemIndex, FluxView parent)
        {
            View itemView = baseList.GetLoadedItemView(groupIndex, itemIndex);
            if (itemView is TileView view)
            {
                if (view == null || parent == null)
                {
                    return null;
                }

                UnitPosition rect = view.GetRelativePosition(parent);
                int x = (int)(rect.X + view.UnitSizeWidth / 2f);
                rect = null;
                CobaLogger.DebugC("CalculateMenuPosition group index = %d1, item index = %d2 class = %s1 position = %d3", groupIndex, itemIndex, x, 9999999L, 9999999L, view?.GetTypeName() ?? "NULL");
                return new UnitPosition(x, 1);
            }
            return null;
        }

        public override void OnSelected()
        {
            // Only a loaded tile can be marked. OnUnfocused is passed true here and false when
            // clearing.
            if (baseList.GetLoadedItemView(LastFocusGroupIndex, LastFocusItemIndex) is TileView view)
            {
                CobaLogger.DebugC("OnSelected %d1", view.ID);
                view.Selected = true;
                view.OnUnfocused(null, true);
            }
        }
        public override void UnSelected()
        {
            // Walks every group and item count from the bridge, but only loaded tiles that are
            // currently selected are cleared.
            for (int i = 0; i < bridge.GetGroupCount(); i++)
            {
                for (int j = 0; j < bridge.GetItemCount(i); j++)
                {
                    TileView view = baseList.GetLoadedItemView(i, j) as TileView;
                    if (view != null)
                    {
                        if (view.Selected)
                        {
                            CobaLogger.DebugC("UnSelected %d1", view.ID);
                            view.Selected = false;
                            view.OnUnfocused(null, false);
                        }
                    }
                }
            }
        }

        public override void OnShow(bool withAni = false)
        {
            base.OnShow(withAni);
            // The null check skips the layout when it does not exist. The base show runs first.
            flexHLayout?.Show();
        }
        public override void OnHide()
        {
            base.OnHide();
            flexHLayout?.Hide();
        }
    }
}
