/*
 * Supplies an NList with a grouped row of numeric-pad buttons built from lists of MenuItemId
 * groups, and computes the list's total size in layout units. The owning NumericNListView passes
 * groups in through UpdateItems, then calls SetOrientation and CalculateNListSize. It reads the
 * resulting width, height, padding and gaps back into its own layout properties before resetting
 * the bridge data. The list control then drives the overridden callbacks for counts, per-item view
 * type, view creation, icon and tooltip binding, and disposal, with out-of-range indices mapped to
 * MenuItemId.None.
 */
using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Component.Extension;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TextResources;
using VirtualRemoteControl.TizenTV.Utils;

namespace VirtualRemoteControl.TizenTV.Views
{
    internal class NumericNListBridge : NListBridge
    {
        /// <summary>
        /// Both strings are view-type keys: GetItemViewType returns one of them per item, and
        /// OnCreateItemView and OnBindItemView compare against them by equality, so the two values
        /// must stay distinct.
        /// </summary>
        const string TileStyleButtonBasicIcon01 = "C_ButtonBasicIcon_01";
        const string TileStyleRoundedCard = "ReoundedCard";
        /// <summary>
        /// Dividers are one unit wide; SetOrientation keeps their height equal to the item height.
        /// </summary>
        private UnitSize _dividerSize = new UnitSize(1, 7);
        private UnitSize _itemSize = new UnitSize(7, 7);
        /// <summary>
        /// Cached total width in units; it stays 0 until CalculateNListSize runs and is not
        /// refreshed by UpdateItems or SetOrientation on their own.
        /// </summary>
        private int _nlistWidth;
        private List<List<MenuItemId>> _groups;
        /// <summary>
        /// Both gaps are reset by SetOrientation and feed the width formula as well as the view's
        /// GroupUnitGap and ColumnUnitGap.
        /// </summary>
        private int _groupGap = 2;
        private int _itemGap = 1;

        /// <summary>
        /// Forces square 7x7 items with a matching divider height, and drops the item gap to 0 in
        /// landscape (1 otherwise). It only changes fields, so CalculateNListSize must run
        /// afterwards for NListWidth to reflect the new gap.
        /// </summary>
        public void SetOrientation(ContentPageOrientation orientation)
        {
            _itemSize.Height = 7;
            _itemSize.Width = _itemSize.Height;
            _dividerSize.Height = _itemSize.Height;
            
            if (orientation == ContentPageOrientation.Landscape)
            {
                _itemGap = 0;
            }
            else
            {
                _itemGap = 1;
            }

            _groupGap = 2;
        }

        public int NListWidth => _nlistWidth;
        public int NListHeight => _itemSize.Height;
        public int NListPadding => 2;
        public int NListGroupGap => _groupGap;
        public int NListItemGap => _itemGap;

        public void UpdateItems(List<List<MenuItemId>> groups)
        {
            _groups = groups;
        }

        /// <summary>
        /// Width = dividers x (divider width + item gap) + items x (item width + item gap) +
        /// padding on both sides. Example, portrait with groups of 3 and 2 items: 1 divider x (1+1)
        /// = 2, 5 items x (7+1) = 40, padding 2x2 = 4, total 46; in landscape the gap is 0, giving
        /// 1 + 35 + 4 = 40. With no groups set the width stays 0.
        /// </summary>
        public void CalculateNListSize()
        {
            _nlistWidth = 0;
            if (_groups != null)
            {
                // One divider sits between each pair of adjacent groups, hence Count - 1.
                var dividerCount = _groups.Count - 1;
                var sumOfDividerWidth = (_dividerSize.Width + _itemGap) * dividerCount;
                _nlistWidth += sumOfDividerWidth;

                var itemCount = 0;
                foreach (var group in _groups)
                {
                    itemCount += group.Count;
                }
                _nlistWidth += (_itemGap + _itemSize.Width) * itemCount;

                // Padding counts twice because NumericNListView applies NListPadding as both start
                // and end padding.
                _nlistWidth += (NListPadding * 2);
            }
        }

        public override int GetExpectedWidth(int groupIndex, int itemIndex)
        {
            return _itemSize.Width;
        }

        public override UnitSize ExpectedItemUnitSize(int groupIndex, int itemIndex)
        {
            return _itemSize;
        }

        /// <summary>
        /// Dictionary.Add throws if the map already holds this key, so the map passed in must not
        /// contain UnitSizeHeight yet.
        /// </summary>
        public override void GetGroupDividerProperty(int groupIndex, Dictionary<string, object> propertyMap)
        {
            propertyMap.Add("UnitSizeHeight", _dividerSize.Height);
        }

        /// <summary>
        /// Returns 0 while no groups are set; the index checks below rely on this, so lookups fail
        /// softly instead of throwing.
        /// </summary>
        public override int GetGroupCount()
        {
            if (_groups != null)
            {
                return _groups.Count;
            }
            return 0;
        }

        public override int GetItemCount(int groupIndex)
        {
            if (IsValidGroupIndex(groupIndex) == false)
            {
                return 0;
            }

            return _groups[groupIndex].Count;
        }

        /// <summary>
        /// Both branches set the icon from GetImageFilePath and hide the background stroke. Only
        /// items typed as button icons also get a tooltip, which TryGetTooltipText supplies just
        /// for TTX and secure input. Views of any other class are left untouched.
        /// </summary>
        public override void OnBindItemView(Component itemView, int groupIndex, int itemIndex)
        {
            var item = GetItem(groupIndex, itemIndex);
            if (GetItemViewType(groupIndex, itemIndex) == TileStyleRoundedCard && itemView is NumericItemIconView view)
            {
                view.IconResourceURL = GetImageFilePath(item);
                if (view.GetElement("Background") is UIPlate background)
                {
                    background.BackgroundStrokeColorVisible = false;
                }
            }
            else
            {
                if (itemView is NumericItemIconView icon)
                {
                    icon.IconResourceURL = GetImageFilePath(item);
                    if (TryGetTooltipText(item, out var tooltip))
                    {
                        icon.CreateAndAttachTooltip(tooltip);
                    }
                    if (icon.GetElement("Background") is UIPlate background)
                    {
                        background.BackgroundStrokeColorVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Digits and dash map to the rounded-card key; TTX, secure input, delete, left and right
        /// map to the button-icon key. Any other id, including None for out-of-range indices, falls
        /// back to the rounded card.
        /// </summary>
        public override string GetItemViewType(int groupIndex, int itemIndex)
        {
            var item = GetItem(groupIndex, itemIndex);
            switch (item)
            {
                case MenuItemId.Numeric_0:
                case MenuItemId.Numeric_1:
                case MenuItemId.Numeric_2:
                case MenuItemId.Numeric_3:
                case MenuItemId.Numeric_4:
                case MenuItemId.Numeric_5:
                case MenuItemId.Numeric_6:
                case MenuItemId.Numeric_7:
                case MenuItemId.Numeric_8:
                case MenuItemId.Numeric_9:
                case MenuItemId.Numeric_Dash:
                    return TileStyleRoundedCard;
                case MenuItemId.Numeric_TTX:
                case MenuItemId.Numeric_SecureInput:
                    return TileStyleButtonBasicIcon01;
                case MenuItemId.Numeric_Delete:
                case MenuItemId.Numeric_Left:
                case MenuItemId.Numeric_Right:
                    return TileStyleButtonBasicIcon01;
                default:
                    return TileStyleRoundedCard;
            }
        }

        /// <summary>
        /// Both known keys build a NumericItemIconView sized from _itemSize, with focus and select
        /// motions off and not focusable. An unrecognised key returns null.
        /// </summary>
        public override Component OnCreateItemView(string viewType)
        {
            Component view = null;
            if (viewType == TileStyleRoundedCard)
            {
                view = new NumericItemIconView()
                {
                    UnitSize = _itemSize,
                    IconSize = _itemSize,
                    DefaultFocusMotionEnabled = false,
                    DefaultSelectMotionEnabled = false,
                    Focusable = false,
                };
                view.UpdateLayout();
            }
            else if (viewType == TileStyleButtonBasicIcon01)
            {
                view = new NumericItemIconView()
                {
                    UnitSize = _itemSize,
                    IconSize = _itemSize,
                    DefaultFocusMotionEnabled = false,
                    DefaultSelectMotionEnabled = false,
                    Focusable = false,
                };
                view.UpdateLayout();
            }
            return view;
        }

        public override void OnDestroyItemView(Component itemView)
        {
            if (itemView != null)
            {
                itemView.Dispose();
            }
        }

        private bool IsValidGroupIndex(int groupIndex)
        {
            if (groupIndex < 0 || groupIndex >= GetGroupCount())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// An invalid group makes GetItemCount return 0, so any item index fails this check too,
        /// and no separate group test is needed.
        /// </summary>
        private bool IsValidItemIndex(int groupIndex, int itemIndex)
        {
            if (itemIndex < 0 || itemIndex >= GetItemCount(groupIndex))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Out-of-range indices, or no groups set, yield MenuItemId.None rather than throwing;
        /// ExecuteItem passes that value on to its handler.
        /// </summary>
        public MenuItemId GetItem(int groupIndex, int itemIndex)
        {
            if (IsValidItemIndex(groupIndex, itemIndex) == false)
            {
                return MenuItemId.None;
            }

            return _groups[groupIndex][itemIndex];
        }

        /// <summary>
        /// Scans every group in order. The break leaves only the inner loop, so if the id appears
        /// in more than one group the last such group wins, while within a group the first position
        /// wins. Both outs stay -1 when the id is not found.
        /// </summary>
        public bool TryGetGroupAndItemIndex(MenuItemId menuItemId, out int groupIndex, out int itemIndex)
        {
            groupIndex = -1;
            itemIndex = -1;
            var result = false;

            if (_groups != null)
            {
                for (int i = 0; i < _groups.Count; i++)
                {
                    for (int j = 0; j < _groups[i].Count; j++)
                    {
                        if (menuItemId == _groups[i][j])
                        {
                            groupIndex = i;
                            itemIndex = j;
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Maps each id to a relative SVG path and resolves it through ImagePathUtility. Ids
        /// without their own entry, including None, reuse the TTX icon path.
        /// </summary>
        private string GetImageFilePath(MenuItemId menuItemId)
        {
            string filepath;
            switch (menuItemId)
            {
                case MenuItemId.Numeric_TTX:
                    filepath = "number_buttons/control_icon_ttxmix.svg";
                    break;
                case MenuItemId.Numeric_SecureInput:
                    filepath = "option_color_buttons/control_icon_security.svg";
                    break;
                case MenuItemId.Numeric_0:
                    filepath = "number_buttons/control_icon_0.svg";
                    break;
                case MenuItemId.Numeric_1:
                    filepath = "number_buttons/control_icon_1.svg";
                    break;
                case MenuItemId.Numeric_2:
                    filepath = "number_buttons/control_icon_2.svg";
                    break;
                case MenuItemId.Numeric_3:
                    filepath = "number_buttons/control_icon_3.svg";
                    break;
                case MenuItemId.Numeric_4:
                    filepath = "number_buttons/control_icon_4.svg";
                    break;
                case MenuItemId.Numeric_5:
                    filepath = "number_buttons/control_icon_5.svg";
                    break;
                case MenuItemId.Numeric_6:
                    filepath = "number_buttons/control_icon_6.svg";
                    break;
                case MenuItemId.Numeric_7:
                    filepath = "number_buttons/control_icon_7.svg";
                    break;
                case MenuItemId.Numeric_8:
                    filepath = "number_buttons/control_icon_8.svg";
                    break;
                case MenuItemId.Numeric_9:
                    filepath = "number_buttons/control_icon_9.svg";
                    break;
                case MenuItemId.Numeric_Dash:
                    filepath = "number_buttons/control_icon_dash.svg";
                    break;
                case MenuItemId.Numeric_Left:
                    filepath = "number_buttons/control_icon_left.svg";
                    break;
                case MenuItemId.Numeric_Right:
                    filepath = "number_buttons/control_icon_right.svg";
                    break;
                case MenuItemId.Numeric_Delete:
                    filepath = "number_buttons/control_icon_backspace.svg";
                    break;
                default:
                    filepath = "number_buttons/control_icon_ttxmix.svg";
                    break;
            }
            
            return ImagePathUtility.GetFilePath(filepath);
        }

        /// <summary>
        /// Only TTX and secure input have tooltip text, read from the localized Resources. Every
        /// other id yields an empty string and false, so OnBindItemView attaches no tooltip.
        /// </summary>
        public bool TryGetTooltipText(MenuItemId menuItemId, out string text)
        {
            bool isValidText;
            switch (menuItemId)
            {
                case MenuItemId.Numeric_TTX:
                    text = Resources.COM_SID_VG_TELETEXT;
                    isValidText = true;
                    break;
                case MenuItemId.Numeric_SecureInput:
                    text = Resources.TV_SID_SECURE_INPUT;
                    isValidText = true;
                    break;
                default:
                    text = "";
                    isValidText = false;
                    break;
            }
            return isValidText;
        }
    }
}
