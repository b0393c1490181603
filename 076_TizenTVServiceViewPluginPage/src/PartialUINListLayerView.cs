/*
 * Shows a settings list on a partial page by reusing the settings list view, while reporting the
 * partial page and partial menu focus types and its own layer type string. After every step that
 * can change the list's content, it calls the base version first and then recomputes the
 * focused-item scale, so the scale follows the current data. Those steps are view creation, layer
 * property setup, item or group insertion, update and removal, and reset. A list holding exactly
 * one setup-preview tile gets no focus enlargement, and any other content gets the style's focused
 * scale.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class PartialUINListLayerView : SettingNListLayerView
    {
        public new static readonly string TYPE = "partialuilist";
        protected override FocusState FocusState => new FocusState(FocusType.PartialPage);
        protected override FocusState MenuFocusState => new FocusState(FocusType.PartialMenu);

        public PartialUINListLayerView(MultiLayerViewModel vm) : base(vm)
        {
            tag = "PartialUINListLayerView_" + Serial;
        }

        /// <summary>
        /// Factory matching the base class signature; the description argument is not used.
        /// </summary>
        new public static LayerView Alloc(MultiLayerViewModel vm, Description description)
        {
            FSLogger.DebugC();
            return new PartialUINListLayerView(vm);
        }

        public override void CreateViews(object parent)
        {
            base.CreateViews(parent);
            SetListScale();
        }

        internal override string GetLayerType()
        {
            return TYPE;
        }

        public override void SetLayerProperty(Tile parentTile)
        {
            FSLogger.DebugC("%s1.SetBackground data=%s2", tag, TileUtils.Describe(vm.GetDataList()));
            // A null parent tile returns before the base call, so neither the base layer
            // properties nor the list scale are touched.
            if (parentTile == null)
            {
                return;
            }

            base.SetLayerProperty(parentTile);
            SetListScale();

            FSLogger.DebugC("%s1.SetBackground done", tag);
        }

        protected override void OnInsertTile(int groupIndex, int itemIndex, TileViewModel tile, bool isPrecreation = false)
        {
            // isPrecreation is not passed on; the base always receives false here.
            base.OnInsertTile(groupIndex, itemIndex, tile, false);
            SetListScale();
        }

        protected override void OnUpdateItem(int groupIndex, int itemIndex, TileViewModel tile)
        {
            base.OnUpdateItem(groupIndex, itemIndex, tile);
            SetListScale();
        }

        protected override void OnInsertGroup(int groupIndex, TileViewModel tile)
        {
            base.OnInsertGroup(groupIndex, tile);
            SetListScale();
        }

        protected override void OnRemoveGroup(int groupIndex)
        {
            base.OnRemoveGroup(groupIndex);
            SetListScale();
        }

        protected override void OnUpdateGroup(int groupIndex, TileViewModel tile)
        {
            base.OnUpdateGroup(groupIndex, tile);
            SetListScale();
        }

        protected override void OnRemoveItem(int groupIndex, int itemIndex)
        {
            base.OnRemoveItem(groupIndex, itemIndex);
            SetListScale();
        }

        // model properties are all cleared and re-designed.
        public override void ResetViews(bool needDefaultFocus = true, TileViewModel defaultFocus = null, bool withControlBridge = false)
        {
            base.ResetViews(needDefaultFocus, defaultFocus, withControlBridge);
            SetListScale();
        }

        /// <summary>
        /// Does nothing until the base list view exists, so a call made before the list is created
        /// has no effect.
        /// </summary>
        private void SetListScale()
        {
            if (baseList == null)
            {
                return;
            }

            var groupListItems = vm.GetDataList();
            var groupList = vm.GetGroupList();

            // Example: one group whose data list holds a single tile with a type containing
            // SetupPreview sets the scale to 1.0. Two groups, or one group with two tiles, fall
            // through to the style's focused scale.
            if (groupList != null && groupList.Count == 1 && groupListItems[0] != null && groupListItems[0].Count == 1)
            {
                // A single setup preview item is shown without focus scaling
                TileViewModel model = groupListItems[0][0];
                if (model != null && model.Type?.Contains("SetupPreview") == true)
                {
                    // Comparing before assigning avoids writing the property when the value is
                    // already in place.
                    if(baseList.ItemFocusScaleValue != 1.0f)
                    {
                        FSLogger.InfoC("ItemFocusScaleValue = 1.0f");
                        baseList.ItemFocusScaleValue = 1.0f;
                    }
                    return;
                }
            }

            if (baseList.ItemFocusScaleValue != StyleData.FocusedScale)
            {
                // other Partial UI view
                baseList.ItemFocusScaleValue = StyleData.FocusedScale;
            }
        }
    }
}
