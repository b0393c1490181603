/*
 * Builds and runs a channel-copy popup. The popup lists every channel number up to the maximum,
 * shows existing channels by name and free numbers as empty rows, and copies the checked channels
 * of the shared channel list to the clicked number. CreatePopup releases any earlier popup, loads
 * the message and rows, then saves and overrides the static TTSLogic reading options, which
 * DisposePopup writes back. A row click runs CopyChannel, which shifts channels occupying the
 * target range upward and commits that shift. It then copies the checked channels, deletes any
 * pushed past the maximum, reloads the list and hides the popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.NUI.Components;
using Tizen.Applications;

using Tizen.TV.App.ChannelList.Common;
using TextResources = Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources;
using Tizen.TV.FLUX.Component;

using Tizen.TV.Application.Utility;

using Tizen.TV.Application.Window;
using Tizen.TV.Broadcast.TVService;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class CopyPopupViewModel : CustomPopupViewModel
    {
        private ChannelListViewModel channelListViewModel;
        private ChannelListViewModel CLModel
        {
            get
            {
                return channelListViewModel;
            }
        }

        private CopyPopupLayout popupLayout = null;
        private ObservableCollection<CustomDataItem> items = new ObservableCollection<CustomDataItem>();
        /// <summary>
        /// Starts as the number of checked channels and is lowered by CopyChannel when the copy
        /// would run past MAX_RCN_VALUE; the lowered value is then used for the spoken copy count
        /// and for the reorder check in UpdateEditedChannelList.
        /// </summary>
        private int numOfChannelsToEdit; // not necessarily the same as number of checkedItems

        public int NumOfChannelsToEdit
        {
            get
            {
                return numOfChannelsToEdit;
            }
        }

        /// <summary>
        /// Values of the static TTSLogic options saved by StoreTTSContext; null means nothing is
        /// waiting to be restored, so RestoreTTSContext writes each value back at most once.
        /// </summary>
        private TTSLogic.ReadContentOption? callersReadContentOption = null;
        private TTSLogic.ReadContentSubOption? callersReadContentSubOption = null;

        /// <summary>
        /// One popup row: either a free channel number with no item data, or an existing channel,
        /// exposed to the list as Text1 (number) and Text2 (name).
        /// </summary>
        internal class CustomDataItem : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;
            /// <summary>
            /// Re-raises a ChannelName change of the wrapped channel as a Text2 change so the bound
            /// name label refreshes.
            /// </summary>
            private void DataItemPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if(e.PropertyName == "ChannelName")
                {
                    NotifyPropertyChanged("Text2");
                }
            }

            public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }

            int number;
            public string Text1
            {
                get
                {
                    if (itemData == null)
                    {
                        return number.ToString();
                    }

                    return itemData.ChannelNumber;
                }
            }
            /// <summary>
            /// Free numbers show the empty-slot resource text instead of a channel name.
            /// </summary>
            public string Text2
            {
                get
                {
                    if (itemData == null)
                    {
                        return TextResources.Resources.TV_SID_EMPTY;
                    }

                    return itemData.ChannelName;
                }
            }
            /// <summary>
            /// The number this row stands for; CopyChannel uses it as the copy target, also for
            /// rows that hold an existing channel.
            /// </summary>
            public int Major
            {
                get
                {
                    return number;
                }
            }

            ChannelItemData itemData = null;

            public CustomDataItem(int number)
            {
                this.number = number;
            }
            /// <summary>
            /// itemData must not be null, since its PropertyChanged event is subscribed
            /// immediately.
            /// </summary>
            public CustomDataItem(int number, ChannelItemData itemData)
            {
                this.number = number;
                this.itemData = itemData;
                this.itemData.PropertyChanged += DataItemPropertyChanged;
            }

            /// <summary>
            /// Detaches from the wrapped channel's PropertyChanged event when this row is
            /// finalized.
            /// </summary>
            ~CustomDataItem()
            {
                if (itemData != null)
                {
                    itemData.PropertyChanged -= DataItemPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Only channelListViewModel is kept; base() registers both button handlers with
        /// Event.NotDefined.
        /// </summary>
        public CopyPopupViewModel(ChannelListViewModel channelListViewModel,
            CategoryViewModel categoryViewModel) : base()
        {
            Logger.Debug("");
            this.channelListViewModel = channelListViewModel;
        }

        /// <summary>
        /// The base Dispose unregisters the button handlers first; DisposePopup then restores the
        /// TTS options and releases the layout.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Logger.Debug("");
            DisposePopup();
            Logger.Debug("END");
        }

        /// <summary>
        /// Returns the value given to the base constructor, which for this class is
        /// Event.NotDefined.
        /// </summary>
        public override Event Button0Event
        {
            get
            {
                return button0Event;
            }
        }

        public override Event Button1Event
        {
            get
            {
                return Event.NotDefined;
            }
        }

        public override (Layout, PopupBase) CreatePopup(Layer popupLayer,
            object additionalInformation = null)
        {
            Logger.Debug("");
            // Releasing the earlier layout here keeps at most one CopyPopupLayout and one
            // ItemClickEvent subscription alive at a time.
            this.DisposePopup();
            popupLayout = new CopyPopupLayout(popupLayer,
                LayoutTypes.Frame, isDoubleLine: false);
            popupLayout.BindingContext = this;
            // LoadData writes MessageText and ItemsSource on popupLayout, so it must run after the
            // layout exists and before the TTS text below reads MessageText.
            this.LoadData();

            popupLayout.Popup.FocusedButtonIndex = 1;

            // Popup Title
            popupLayout.Popup.TitleText = TextResources.Resources.TV_SID_COPY_CHANNEL;

            // Copied channel(s) text will be read out at the AccessibilityFocusListener,
            // when the Popup gets an accessibility focus.
            TTSLogic.CopiedChannelsText = popupLayout.Popup.TitleText
                + ", " + popupLayout.Popup.MessageText + ", ";

            // Popup Button
            popupLayout.Popup.SetButtonText(0, TextResources.Resources.SID_CANCEL);

            popupLayout.List.ItemClickEvent += HandleItemClick;

            // CreatePopup keeps StoreTTSContext paired with RestoreTTSContext by calling
            // DisposePopup first; a second store without a restore would overwrite the saved
            // caller values with CopyChannels and FirstEntry.
            StoreTTSContext();
            return (popupLayout, popupLayout.Popup);
        }


        public override void DisposePopup()
        {
            Logger.Debug($"popupLayout='{popupLayout}'");
            // Restores the saved values once, including at the start of CreatePopup, so values
            // saved earlier and not yet restored are written back before they are saved again.
            RestoreTTSContext();
            if (popupLayout != null)
            {
                popupLayout.List.ItemClickEvent -= HandleItemClick;
                popupLayout.Dispose();
                popupLayout = null;
                // Rows are cleared only when a layout existed; SetItems clears them again on the
                // next load anyway.
                items.Clear();
            }
        }
        private void StoreTTSContext()
        {
            this.callersReadContentOption = TTSLogic.readContentOption;
            TTSLogic.readContentOption = TTSLogic.ReadContentOption.CopyChannels;

            this.callersReadContentSubOption = TTSLogic.readContentSubOption;
            TTSLogic.readContentSubOption = TTSLogic.ReadContentSubOption.FirstEntry;
        }

        private void RestoreTTSContext()
        {
            if (this.callersReadContentOption.HasValue == true)
            {
                TTSLogic.readContentOption = this.callersReadContentOption.Value;
                this.callersReadContentOption = null;
            }

            if (this.callersReadContentSubOption.HasValue == true)
            {
                TTSLogic.readContentSubOption = this.callersReadContentSubOption.Value;
                this.callersReadContentSubOption = null;
            }
        }

        private void LoadData()
        {
            Logger.Debug("");
            // The checked count feeds both the popup message and TTSLogic.NumOfChannelsToCopy.
            TTSLogic.NumOfChannelsToCopy = numOfChannelsToEdit = CLModel.CheckedItems.Count;
            Logger.Debug($"numOfChannelsToEdit: {numOfChannelsToEdit}");

            // channels in CheckedItems may not be in order of channel numbers,
            // but channels in ChannelItems are.
            ChannelItemData item = CLModel.ChannelItems[CLModel.CheckedItems.Min];
            string firstSelChanNo = item.ChannelName;

            string messageText;
            // Every message starts with the first checked channel's number: with four checked
            // channels the "others" format gets that channel's name and 3, with two the "and 1
            // other" format gets only the name, and one channel shows just number and name.
            if (numOfChannelsToEdit > 2)
                messageText = string.Format($"{item.ChannelNumber} " + TextResources.Resources.TV_SID_HOTEL_MIX_A_AND_B_OTHERS, item.ChannelName, numOfChannelsToEdit - 1);
            else if (numOfChannelsToEdit > 1)
                messageText = string.Format($"{item.ChannelNumber} " + TextResources.Resources.TV_SID_HOTEL_MIX_AND_1_OTHER, item.ChannelName);
            else
                messageText = $"{ item.ChannelNumber} " + item.ChannelName;

            popupLayout.Popup.MessageText = messageText;

            SetItems();
            Logger.Debug("");
            popupLayout.List.ItemsSource = items;
        }

        /// <summary>
        /// Relies on ChannelItems being in ascending number order; gap rows are counted from
        /// prevChannel, which starts at 0, so free numbers begin at 1. Example with MAX_RCN_VALUE
        /// taken as 7 and channels 2 and 5: rows are 1 (empty), 2, 3 and 4 (empty), 5, 6 and 7
        /// (empty).
        /// </summary>
        private void SetItems()
        {
            Logger.Debug("");
            items.Clear();
            int maxRcn = ChannelListUtils.MAX_RCN_VALUE;
            int minRcn = ChannelListUtils.MIN_RCN_VALUE;
            int prevChannel = 0;
            foreach(var item in CLModel.ChannelItems)
            {
                int item_major = (int)item.Major;
                // Channels below MIN_RCN_VALUE get no row and do not advance prevChannel.
                if (item_major < minRcn)
                {
                    Logger.Debug($"channel number {item_major} less than min rcn {prevChannel}");
                }
                else if (item_major > maxRcn)
                {
                    Logger.Debug($"channel number{item_major} larger than max rcn {maxRcn}");
                    // Since we do not want to display items with numbers larger than maxRcn
                    // no need to add more channels. Exit.
                    break;
                }
                else
                {
                    // Two channels sharing a number give a difference of 0, so both get rows with
                    // no empty rows between them.
                    if (item_major - prevChannel > 1)
                    {
                        Logger.Debug("");

                        for (int i = prevChannel + 1; i < item_major; i++)
                        {
                            Logger.Debug("");
                            CustomDataItem itemDataCh = new CustomDataItem(i);
                            items.Add(itemDataCh);
                        }
                    }
                    Logger.Debug($"{item_major} {item}");
                    CustomDataItem channelItem = new CustomDataItem(item_major, item);
                    items.Add(channelItem);

                    prevChannel = item_major;
                }
            }
            // Pads the tail with empty rows up to MAX_RCN_VALUE inclusive; if the last listed
            // channel already sits at the maximum, nothing is added.
            if (maxRcn - prevChannel > 0)
            {
                for (int i = prevChannel + 1; i <= maxRcn; i++)
                {
                    string number = i.ToString();

                    CustomDataItem channelItem = new CustomDataItem(i);
                    items.Add(channelItem);
                }
            }
        }

        /// <summary>
        /// The clicked row's Major, not its list index, becomes the copy target.
        /// </summary>
        private void HandleItemClick(object sender, ListBase.ItemClickEventArgs e)
        {
            Logger.Debug($"Item clicked {e.ItemIndex} number: {items[e.ItemIndex].Major}");
            List<ulong> selectedChannels = new List<ulong>();
            foreach (var ch in CLModel.CheckedItems)
            {
                Logger.Debug("channel " + CLModel.ChannelItems[ch].ChannelNumber + " to be copied");
                selectedChannels.Add(CLModel.ChannelItems[ch].ServiceId);
            }

            CopyChannel(items[e.ItemIndex].Major);
        }

        private void CopyChannel(int nMajor)
        {
            Logger.Debug($"Prepare to copy channel to {nMajor}");
            if (CLModel.CheckedItems.Count == 0)
            {
                Logger.Error("no selected item");
                return;
            }

            if (CLModel.CheckedItems.Min >= CLModel.ChannelItems.Count)
            {
                Logger.Error("channel to be copied is NULL");
                return;
            }

            ChannelItemData startChannelData = CLModel.ChannelItems[CLModel.CheckedItems.Min];

            // Continues only when the target number passes IsValidAstraChannel and the first
            // checked channel's number does not.
            if (!ChannelUtils.IsValidAstraChannel(nMajor)
                    || ChannelUtils.IsValidAstraChannel((int)startChannelData.Major))
            {
                Logger.Error($"cannot copy channel {startChannelData.Major} to {nMajor}");
                return;
            }

            int nNumberOfChannelsToEdit = numOfChannelsToEdit;
            // if user select [5, 6, 7] to copy, then copy to 98 should only move 5 and 6
            if (nMajor + nNumberOfChannelsToEdit - 1 > ChannelListUtils.MAX_RCN_VALUE)
            {
                // The count becomes MAX_RCN_VALUE - nMajor + 1, so the last copy lands exactly on
                // MAX_RCN_VALUE; storing it in numOfChannelsToEdit carries the reduced count into
                // the TTS output and the reorder check.
                nNumberOfChannelsToEdit -= nMajor + nNumberOfChannelsToEdit - ChannelListUtils.MAX_RCN_VALUE - 1;
                numOfChannelsToEdit = nNumberOfChannelsToEdit;
                Logger.Info($"numOfChannelsToEdit: {numOfChannelsToEdit}");
                Logger.Debug($"selected number of channels exceeds copy range. [{nNumberOfChannelsToEdit}] channels will be copied till channel number [{ChannelListUtils.MAX_RCN_VALUE}] only");
            }
            // find channels to be shift. firstly find channel in same number has exist
            bool findChannel = false;
            // Leaves index on the first channel numbered at or above nMajor; findChannel is set
            // only when that channel lies inside nMajor .. nMajor + count - 1, meaning something
            // must move out of the way.
            int index = 0;
            while (index < CLModel.ChannelItems.Count)
            {
                int itemMajor = (int)CLModel.ChannelItems[index].Major;
                if (CLModel.ChannelItems[index].Major >= nMajor)
                {
                    if (itemMajor == nMajor || itemMajor < nMajor + nNumberOfChannelsToEdit)
                    {
                        Logger.Debug($"find channel {itemMajor}");
                        findChannel = true;
                        break;
                    }
                    else
                    {
                        // cannot find anyone
                        Logger.Error($"cannot find channel {nMajor}");
                        break;
                    }
                }
                index++;
            }

            List<ulong> shiftChannelToDelete = new List<ulong>();
            // Sentinel for Math.Min; it stays unchanged only when no channel is queued for
            // deletion, and then DeleteChannels is not called.
            int topDelMajor = 9999;
            if (findChannel)
            {
                Logger.Debug("");
                ChannelChangeList channelChangeList = new ChannelChangeList();
                int expectedChMajor = nMajor;
                // Each channel is pushed up by the count, and the push goes on only while the next
                // channel would collide. Example copying two channels to 10 with channels at 10,
                // 11, 13 and 20: 10 goes to 12, 11 to 13 and 13 to 14, then the loop stops at 20
                // because 20 exceeds 13 + 2 - 1.
                for (; index < CLModel.ChannelItems.Count; index++)
                {
                    int itemMajor = (int)CLModel.ChannelItems[index].Major;
                    if (itemMajor > expectedChMajor + nNumberOfChannelsToEdit - 1)
                    {
                        Logger.Debug($"channel number [{itemMajor}], expected [{expectedChMajor}], not continuous, so no need to shift, end loop");
                        break;
                    }
                    else if (itemMajor > ChannelListUtils.MAX_RCN_VALUE)
                    {
                        Logger.Debug($"current channel number [{itemMajor}] is greater than [{ChannelListUtils.MAX_RCN_VALUE}], end loop");
                        break;
                    }
                    else if (expectedChMajor + nNumberOfChannelsToEdit > ChannelListUtils.MAX_RCN_VALUE)
                    {
                        Logger.Debug($"channel number is [{itemMajor}], need to be deleted");
                        shiftChannelToDelete.Add(CLModel.ChannelItems[index].ServiceId);
                        topDelMajor = Math.Min(CLModel.ChannelItems[index].Major, topDelMajor);
                    }
                    Logger.Error($"Change major from {CLModel.ChannelItems[index].Major} to {expectedChMajor + nNumberOfChannelsToEdit}");
                    CLModel.ChannelItems[index].Major = (ushort)(expectedChMajor + nNumberOfChannelsToEdit);
                    channelChangeList.Append(CLModel.ChannelItems[index], ChannelChangeList.UpdateMajor.No);
                    expectedChMajor++;
                }
                // The shift is committed before CopyChannels runs, so the copies are made after
                // the target numbers have been vacated.
                UpdateEditedChannelList(channelChangeList);
            }

            List<ulong> expectedChToCopy = new List<ulong>();
            // Sorting the checked indices picks the lowest-numbered channels, since ChannelItems
            // is ordered, and only the possibly reduced count is taken; ServiceIds are read after
            // renumbering, which changed only Major.
            foreach (var ch in CLModel.CheckedItems.OrderBy(c => c).Take(nNumberOfChannelsToEdit))
            {
                expectedChToCopy.Add(CLModel.ChannelItems[ch].ServiceId);
            }
            TVSUtil.CopyChannels(expectedChToCopy, nMajor);

            // After the copy, either the queued channels are deleted or, when none were queued, a
            // CategoryChanged event for the all-channels category is sent.
            if (shiftChannelToDelete.Count > 0)
            {
                TVSUtil.DeleteChannels(shiftChannelToDelete, topDelMajor);
            }
            else
            {
                EventManager.Instance.SendEvent(Event.CategoryChanged, new CategoryEventArgs(Category.CategoryAll));
            }

            // ChannelItems[0] below is read after this reload, so it is the first channel of the
            // refreshed list.
            CLModel.LoadChannels(true);

            // inform Channel Copy Fcn
            EventManager.Instance.SendEvent(Event.ChannelsCopied, null);

            if (CLModel.ChannelItems.Count > 0)
            {
                ChannelManagerApp.PopupManager.Hide();

                if (ChannelManagerApp.LayoutManager != null)
                {
                    var clView = ChannelManagerApp.LayoutManager.ChannelListView;

                    if (clView != null)
                    {
                        clView.SetFocusTo(0, 0);
                        FocusManager.Instance.SetCurrentFocusView(clView);

                        // Speak number and name of the first channel.
                        TTSLogic.NumOfChannelsCopied = numOfChannelsToEdit; // This value will be referred in the TTS.
                        Logger.Debug($"Set TTSLogic.NumOfChannelsCopied to {TTSLogic.NumOfChannelsCopied}");

                        TTSManager.Instance.Speak(TTSLogic.ChannelItemText(CLModel.ChannelItems[0], true));
                        // Reset right after speaking so that later TTS output of channel items
                        // does not include a copy count.
                        TTSLogic.NumOfChannelsCopied = 0;
                    }
                }
            }
            else
            {
                ChannelManagerApp.PopupManager.Hide();
            }
        }

        /// <summary>
        /// Writes all shifted channels in one UpdateServiceList call; if the service cannot be
        /// created, nothing is written and the reorder check below is skipped too.
        /// </summary>
        private void UpdateEditedChannelList(ChannelChangeList changelist)
        {
            using (var service = TVServiceAPI.Instance().CreateService())
            {
                if (service == null)
                {
                    Logger.Error("Create Service failed");
                    return;
                }

                if (service.UpdateServiceList(changelist.ChangedServiceData) > 0)
                {
                    Logger.Info($"update services successfully.");
                }
            }

            // Reordering from the change list's StartMajor runs only when numOfChannelsToEdit is
            // zero or less.
            if (numOfChannelsToEdit > 0)
            {
                Logger.Info($"No need to check for reorder services");
            }
            else
            {
                Logger.Info($"ReorderDigitalServiceIfNeeded: {changelist.StartMajor}");
                TVSUtil.ReorderDigitalServiceIfNeeded(changelist.StartMajor);
            }
        }

        internal void ShowPopup()
        {
            Logger.Debug("");
            ChannelManagerApp.PopupManager.CreateCustomPopup(this);
            ChannelManagerApp.PopupManager.Show();
            // popupLayout is set only in CreatePopup, so this line needs the PopupManager calls
            // above to have invoked it; otherwise popupLayout is null here.
            this.popupLayout.List.SetFocusTo(0, 0);

            Logger.Debug("");
        }

        internal void HidePopup()
        {
            Logger.Debug("");
            ChannelManagerApp.PopupManager.Hide();
            Logger.Debug("");
        }


    }
}
