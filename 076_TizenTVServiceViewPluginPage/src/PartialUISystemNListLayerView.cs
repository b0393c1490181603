/*
 * Adapts the system edit list to a partial page, reporting the partial page and menu focus types
 * and its own layer type. A clicked item puts the shared state into quick-launcher mode after the
 * base click handling. Focusing a given tile goes through the stored last-focus index and an
 * automatic focus attempt.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class PartialUISystemNListLayerView : SystemEditNListLayerView
    {
        public new static readonly string TYPE = "partialsystemuilist";
        protected override FocusState FocusState => new FocusState(FocusType.PartialPage);
        protected override FocusState MenuFocusState => new FocusState(FocusType.PartialMenu);

        public PartialUISystemNListLayerView(MultiLayerViewModel vm) : base(vm)
        {
            tag = "PartialUISystemNListLayerView_" + Serial;
        }

        new public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC();
            return new PartialUISystemNListLayerView(vm);
        }

        public override void CreateViews(object parent)
        {
            base.CreateViews(parent);
        }

        internal override string GetLayerType()
        {
            return TYPE;
        }

        protected override void ItemClick(int groupIndex, int itemIndex)
        {
            base.ItemClick(groupIndex, itemIndex);
            CurrentState.IsQuickLauncherMode = true;
        }

        /// <summary>
        /// defaultFocus and withAni are not used. When the tile has no position in the view model,
        /// this returns false without touching focus; otherwise it returns the result of the
        /// automatic focus attempt.
        /// </summary>
        public override bool SetFocus(bool defaultFocus, Tile curr, bool withAni)
        {
            var pos = vm.GetPosition(curr);
            if (pos != null)
            {
                FSLogger.InfoC("TrySetFocus Group(Tile focusTile, bool withAnimation) %d1, Item %d2", pos.Group, pos.Item);
                SetLastFocusIndex(pos.Group, pos.Item, LastFocusOffset);
                return TrySetFocus(SetFocusType.AutoFocus);
            }
            return false;
        }


    }
}
