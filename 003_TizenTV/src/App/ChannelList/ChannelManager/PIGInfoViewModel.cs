/*
 * Keeps the PIG info layout supplied by LayoutManager in step with one tracked channel item at a
 * time. ShowPIG connects the layout to layoutManager.PIG and shows it. UpdatePIGWindow swaps the
 * tracked item: the old one leaves ChannelDataMonitor and its PropertyChanged subscription, and
 * the new one joins both. The lock variant event and the lock icon are then refreshed from it.
 * Property changes from that item feed back in: Title re-sends the variant event, and LockedMode
 * re-runs UpdatePIGWindow. Every method checks for a null layout first and does nothing when there
 * is none.
 */
using Tizen.TV.App.ChannelList.Common;
using System.Collections.Generic;
using System.ComponentModel;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    public class PIGInfoViewModel
    {
        private LayoutManager layoutManager = null;
        private ChannelItemData channelItemData = null;
        /// <summary>
        /// Read through layoutManager on every access rather than cached, so each null check and
        /// call sees whatever layout layoutManager currently exposes.
        /// </summary>
        private IPIGInfoLayout PIGInfoLayout => layoutManager.PIGInfoLayout;

        public PIGInfoViewModel(LayoutManager layoutManager)
        {
            this.layoutManager = layoutManager;
            if (PIGInfoLayout != null)
                Logger.Debug("PIGInfoLayout: " + PIGInfoLayout.LayoutName);
        }

        public void ShowPIG()
        {
            if (PIGInfoLayout != null)
            {
                Logger.Debug("PIGInfoLayout: " + PIGInfoLayout.LayoutName);
                PIGInfoLayout.ConnectMediaComponent(layoutManager.PIG);
                PIGInfoLayout.GetLayout().Show();
            }
        }

        ~PIGInfoViewModel()
        {
        }

        public void UpdatePIGWindow(ChannelItemData newData)
        {
            // when user change channel, UpdatePIGWindow is called. update pig info to new informations.
            Logger.Debug("");
            if (PIGInfoLayout == null)
            {
               Logger.Debug("PIGInfoLayout is null");
                // it is null, we just ignore
                return;
            }
            // Unhooking the old item before replacing the field stops it from raising events here.
            // When the same item is passed again, it is removed and re-added, so it never ends up
            // with two handlers.
            if(channelItemData is not null)
            {
                Logger.Debug($"Stop observing old channel: {channelItemData}");
                ChannelDataMonitor.Instance.Remove(channelItemData);
                channelItemData.PropertyChanged -= ChannelItemPropertyChanged;
            }
            channelItemData = newData;
            if(channelItemData is not null)
            {
                Logger.Debug($"Start observing new channel: {channelItemData}");
                ChannelDataMonitor.Instance.Add(channelItemData);
                // Subscribe to changes in the properties of each ChannelItemData instance
                channelItemData.PropertyChanged += ChannelItemPropertyChanged;

                // The icon is touched only for the Locked variant; for Normal it keeps whatever it
                // showed before. The icon itself follows IsLocked, not the variant: Locked with
                // IsLocked false shows BlankLock.
                if(UpdatePigInfoVariant() != LayoutManager.PIGInfoVariant.Normal)
                {
                    var lockImage = this.channelItemData.IsLocked ? CLResourceUtility.Resources.IconLock : CLResourceUtility.Resources.BlankLock;
                    Logger.Debug($"lockImage={lockImage}");
                    PIGInfoLayout.LockIcon.ResourceUrl = CLResourceUtility.GetCommonIcons(lockImage);
                }
            }
            
        }

        /// <summary>
        /// Reads the lock variant of the current channel and sends the matching event; callers must
        /// ensure channelItemData is not null. Any value other than LockVariant.Unlocked maps to
        /// Locked.
        /// </summary>
        private LayoutManager.PIGInfoVariant UpdatePigInfoVariant()
        {
            LockVariant lockVariant = channelItemData.GetLockVariant();
            Logger.Debug($"lockVariant={lockVariant}");

            if (lockVariant == LockVariant.Unlocked)
            {
                Logger.Debug("set variant Normal");
                EventManager.Instance.SendEvent(global::Tizen.TV.App.ChannelList.Common.Event.PIGInfoVariantChanged, LayoutManager.PIGInfoVariant.Normal);
                return LayoutManager.PIGInfoVariant.Normal;
            }

            Logger.Debug("set variant Locked");
            EventManager.Instance.SendEvent(global::Tizen.TV.App.ChannelList.Common.Event.PIGInfoVariantChanged, LayoutManager.PIGInfoVariant.Locked);
            return LayoutManager.PIGInfoVariant.Locked;
        }

        private void UpdateUIElements()
        {
        }

        protected void ChannelItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Logger.Debug($"e={e.PropertyName}, sender: {sender}");

            // Ensure sender is of expected type and is mine
            ChannelItemData channelItemData = sender as ChannelItemData;
            // The local variable shadows the field. The sender must be a ChannelItemData, and a
            // channel must currently be tracked.
            if (channelItemData == null || this.channelItemData == null)
            {
                Logger.Debug($"sender or mine is null, ignoring (s:{channelItemData}, m:{this.channelItemData})");
                return;
            }
            // Matching is by ServiceId, not by reference, so another instance for the same service
            // is still handled.
            if (channelItemData.ServiceId != this.channelItemData.ServiceId)
            {
                Logger.Debug($"sender different than mine, ignoring (s:{channelItemData}, m:{this.channelItemData})");
                return;
            }

            // Handle property changes
            if (e.PropertyName == "Title")
            {
                Logger.Debug("Updating Title = " + channelItemData.Title);
                UpdatePigInfoVariant();
            }
            else if (e.PropertyName == "ChannelName")
            {
                Logger.Debug("Updating ChannelName = " + channelItemData.ChannelName);
            }
            else if (e.PropertyName == "ChannelNumber")
            {
                Logger.Debug("Updating ChannelNumber = " + channelItemData.ChannelNumber);
            }
            else if (e.PropertyName == "LockedMode")
            {
                // The sender is passed rather than the field. Because the ServiceIds match, this
                // re-registers the item and re-applies the variant and lock icon, and tracking
                // moves to the sender instance if it differs.
                UpdatePIGWindow(channelItemData);
            }
        }
    }

}
