using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The list's edit mode (moving its focused item), its loaded item views, and the settings that 042's quick
    /// settings list gives it (kept: this list draws no scroll bar or long-press motion).</summary>
    public partial class ListBase
    {
        /// <summary>Whether the list shows a scroll bar.</summary>
        public bool ScrollBarEnable { get; set; } = true;

        /// <summary>Whether a long press on an item plays its motion.</summary>
        public bool LongPressMotionEnabled { get; set; } = true;

        /// <summary>The gap between the items of a group's layout, in units.</summary>
        public int GroupLayoutGap { get; set; }

        /// <summary>Whether the focused item is being moved (the edit mode).</summary>
        public bool AutoEditModeEnabled
        {
            get => listBasePreset?.List?.EditModeEnabled ?? false;
            set
            {
                if (listBasePreset?.List != null)
                {
                    listBasePreset.List.EditModeEnabled = value;
                }
            }
        }

        /// <summary>Sets the range of a group's items that can be moved.</summary>
        public void SetEditableRange(int groupIndex, int itemIndex1, int itemIndex2)
        {
            listBasePreset?.List?.SetEditableRange(groupIndex, itemIndex1, itemIndex2);
        }

        /// <summary>Ends the edit mode (submitted or not).</summary>
        public void EditModeExit(bool submit)
        {
            listBasePreset?.List?.EditModeExit(submit);
        }

        /// <summary>The loaded view of an item, or null when it is not loaded.</summary>
        public Component GetLoadedItemView(int groupIndex, int itemIndex)
        {
            foreach (Item item in GetLoadedItems())
            {
                if (item.GroupIndex == groupIndex && item.ItemIndex == itemIndex)
                {
                    return item.ItemView;
                }
            }
            return null;
        }

        /// <summary>The centre of an item's loaded view on the screen, in pixels; null when the item is not loaded.</summary>
        public Tizen.NUI.Vector2 GetItemScreenPosition2D(int groupIndex, int itemIndex)
        {
            Component view = GetLoadedItemView(groupIndex, itemIndex);
            if (view == null)
            {
                return null;
            }
            Tizen.NUI.Vector2 position = view.ScreenPosition;
            return new Tizen.NUI.Vector2(position.X + view.SizeWidth / 2, position.Y + view.SizeHeight / 2);
        }
    }
}
