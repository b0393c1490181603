/*
 * Drives the channel-list category column. GetItemViewType maps each category id to a SingleLine
 * or DoubleLine string, and CategoryDataTemplateSelector turns that string into a tile template.
 * OnCreateItemView binds tile text and icon to CategoryItem properties, and OnBindItemView
 * refreshes per-row state whenever a row is bound or rebound. Selection is tracked as one row
 * index in group 0: UpdateSelectedItem and UnselectCurrentItem flip CategoryItem.Selected and call
 * NotifyDataChanged, and the resulting rebind copies the flag onto the tile. Tile Selected changes
 * are passed to the SelectIconOnOff delegate through a handler that is added at creation and
 * removed at destroy.
 */
using System;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;
using System.ComponentModel;
using static Tizen.NUI.BaseComponents.View;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Component = Tizen.TV.FLUX.Component.Component;

namespace Tizen.TV.App.ChannelList.Common
{
    public class CategoryDataTemplateSelector : DataTemplateSelector
    {
        public static readonly string SingleLine = "SingleLine";
        public static readonly string DoubleLine = "DoubleLine";
        public DataTemplate SingleLineDataTemplate;
        public DataTemplate DoubleLineDataTemplate;
        protected override DataTemplate OnSelectTemplate(object data, BindableObject container)
        {
            // The data is the string from GetItemViewType, so anything other than DoubleLine,
            // including null or a non-string, falls back to the single-line template.
            string viewType = data as string;
            Logger.Debug("viewType=" + viewType);
            Logger.Debug($"container={container}");
            if (viewType == DoubleLine)
            {
                return DoubleLineDataTemplate;
            }

            return SingleLineDataTemplate;
        }
    }

    /// <summary>
    /// UI Part for CategoryItem
    /// </summary>
    class CategoryItemBridge : BindableBridge
    {
        /// <summary>
        /// Config.IsPortrait is held in a TimeLimitedValue with a five-second limit, and this
        /// static is shared by every bridge instance.
        /// </summary>
        private static TimeLimitedValue<bool> IsPortrait = new TimeLimitedValue<bool>(Config.IsPortrait, TimeSpan.FromSeconds(5));

        /// <summary>
        /// All rows live in group 0; the selection and update methods only ever address this group.
        /// </summary>
        const int GROUP_INDEX = 0;
        /// <summary>
        /// The Lazy evaluates once per process whether the running app's name equals the given one;
        /// a null context yields false.
        /// </summary>
        private static Lazy<bool> isChannelManager = new Lazy<bool>(() =>
        {
            if (TVSUtil.GetContext()?.appName == "com.quavilor.tv.channel-manager")
            {
                return true;
            }
            return false;
        });
        class ColorOverlay
        {
            /// <summary>
            /// Tiles for these ids get UseOverlayColor turned off on their main image in
            /// OnBindItemView.
            /// </summary>
            public static HashSet<Category.ID> DoNotUse = new HashSet<Category.ID>()
            {
                Category.ID.TVPlus,
            };
        }

        /// <summary>
        /// -1 means no selected row is known. OnBindItemView sets this when it binds a selected
        /// item, and UpdateSelectedItem sets it too.
        /// </summary>
        private int selectedItemIndex = -1;

        /// <summary>
        /// Receives the view type, the tile and its selection state each time a tile raises
        /// Selected; if it is left null, only an error is logged.
        /// </summary>
        public ParentOnOffHandler SelectIconOnOff = null;

        private CLViewType clViewType;

        public CategoryItemBridge(CLViewType clViewType)
        {
            Logger.Debug("");
            this.clViewType = clViewType;
        }

        public override Component OnCreateItemView(string viewType)
        {
            Logger.Debug("[BEG] OnCreateItemView viewType=" + viewType);

            // The returned key pairs this annotation with the AnnotateChannelEnd call below.
            uint key = Streamline.AnnotateChannelColorAutoincrement(Streamline.AnnotateColor.Blue, "Category OnCreateItemView");

            Component component = base.OnCreateItemView(viewType);
            Logger.Debug($"component={component}");
            // These paths are the same names that CategoryItem raises in PropertyChanged, which
            // lets tiles update when the subcategory changes.
            Binding bindToLogo = new Binding("CategoryIcon", BindingMode.OneWay);
            Binding bindToText = new Binding("CategoryName", BindingMode.OneWay);
            Binding bindToText2 = new Binding("SubcategoryName", BindingMode.OneWay);
            // Only TextTileSingleLine gets the single-line binding; any other component is bound
            // as a double-line tile, with the subcategory name on its sub text.
            if (component is TextTileSingleLine)
            {
                component.SetBinding(TextTileSingleLine.MainTextProperty, bindToText);
            }
            else
            {
                component.SetBinding(TextTileDoubleLine.MainTextProperty, bindToText);
                component.SetBinding(TextTileDoubleLine.SubText1Property, bindToText2);
            }

            // In portrait mode inside that specific app the icon binding is skipped, so the tile
            // shows no category image.
            if(IsPortrait.Value && isChannelManager.Value)
            {
                Logger.Debug("No icon");
            }
            else
            {
                component.SetBinding(TextTileBase.MainImageResourceURLProperty, bindToLogo);
            }

            // OnDestroyItemView removes this handler, so each created tile is matched by one
            // removal.
            component.PropertyChanged += PropertyChanged;

            Streamline.AnnotateChannelEnd(key);

            Logger.Debug("[END] OnCreateItemView viewType=" + viewType);
            return component;
        }

        public override void OnBindItemView(Component itemView, int groupIndex, int itemIndex)
        {
            Logger.Debug($"[BEG] OnBindItemView... id:{(itemView as View)?.ID} groupIndex: {groupIndex}, itemIndex: {itemIndex}");

            uint key = Streamline.AnnotateChannelColorAutoincrement(Streamline.AnnotateColor.Cyan, "Category OnBindItemView");

            base.OnBindItemView(itemView, groupIndex, itemIndex);

            TextTileBase tile = itemView as TextTileBase;
            if (tile == null)
            {
                Logger.Error($"itemView is not TextTile {itemView}");
                return;
            }

            // Reset on every bind because a tile can be rebound to a different row.
            tile.ProgressBarVisibility = false;

            CategoryItem itemData = GetItemSourceAt(groupIndex, itemIndex) as CategoryItem;
            if (itemData != null)
            {
                Logger.Debug($"itemData='{itemData}'");
                if (ColorOverlay.DoNotUse.Contains(itemData.Category.id))
                {
                    Logger.Debug($"Disable ColorOverlay for {itemData.Category.id}");

                    ImageBox image = tile.FindChildByName("MainImage") as ImageBox;
                    if (image != null)
                    {
                        image.UseOverlayColor = false;
                    }
                }

                // Copying the model flag onto the tile and recording the row keeps
                // selectedItemIndex aligned with the row that is drawn as selected.
                tile.Selected = itemData.Selected;
                if (itemData.Selected)
                {
                    Logger.Debug("selected is " + itemData.CategoryName);
                    selectedItemIndex = itemIndex;
                }

                Logger.Debug($"itemData.category.id = {itemData.Category.id}");
                // Only these double-line categories get a dropdown arrow. The first ImageBox under
                // ComponentArea receives the arrow image for the current text direction, and the
                // loop stops there.
                if (itemData.Category.id == Category.ID.Genre
                    || itemData.Category.id == Category.ID.ChannelType
                    || itemData.Category.id == Category.ID.HotelGenre
                    || itemData.Category.id == Category.ID.HotelLanguage)
                {
                    TextTileDoubleLine tileDoubleLine = tile as TextTileDoubleLine;
                    if (tileDoubleLine != null)
                    {
                        View dropDownCheckLayout = tileDoubleLine.FindChildByName("ComponentArea");
                        Logger.Debug($"dropDownCheckLayout={dropDownCheckLayout}");
                        if (dropDownCheckLayout == null)
                        {
                            Logger.Error("No ComponentArea in TextTile");
                            return;
                        }
                        foreach (var child in dropDownCheckLayout?.Children)
                        {
                            if (child is ImageBox)
                            {
                                ImageBox dropdownCheck = (ImageBox)child;
                                Logger.Debug($"dropdownCheck={dropdownCheck}");
                                if (Config.IsRTL())
                                {
                                    dropdownCheck.ResourceUrl = CLResourceUtility.GetResourcePath(CLResourceUtility.Resources.IconDropdownArrowRTL);
                                }
                                else
                                {
                                    dropdownCheck.ResourceUrl = CLResourceUtility.GetResourcePath(CLResourceUtility.Resources.IconDropdownArrow);
                                }
                                break;
                            }
                        }
                    }
                }
            }

            Streamline.AnnotateChannelEnd(key);

            Logger.Debug($"[END] OnBindItemView... id:{(itemView as View)?.ID} groupIndex: {groupIndex}, itemIndex: {itemIndex} ends");
        }

        public override void OnDestroyItemView(Component tile)
        {
            var viewID = (tile as View)?.ID;
            Logger.Debug($"[BEG] OnDestroyItemView... viewID: {viewID}");

            // A null tile is only logged, so no unsubscribe and no base destroy happen.
            if (tile != null)
            {
                tile.PropertyChanged -= PropertyChanged;
                base.OnDestroyItemView(tile);
            }

            Logger.Debug($"[END] OnDestroyItemView... viewID: {viewID}");
        }

        public override string GetItemViewType(int groupIndex, int itemIndex)
        {
            CategoryItem itemData = GetItemSourceAt(groupIndex, itemIndex) as CategoryItem;
            if (itemData != null)
            {
                // Returns the exact strings that CategoryDataTemplateSelector compares. An unknown
                // id is logged and falls through to the base view type.
                switch(itemData.Category.id)
                {
                    case Category.ID.All:
                    case Category.ID.TVPlus:
                    case Category.ID.Favorite:
                    case Category.ID.Antenna:
                        return CategoryDataTemplateSelector.SingleLine;
                    case Category.ID.ChannelType:
                    case Category.ID.Genre:
                    case Category.ID.HotelGenre:
                    case Category.ID.HotelLanguage:
                        return CategoryDataTemplateSelector.DoubleLine;
                    default:
                        Logger.Error($"Wrong category.id={itemData.Category.id}");
                        break;
                }
            }

            return base.GetItemViewType(groupIndex, itemIndex);
        }

        public void UnselectCurrentItem()
        {
            Logger.Debug($"selectedItemIndex={selectedItemIndex}");
            // When no valid row is selected nothing happens. Otherwise the flag is cleared, the
            // row is rebound and the index resets to -1.
            if (!IsValidItemIndex(selectedItemIndex))
            {
                return;
            }
            CategoryItem data = GetItemSourceAt(GROUP_INDEX, selectedItemIndex) as CategoryItem;
            if (data != null)
            {
                data.Selected = false;
                UpdateItem(selectedItemIndex);
            }
            selectedItemIndex = -1;
        }

        public void UpdateSelectedItem(int itemIndex)
        {
            Logger.Info($"UpdateSelectedItem : item : {itemIndex} selected : {selectedItemIndex}");
            // Selecting the row that is already selected, or an out-of-range index, is logged and
            // ignored.
            if (selectedItemIndex == itemIndex || !IsValidItemIndex(itemIndex))
            {
                Logger.Error($"Not valid index: itemIndex={itemIndex}");
                return;
            }
            // The old row is cleared before the new one is set. For example, with row 2 selected
            // and a call for 5, row 2 gets false and is rebound, row 5 gets true and is rebound,
            // and selectedItemIndex becomes 5.
            CategoryItem oldItemData = (CategoryItem)GetItemSourceAt(GROUP_INDEX, selectedItemIndex);
            if (oldItemData != null)
            {
                oldItemData.Selected = false;
                Logger.Debug($"oldItemData={oldItemData.CategoryName} at index={selectedItemIndex} is deselected");
                UpdateItem(selectedItemIndex); //Update the UI row changed item
            }
            CategoryItem itemData = (CategoryItem)GetItemSourceAt(GROUP_INDEX, itemIndex);
            itemData.Selected = true;
            Logger.Debug($"itemData={itemData.CategoryName} at index={itemIndex} is selected");
            UpdateItem(itemIndex); //Update the UI row changed item
            selectedItemIndex = itemIndex; //Index of newly selected item
        }

        internal bool IsValidItemIndex(int itemIndex)
        {
            // With four items only 0 to 3 pass, so the -1 that marks "no selection" always fails.
            if (itemIndex >= 0 && itemIndex < GetItemCount(GROUP_INDEX))
            {
                return true;
            }
            return false;
        }
        public void UpdateItem(int itemIndex)
        {
            if (!IsValidItemIndex(itemIndex))
            {
                Logger.Error($"Invalid index {itemIndex}");
                return;
            }
            // Marks one item starting at itemIndex in group 0 as changed, which leads to
            // OnBindItemView running for that row.
            NotifyDataChanged(GROUP_INDEX, itemIndex, 1);
        }

        private void PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Logger.Debug("e='" + e.PropertyName + "'");
            // Only the tile's Selected change is forwarded; every other property name is ignored.
            if (e.PropertyName == "Selected")
            {
                if (SelectIconOnOff == null)
                {
                    Logger.Error($"No SelectIconOnOff delegate");
                }
                else
                {
                    TextTileBase tile = sender as TextTileBase;
                    if (tile != null)
                    {
                        SelectIconOnOff(clViewType, tile, tile.Selected);
                    }
                }
            }

        }
    }
}
