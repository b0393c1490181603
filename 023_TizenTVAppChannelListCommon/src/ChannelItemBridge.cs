/*
 * Adapts channel items to list tiles. The base bridge builds each item view, and this class binds
 * the channel number, name, title and icon to it. It picks a single-line template when an item has
 * no Title and a double-line one otherwise. On bind it fills an info tray with status icons, draws
 * a channel-number placeholder when the item uses the default icon, and announces that the item is
 * visible. Unbind and destroy undo these steps through CleanupItemView. The owner supplies the
 * three public delegates, and all callbacks receive clViewType so the owner can tell which list a
 * tile belongs to.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;
using Component = Tizen.TV.FLUX.Component.Component;

namespace Tizen.TV.App.ChannelList.Common
{
    public class ChannelItemBridge : BindableBridge
    {
        /// <summary>
        /// Static, so every bridge instance shares it. It wraps Config.IsPortrait with a
        /// five-second span and is read as a plain bool in OnCreateItemView.
        /// </summary>
        static TimeLimitedValue<bool> IsPortrait = new TimeLimitedValue<bool>(Config.IsPortrait, TimeSpan.FromSeconds(5));
        /// <summary>
        /// Evaluated at most once per instance, on the first read of Value. If GetContext returns
        /// null, the null-conditional comparison yields false, so the instance is treated as a
        /// normal channel list.
        /// </summary>
        private Lazy<bool> isChannelManager = new Lazy<bool>(() =>
        {
            if (TVSUtil.GetContext()?.appName == "com.quavilor.tv.channel-manager")
            {
                Logger.Debug("isChannelManager=true");
                return true;
            }
            else
            {
                Logger.Debug("isChannelManager=false");
                return false;
            }
        });

        /// <summary>
        /// Called with true and the major display number to draw the placeholder, and with false
        /// and null to remove it. Both callers check it for null and log an error when it is unset.
        /// </summary>
        public ParentOnOffStringHandler ChannelNumberOnOff = null;
        /// <summary>
        /// Invoked with true in OnBindItemView for selected items and with false in
        /// CleanupItemView, so each tile is switched off again when it leaves the list.
        /// </summary>
        public ParentOnOffHandler SelectIconOnOff = null;
        /// <summary>
        /// Called only from SetFocusedIconShadow, which returns early when this is null.
        /// </summary>
        public ParentOnOffMainIconShadow MainIconShadowCallback = null;
        /// <summary>
        /// Icons listed here get UseOverlayColor set to false in ShowIcons. Every other icon is
        /// drawn with the overlay color.
        /// </summary>
        private class ColorOverlay
        {
            public static HashSet<CLResourceUtility.Resources> DoNotUse = new HashSet<CLResourceUtility.Resources>()
            {
                 CLResourceUtility.Resources.IconRecording, CLResourceUtility.Resources.IconInsecureChannel, CLResourceUtility.Resources.IconCheck
            };
        }

        private CLViewType clViewType;

        /// <summary>
        /// clViewType is stored unchanged and later passed to every owner callback. It also
        /// suppresses the main icon for the add-channels popup in portrait.
        /// </summary>
        public ChannelItemBridge(CLViewType clViewType)
        {
            Logger.Debug("");
            this.clViewType = clViewType;
        }

        /// <summary>
        /// The base bridge creates the component first, and the bindings below depend on the view
        /// type. A single-line tile shows the number as main text and the name as sub text. A
        /// double-line tile shows Title as main text, then the number, then the name.
        /// </summary>
        public override Component OnCreateItemView(string viewType)
        {
            using Profiler prof = new Profiler();
            Logger.Debug("[BEG] OnCreateItemView viewType=" + viewType);
            var channelAnnotation = Streamline.AnnotateChannelColorAutoincrement(Streamline.AnnotateColor.LightGrey, "Channel OnCreateItemView");
            Logger.Debug($"channel={channelAnnotation}, calling base...");

            Component itemView;
            using (new Profiler("OnCreateItemView base", true))
            {
                itemView = base.OnCreateItemView(viewType);
            }
            Logger.Debug($"after base, component={itemView}, component_name={itemView.Name}");

            Binding ChNum = new Binding("ChannelNumber");
            Binding ChName = new Binding("ChannelName");

            if (viewType == ChannelItemDataTemplateSelector.SingleLine)
            {
                itemView.SetBinding(TextTileSingleLine.MainTextProperty, ChNum);
                itemView.SetBinding(TextTileSingleLine.SubText1Property, ChName);
            }
            else
            {
                Binding Title = new Binding("Title");
                itemView.SetBinding(TextTileDoubleLine.MainTextProperty, Title);
                itemView.SetBinding(TextTileDoubleLine.SubText1Property, ChNum);
                itemView.SetBinding(TextTileDoubleLine.SubText2Property, ChName);

                // If the template has no TextBox named SubText2, the overflow option is simply
                // left as it is.
                var SubText2 = itemView.GetElement("SubText2") as TextBox;
                if (SubText2 != null)
                {
                    SubText2.OverflowOption = TextBox.OverFlowOption5;
                }
            }

            // In portrait mode the add-channels popup gets no MainIcon binding, so its tiles never
            // receive an icon URL.
            if (IsPortrait && clViewType == CLViewType.AddChannelsPopupChannel)
            {
                Logger.Debug("No icon");
            }
            else
            {
                Binding IconURL = new Binding("MainIcon");
                itemView.SetBinding(TextTileBase.MainImageResourceURLProperty, IconURL);
            }

            // OnDestroyItemView removes this subscription. The handler reacts to
            // MainImageResourceURL so the placeholder can be removed once a real icon arrives.
            itemView.PropertyChanged += PropertyChanged;

            // Only the channel manager registers these actions. When a tile enters any of the six
            // listed states, forceDisableState writes back the item's own IsDisabled flag. The
            // lambda captures this particular itemView.
            if (isChannelManager.Value)
            {
                foreach (string state in new string[] {
                    StateUtility.DisabledFocusedChecked, StateUtility.DisabledChecked,
                    StateUtility.SelectedChecked, StateUtility.Selected,
                    StateUtility.DisabledFocused, StateUtility.SelectedFocused,})
                {
                    itemView.State.AddStateAction(state, (from, to) =>
                    {
                        forceDisableState(from, to, itemView);
                    });
                }
            }

            Streamline.AnnotateChannelEnd(channelAnnotation);
            Logger.Debug("[END] OnCreateItemView viewType=" + viewType);
            return itemView;
        }

        /// <summary>
        /// Acts only on single-line tiles bound to a ChannelItemData. That matches the channel
        /// manager, which always uses the single-line template.
        /// </summary>
        private static void forceDisableState(string from, string to, Component component)
        {
            Logger.Debug("StateAction: " + from + " -> " + to);
            if (component is TextTileSingleLine tstl && tstl.BindingContext is ChannelItemData channelItemData)
            {
                Logger.Debug($"channelItemData.Disabled={channelItemData.IsDisabled} {channelItemData}");
                tstl.Disabled = channelItemData.IsDisabled;
            }
        }

        /// <summary>
        /// The channel manager returns SingleLine without reading the item. Otherwise an item with
        /// Title null or "" maps to SingleLine, and an item with Title "News" maps to DoubleLine.
        /// Item sources that are not ChannelItemData fall back to the base choice.
        /// </summary>
        public override string GetItemViewType(int groupIndex, int itemIndex)
        {
            using var profile = new Profiler();
            Logger.Debug($"itemIndex={itemIndex} start");
            if (isChannelManager.Value)
            {
                return ChannelItemDataTemplateSelector.SingleLine;
            }

            object itemSource = base.GetItemSourceAt(groupIndex, itemIndex);
            Logger.Debug($"itemIndex={itemIndex} after GetItemSourceAt ");
            if (itemSource is ChannelItemData itemData)
            {
                string ret = String.IsNullOrEmpty(itemData.Title) ? ChannelItemDataTemplateSelector.SingleLine : ChannelItemDataTemplateSelector.DoubleLine;
                Logger.Debug($"itemIndex={itemIndex} end");
                return ret;
            }
            else
            {
                Logger.Debug($"itemIndex={itemIndex} base");
                using (new Profiler("GetItemViewType base", true))
                {
                    return base.GetItemViewType(groupIndex, itemIndex);
                }
            }
        }

        /// <summary>
        /// Logs the view tree depth-first. Direct children of v are printed at depth 0 and their
        /// children at depth 1.
        /// </summary>
        private void printChildren(Tizen.NUI.BaseComponents.View v, int depth = 0)
        {
            foreach (Tizen.NUI.BaseComponents.View c in v.Children)
            {
                Logger.Debug($"{depth}: c = {c}, c.name = {c.Name}");
                printChildren(c, depth + 1);
            }
        }

        /// <summary>
        /// Runs the base binding first, then resets the progress bar, shows status icons, handles
        /// the placeholder, registers monitoring and sends the visibility event. A view that is not
        /// a TextTileBase is only logged before the method returns.
        /// </summary>
        public override void OnBindItemView(Component itemView, int groupIndex, int itemIndex)
        {
            using Profiler prof = new Profiler();
            Logger.Debug($"[BEG] OnBindItemView... viewID:{itemView?.ID} groupIndex: {groupIndex}, itemIndex: {itemIndex}");

            var channelAnnotation = Streamline.AnnotateChannelColorAutoincrement(Streamline.AnnotateColor.DarkGrey, "Channel OnBindItemView");
            using (new Profiler("OnBindItemView base", true))
            {
                base.OnBindItemView(itemView, groupIndex, itemIndex);
            }
            Logger.Debug("after base.OnBindItemView");

            if (itemView is not TextTileBase tile)
            {
                Logger.Error("itemView is not TextTileBase");
                return;
            }

            // Outside the channel manager, every bound tile starts with a hidden progress bar that
            // spans 0 to 100.
            if (!isChannelManager.Value)
            {
                Logger.Debug($"tile.ProgressBarVisibility='{tile.ProgressBarVisibility}'");
                tile.ProgressBarVisibility = false;
                tile.ProgressBarMinValue = 0;
                tile.ProgressBarMaxValue = 100;
            }

            object itemSource = base.GetItemSourceAt(groupIndex, itemIndex);
            // A direct cast, so a null source skips the whole block, while any other
            // non-ChannelItemData source throws InvalidCastException.
            ChannelItemData itemData = (ChannelItemData)itemSource;
            Logger.Debug($"itemData='{itemData}'");
            if (itemData != null)
            {
                ShowIcons(tile, itemData);
                // Virtual channels never get the number placeholder, even when IsDefaultIcon is
                // true.
                if (!itemData.IsVirtualChannel && itemData.IsDefaultIcon())
                {
                    CreateDefaultIcon(tile, itemData.GetMajorDisplay());
                }
                else
                {
                    Logger.Debug("Already have custom icon");
                }

                if (isChannelManager.Value)
                {
                    ChannelUtils.ConfigureColorPreset(tile, itemData);
                }
                else
                {
                    // Only double-line tiles are registered. CleanupItemView removes items under
                    // the same two conditions, so every Add is paired with a Remove.
                    if (itemView is TextTileDoubleLine t2)
                    {
                        ChannelDataMonitor.Instance.Add(itemData);
                    }
                }

                // Only the true case is sent here. The false call happens in CleanupItemView when
                // the tile is released.
                if (itemData.IsSelected)
                {
                    Logger.Debug($"FIXING NUI {itemData.ServiceId} {itemData.ChannelNumber}");
                    SelectIconOnOff(clViewType, itemView, true);
                }

                Logger.Debug("itemData.ChannelNumber=" + itemData.ChannelNumber);
                // Paired with ChannelItemIsNotVisible in CleanupItemView, and both carry the
                // ServiceId.
                EventManager.Instance.SendEvent(Event.ChannelItemIsVisible, itemData.ServiceId);
            }

            Streamline.AnnotateChannelEnd(channelAnnotation);
            Logger.Debug($"[END] OnBindItemView... id:{itemView?.ID} groupIndex: {groupIndex}, itemIndex: {itemIndex}");
        }

        /// <summary>
        /// Reads the item from the view's BindingContext, not from the item source. When the
        /// context is not a ChannelItemData, only "already cleaned" is logged. Both
        /// OnUnBindItemView and OnDestroyItemView call it.
        /// </summary>
        private void CleanupItemView(Component itemView)
        {
            if (itemView?.BindingContext is ChannelItemData itemData)
            {
                Logger.Debug($"itemData={itemData}");
                SelectIconOnOff(clViewType, itemView, false);
                if (!isChannelManager.Value)
                {
                    if (itemView is TextTileDoubleLine t2)
                    {
                        ChannelDataMonitor.Instance.Remove(itemData);
                    }
                }
                EventManager.Instance.SendEvent(Event.ChannelItemIsNotVisible, itemData.ServiceId);
            }
            else
            {
                Logger.Debug("already cleaned");
            }
        }

        public override void OnUnBindItemView(string itemViewType, Component itemView)
        {
            Logger.Debug($"[BEG] OnUnBindItemView...viewID:{itemView?.ID}");
            // Cleanup runs before the base unbind, so the tile still holds the item in its
            // BindingContext when CleanupItemView reads it.
            CleanupItemView(itemView);
            base.OnUnBindItemView(itemViewType, itemView);
        }

        /// <summary>
        /// A null itemView skips unsubscription, cleanup and the base destroy, and only the begin
        /// and end messages are logged.
        /// </summary>
        public override void OnDestroyItemView(Component itemView)
        {
            using var prof = new Profiler();
            uint? viewId = itemView?.ID;
            Logger.Debug($"[BEG] OnDestroyItemView... viewID: {viewId}");
            if (itemView != null)
            {
                itemView.PropertyChanged -= PropertyChanged;
                CleanupItemView(itemView);
                using (new Profiler("OnDestroyItemView base", true))
                {
                    base.OnDestroyItemView(itemView);
                }
            }
            Logger.Debug($"[END] OnDestroyItemView... viewID: {viewId}");
        }

        /// <summary>
        /// Shows or hides the ComponentArea element if it exists. On double-line tiles it also sets
        /// SubText2's minimum width to 25 when the area is visible and 46 when hidden, then
        /// relayouts.
        /// </summary>
        private void ComponentAreaVisibility(TextTileBase tile, bool visible)
        {
            Logger.Debug($"visible={visible}");
            var componentArea = tile.GetElement("ComponentArea");
            if (visible)
            {
                Logger.Debug("Show componentArea");
                componentArea?.Show();
            }
            else
            {
                componentArea?.Hide();
            }

            if (tile is TextTileDoubleLine tile2)
            {
                if (tile2.GetElement("SubText2") is TextBox tb)
                {
                    tb.MinimumUnitSize.Width = (visible ? 25 : 46);
                    Logger.Debug($"resize subtext2 to {tb.MinimumUnitSize.Width}");
                }
                else
                {
                    Logger.Debug("No SubText2");
                }
                tile2.UpdateLayout();
            }
        }

        /// <summary>
        /// Collects icons in a fixed order: favorite, lock, scrambled, insecure, recording or
        /// timeshift, then added or deleted. Lock counts only when TVSCache.IsLockEnabled is set.
        /// For example, a favorite scrambled channel that is recording fills slots 0 to 2. Image1
        /// to Image3 are then shown, Image4 is hidden, and the recording icon has no overlay color.
        /// </summary>
        public void ShowIcons(TextTileBase tile, ChannelItemData itemData)
        {
            using var _ = new Profiler("ShowIcons");
            Logger.Debug("");
            if (itemData == null)
            {
                Logger.Error("itemData is null");
                return;
            }

            if (tile == null)
            {
                Logger.Error("tile is null");
                return;
            }

            int iconsToDisplay = 0;
            // Slots that are never assigned keep the enum's default value. The display loop hides
            // a slot only when its value equals None.
            CLResourceUtility.Resources[] arrIcons = new CLResourceUtility.Resources[6];

            if (itemData.IsFavorite)
            {
                Logger.Debug("IsFavorite");
                arrIcons[iconsToDisplay++] = CLResourceUtility.Resources.IconFavorite;
            }
            if (TVSCache.IsLockEnabled && itemData.IsLocked)
            {
                Logger.Debug("IsLocked");
                arrIcons[iconsToDisplay++] = CLResourceUtility.Resources.IconLock;
            }
            if (itemData.IsScrambled)
            {
                Logger.Debug("IsScrambled");
                arrIcons[iconsToDisplay++] = CLResourceUtility.Resources.IconScrambled;
            }
            if (itemData.IsInsecure)
            {
                Logger.Debug("IsInsecure");
                arrIcons[iconsToDisplay++] = CLResourceUtility.Resources.IconInsecureChannel;
            }
            // Recording and timeshifting exclude each other, as do added and removed, so at most
            // six slots can be set; only the first four are shown.
            switch (itemData.Recording)
            {
                case RecordingMode.Recording:
                    Logger.Debug("RecordingMode.Recording");
                    arrIcons[iconsToDisplay++] = CLResourceUtility.Resources.IconRecording;
                    break;
                case RecordingMode.Timeshifting:
                    Logger.Debug("RecordingMode.Timeshifting");
                    arrIcons[iconsToDisplay++] = CLResourceUtility.Resources.IconTimeShift;
                    break;
            }
            switch (itemData.DynamicStatus)
            {
                case DynamicStatus.SI_New:
                    Logger.Debug("DynamicStatus.SI_New");
                    arrIcons[iconsToDisplay++] = CLResourceUtility.Resources.IconDynamicAdded;
                    break;
                case DynamicStatus.SI_Deleted:
                    Logger.Debug("DynamicStatus.SI_Deleted");
                    arrIcons[iconsToDisplay++] = CLResourceUtility.Resources.IconDynamicDeleted;
                    break;
            }

            var componentArea = tile.GetElement("ComponentArea");
            Logger.Debug($"componentArea={componentArea} componentArea.ChildCount={componentArea?.ChildCount}");
            // The area is hidden before checking the count. A tile whose item has no flags
            // therefore ends with the tray hidden and SubText2 at its wider 46.
            ComponentAreaVisibility(tile, false);

            if (iconsToDisplay == 0)
            {
                Logger.Debug("No icons to show");
                return;
            }

            // An existing tray with children is reused and only shown again. Otherwise a new
            // InfoTray is built through the base factory and attached as the tile's component area
            // content.
            if (componentArea != null && componentArea.ChildCount != 0)
            {

                Logger.Debug("Show componentArea");
                ComponentAreaVisibility(tile, true);
            }
            else
            {
                Logger.Debug("Create componentArea");
                // If the factory does not return an InfoTray, the method stops here and no icons
                // are set.
                if (base.OnCreateItemView(ChannelItemDataTemplateSelector.InfoTray) is InfoTray flowLayout)
                {
                    tile.ComponentAreaUnitSize = flowLayout.UnitSize;
                    tile.ComponentAreaContent = flowLayout;
                    tile.UpdateLayout();
                    ComponentAreaVisibility(tile, true);
                }
                else
                {
                    Logger.Error("Fail to create InfoTray");
                    return;
                }
            }

            Logger.Debug($"Adding infoTray to textTile. iconsToDisplay={iconsToDisplay} for {itemData.ChannelNumber} channel");
            // The four ImageBoxes are found by name anywhere under the tile. A missing or
            // differently typed element becomes null and is skipped with an error.
            var images = new List<ImageBox>
            {
                tile.FindChildByName("Image1") as ImageBox,
                tile.FindChildByName("Image2") as ImageBox,
                tile.FindChildByName("Image3") as ImageBox,
                tile.FindChildByName("Image4") as ImageBox,
            };

            for (int i = 0; i < 4; i++)
            {
                var imageBox = images[i];
                if (imageBox == null)
                {
                    Logger.Error($"Image{i + 1} is not ImageBox");
                    continue;
                }
                else
                {
                    if (arrIcons[i] != CLResourceUtility.Resources.None)
                    {
                        Logger.Debug($"Show icon Image{i + 1} as {arrIcons[i]}");
                        imageBox.ResourceUrl = CLResourceUtility.GetCommonIcons(arrIcons[i]);
                        imageBox.UseOverlayColor = !ColorOverlay.DoNotUse.Contains(arrIcons[i]);
                        imageBox.Show();
                    }
                    else
                    {
                        Logger.Debug($"Hide icon Image{i + 1}");
                        imageBox.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Only a change of MainImageResourceURL does anything here. The sender is cast to
        /// Component without a type check.
        /// </summary>
        private void PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            using var prof = new Profiler();
            Component tile = (Component)sender;
            Logger.Debug("e='" + e.PropertyName + "' " + tile?.Name);
            if (e.PropertyName == "MainImageResourceURL")
            {
                HideDefaultIcon((Component)sender);
            }
        }

        /// <summary>
        /// Delegates drawing the number to the owner through ChannelNumberOnOff with true. Nothing
        /// is drawn if no handler is set.
        /// </summary>
        private void CreateDefaultIcon(Component tile, string channelNumber)
        {
            using var prof = new Profiler();
            Logger.Debug("Adding floatingTextArea " + channelNumber);

            if (ChannelNumberOnOff != null)
            {
                ChannelNumberOnOff.Invoke(clViewType, tile, true, channelNumber);
            }
            else
            {
                Logger.Error("No AddTextForIcon handler defined");
            }
            Logger.Debug("Adding floatingTextArea " + channelNumber + " ends");

        }

        /// <summary>
        /// Removes the placeholder with false and null, then sets the icon shadow from the tile's
        /// current focus. Without a handler the shadow is not updated either.
        /// </summary>
        private void HideDefaultIcon(Component tile)
        {
            using var prof = new Profiler();
            Logger.Debug("");
            if (ChannelNumberOnOff != null)
            {
                ChannelNumberOnOff.Invoke(clViewType, tile, false, null);
                if (tile is TextTileBase item)
                    SetFocusedIconShadow(item, tile.HasFocus());
            }
            else
            {
                Logger.Error("No RemoveTextFromIcon handler defined");
            }
        }

        /// <summary>
        /// Returns without calling the owner when the tile is null, when its context is not a
        /// ChannelItemData, when the item uses the default icon, or when no callback is set. The
        /// third argument tells the owner whether the channel is not virtual.
        /// </summary>
        public void SetFocusedIconShadow(TextTileBase textTile, bool visible)
        {
            Logger.Debug($"visible={visible}");
            if (textTile == null)
            {
                Logger.Error("textTile == null");
                return;
            }
            if (!(textTile.BindingContext is ChannelItemData channelItemData))
            {
                Logger.Error("channelItemData is not ChannelItemData");
                return;
            }
            Logger.Debug($"channelItemData={channelItemData}");
            if (channelItemData.IsDefaultIcon())
            {
                Logger.Debug("Not added for defaultIcon");
                return;
            }

            if (MainIconShadowCallback == null)
            {
                Logger.Error("No MainIconShadowCallback set");
                return;
            }
            MainIconShadowCallback.Invoke(clViewType, textTile, !channelItemData.IsVirtualChannel, visible);
        }
    }
}
