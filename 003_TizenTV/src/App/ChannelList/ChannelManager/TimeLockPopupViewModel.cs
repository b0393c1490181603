/*
 * Runs a popup that sets the time lock for one or more channels, using a three-row list of status,
 * start time and end time. CreatePopup needs a LockedMode. It builds the layout, calls LoadData to
 * fill each row's option list and selected index, and wires the row click handler. Clicking the
 * status row opens an option list, and the choice updates lockedMode and turns the time rows on or
 * off. Clicking a time row opens a time picker, and Return or Back stores the time as hour * 100 +
 * minute. OK sends start, end and mode in a confirmed event, and DisposePopup restores the TTS
 * read options saved at creation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Tizen.NUI;
using Tizen.NUI.Binding;
using TextResources = Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Prism.CH_Manager;
using LockedMode = Tizen.TV.Broadcast.TVService.Types.LockedMode;
using static Tizen.TV.FLUX.Component.ListOption;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// Button 0 is OK and button 1 is Cancel, matching the SetButtonText calls in CreatePopup and
    /// the two HandleOnButton overrides.
    /// </summary>
    internal class TimeLockPopupViewModel : CustomPopupViewModel
    {
        /// <summary>
        /// Row positions in the criteria list. They also index timeLockCriteria, selectedCriteria
        /// and criteriaNames, so all four must keep this order.
        /// </summary>
        private enum Criteria
        {
            Status = 0,
            StartTime,
            EndTime,
        };

        /// <summary>
        /// Its tuple result is passed whole to the OptionListView constructor when the status row
        /// opens.
        /// </summary>
        private delegate (ListOption, string) GetListOptionHandler(ListOptionVariant variant, ComponentBase parent);

        /// <summary>
        /// Sizes every per-row array and must equal the number of Criteria members and of
        /// criteriaNames entries.
        /// </summary>
        public const int TimeLockCriteriaCount = 3;

        /// <summary>
        /// Assigned only in CreatePopup, so row clicks depend on CreatePopup having run first.
        /// </summary>
        private GetListOptionHandler listOptionHandler { get; set; }
        private LayoutManager layoutManager { get; }

        private ObservableCollection<CriteriaListItemData>? criteriaList = null;
        private TimeLockPopupLayout? popupLayout = null;
        private TimePicker? timePicker = null;
        /// <summary>
        /// The list row that opened the time picker; focus is moved back to it when the picker
        /// closes.
        /// </summary>
        private Component? storedFocusedItem = null;

        private OptionListView? optionListView = null;
        /// <summary>
        /// For each row, the index chosen in that row's option list. For Status this equals
        /// (int)lockedMode; the time rows always use 0 because each holds a single entry.
        /// </summary>
        private int[] selectedCriteria = new int[TimeLockCriteriaCount];

        /// <summary>
        /// Per-row option lists built by LoadData. Status holds Off, Always and User at indices 0,
        /// 1 and 2, and each time row holds one entry with its formatted time.
        /// </summary>
        private List<SearchCriteria>?[] timeLockCriteria = new List<SearchCriteria>?[TimeLockCriteriaCount];

        /// <summary>
        /// The row clicked last. OnStatusOptionSelected and HandleTimePickerKeyEvent read it to
        /// know which row to update.
        /// </summary>
        private int currentOptionList = (int)Criteria.Status;

        /// <summary>
        /// Shown for the time rows when the mode is not fixed, and returned by TimeToString for
        /// out-of-range values.
        /// </summary>
        private const string TimeStringDefault = "00:00";
        /// <summary>
        /// Times are packed as hour * 100 + minute, e.g. 1430 for 14:30. They are seeded from the
        /// first channel and sent unchanged in TimeLockData unless a picker edits them.
        /// </summary>
        ushort startTime;
        ushort endTime;
        /// <summary>
        /// Comes from CreatePopup's argument, and later from the status choice by casting the
        /// option index. Casting straight between index and LockedMode makes list positions 0, 1
        /// and 2 stand for Off, Always and User.
        /// </summary>
        Tizen.TV.Broadcast.TVService.Types.LockedMode lockedMode;

        /// <summary>
        /// Row labels in Criteria order; also spoken through TTS together with a newly picked time.
        /// </summary>
        private readonly string[] criteriaNames = new string[] {
            TextResources.Resources.COM_SID_STATUS,
            TextResources.Resources.COM_SID_START_TIME,
            TextResources.Resources.COM_SID_END_TIME
        };

        /// <summary>
        /// The TTS read options that were active before the popup opened, saved in CreatePopup and
        /// written back in DisposePopup. Null means there is nothing to restore.
        /// </summary>
        private TTSLogic.ReadContentOption? callersReadContentOption = null;
        private TTSLogic.ReadContentSubOption? callersReadContentSubOption = null;

        private string textMessage = string.Empty;
        /// <summary>
        /// When true, the TTS text built in CreatePopup starts with a PIN-accepted announcement.
        /// </summary>
        bool afterUnlockingWithPin = false;

        public TimeLockPopupViewModel(LayoutManager layoutManager, ChannelItemData firstItem, int numOfChannelsToLock, bool afterUnlockingWithPin) :
        base(Event.OnCustomPopupCancel, Event.PopupTimeLockOKClicked)
        {
            this.layoutManager = layoutManager;
            this.afterUnlockingWithPin = afterUnlockingWithPin;
            storedFocusedItem = null;

            // The message depends on the channel count. One channel gives "number name". Two use
            // the one-other format with the name. Three or more pass the name and count minus one,
            // so locking 4 channels reports 3 others.
            if (numOfChannelsToLock > 2)
            {
                textMessage = string.Format(firstItem.ChannelNumber + " " + TextResources.Resources.TV_SID_HOTEL_MIX_A_AND_B_OTHERS, firstItem.ChannelName, numOfChannelsToLock - 1);
            }
            else if (numOfChannelsToLock > 1)
            {
                textMessage = string.Format(firstItem.ChannelNumber + " " + TextResources.Resources.TV_SID_HOTEL_MIX_AND_1_OTHER, firstItem.ChannelName);
            }
            else
            {
                textMessage = firstItem.ChannelNumber + " " + firstItem.ChannelName;
            }

            // Both times are taken from the first channel only, even when several channels are
            // locked.
            startTime = firstItem.LockedTimeStart;
            endTime = firstItem.LockedTimeEnd;

            Logger.Debug($"startTime: {startTime} endTime: {endTime}");
        }

        ~TimeLockPopupViewModel()
        {
            Logger.Debug("");
            Dispose();
        }

        public override void Dispose()
        {
            Logger.Debug("");
            DisposePopup();

            base.Dispose();
        }

        /// <summary>
        /// If additionalInformation is not a LockedMode, it logs an error and returns (null, null).
        /// The layout and its binding context are created before LoadData, because LoadData binds
        /// popupLayout.List and reads lockedMode.
        /// </summary>
        public override (Layout, PopupBase) CreatePopup(Layer popupLayer, object additionalInformation)
        {
            Logger.Debug("");

            if (additionalInformation is LockedMode mode)
            {
                listOptionHandler = layoutManager.MainLayout.GetListOption;
                Logger.Debug($"mode: {mode}");
                lockedMode = mode;
                popupLayout = new TimeLockPopupLayout(popupLayer, LayoutTypes.Frame);
                popupLayout.BindingContext = this;

                LoadData();

                popupLayout.PopupBottom.TitleText = TextResources.Resources.SID_LOCK;

                popupLayout.PopupBottom.MessageText = textMessage;
                // TTS text is "title, message, ", with the PIN-accepted prefix added below when
                // needed.
                TTSLogic.TimeLockChannelsText = popupLayout.PopupBottom.TitleText + ", " + popupLayout.PopupBottom.MessageText + ", ";
                if (afterUnlockingWithPin)
                {
                    TTSLogic.TimeLockChannelsText = TextResources.Resources.COM_SID_STAR + ", " + TextResources.Resources.COM_SID_PIN_ACCEPTED + " " + TTSLogic.TimeLockChannelsText;
                }

                popupLayout.PopupBottom.SetButtonText(0, TextResources.Resources.SID_OK);
                popupLayout.PopupBottom.SetButtonText(1, TextResources.Resources.SID_CANCEL);

                if (popupLayout.List is not null)
                {
                    popupLayout.List.ItemClickEvent += HandleItemClickedEvent;
                }

                // The caller's TTS modes are saved before switching to TimeLock and FirstEntry, so
                // DisposePopup can put them back.
                callersReadContentOption = TTSLogic.readContentOption;
                TTSLogic.readContentOption = TTSLogic.ReadContentOption.TimeLock;
                callersReadContentSubOption = TTSLogic.readContentSubOption;
                TTSLogic.readContentSubOption = TTSLogic.ReadContentSubOption.FirstEntry;

                return (popupLayout, popupLayout.PopupBottom);
            }
            else
            {
                Logger.Error("Can't create TimerLockPopup");

                return (null, null);
            }
        }

        /// <summary>
        /// The click handler is detached before the layout is disposed. Each step checks for null,
        /// so a repeated call only clears lists that are already empty.
        /// </summary>
        public override void DisposePopup()
        {
            Logger.Debug($"popupLayout='{popupLayout}', listOption='{optionListView}'");

            if (callersReadContentOption is not null)
            {
                TTSLogic.readContentOption = (TTSLogic.ReadContentOption)callersReadContentOption;
                callersReadContentOption = null;
            }
            if (callersReadContentSubOption is not null)
            {
                TTSLogic.readContentSubOption = (TTSLogic.ReadContentSubOption)callersReadContentSubOption;
                callersReadContentSubOption = null;
            }

            if (popupLayout is not null)
            {
                if (popupLayout.List is not null)
                {
                    popupLayout.List.ItemClickEvent -= HandleItemClickedEvent;
                }

                popupLayout.Dispose();
                popupLayout = null;
            }

            if (optionListView is not null)
            {
                optionListView.Dispose();
                optionListView = null;
            }
            criteriaList?.Clear();
            foreach (var criteriaItem in timeLockCriteria)
            {
                criteriaItem?.Clear();
            }

        }

        /// <summary>
        /// Packs the picker's hour and minute into one number, e.g. hour 9 and minute 5 give 905.
        /// </summary>
        private ushort GetPickerTime(TimePicker timePicker)
        {
            var hour = timePicker.Hour;
            return (ushort)((hour * 100) + timePicker.Minute);
        }

        /// <summary>
        /// Splits a packed time, e.g. 1430 gives (14, 30). The AM/PM part is always null.
        /// </summary>
        private (int hour, int minutes, string? AMPM) TimeToPickerTuple(ushort timeValue)
        {
            var (hour, minutes, AMPM) = ((ushort)(timeValue / 100), (ushort)(timeValue % 100), (string?)null);
            return ((int)hour, (int)minutes, AMPM);
        }

        /// <summary>
        /// Copies the names of the row's options into ItemData for optionListView, which the caller
        /// must create first. If the row's list is null, it logs and returns without setting data.
        /// </summary>
        private void BuildAndSetOptionListData(int optionListIndex)
        {
            Logger.Debug($"buildAndSetOptionListData({optionListIndex})");
            var optionList = timeLockCriteria[optionListIndex];
            if (optionList is null)
            {
                Logger.Error($"Option list is null");
                return;
            }

            List<ItemData> listOptionItemData = new List<ItemData>();

            foreach (SearchCriteria option in optionList)
            {
                Logger.Debug($"name={option.Name}");
                ItemData itemData = new ItemData()
                {
                    MainText = option.Name,
                };

                Logger.Debug("itemData.MainText=" + itemData.MainText);

                listOptionItemData.Add(itemData);
            }
            Logger.Debug($"listOptionItemData={listOptionItemData.Count}");

            optionListView!.SetDataList(listOptionItemData);
        }

        /// <summary>
        /// Only TextTileSingleLine rows react, and disabled rows are ignored. The status row opens
        /// an option list anchored to the clicked row. A time row opens a picker only when status
        /// index is TIMELOCK_TYPE_FIXED (User).
        /// </summary>
        private void HandleItemClickedEvent(object sender, ListBase.ItemClickEventArgs e)
        {
            Logger.Debug(e?.ItemIndex + ", " + e?.ItemView?.ChildCount);
            if (e?.ItemView is TextTileSingleLine itemView)
            {
                Logger.Debug("true");
                if (criteriaList![e.ItemIndex].IsDisabled)
                {
                    Logger.Debug($"Option is disabled");
                    return;
                }

                // Set before branching so the selection and key handlers update the right row.
                currentOptionList = e.ItemIndex;
                if (currentOptionList is (int)Criteria.Status)
                {
                    Logger.Debug($"currentOptionList={currentOptionList} selectedCriteria[{(int)Criteria.Status}]={selectedCriteria[(int)Criteria.Status]}");
                    // A new option list is built on each click, with the current status
                    // preselected and focused.
                    optionListView = new OptionListView(listOptionHandler(ListOptionVariant.Sort, itemView), (Component)itemView, true);
                    BuildAndSetOptionListData(currentOptionList);
                    var indexOfCurrent = selectedCriteria[currentOptionList];
                    Logger.Debug($"indexOfCurrent = {indexOfCurrent}");
                    optionListView.SetSelectedItemIndex(indexOfCurrent);
                    optionListView.SetFocusTo(indexOfCurrent);
                    optionListView.Selected += OnStatusOptionSelected;
                }
                else if (selectedCriteria[(int)Criteria.Status] == TIMELOCK_TYPE_FIXED)
                {
                    // Start or end time is chosen by row, and any other row index logs and
                    // returns.
                    ushort timeValue = 0;

                    if (currentOptionList is (int)Criteria.StartTime)
                    {
                        timeValue = startTime;
                    }
                    else if (currentOptionList is (int)Criteria.EndTime)
                    {
                        timeValue = endTime;
                    }
                    else
                    {
                        Logger.Error($"invalid currentOptionList: {currentOptionList}");
                        return;
                    }

                    // The picker is added to the popup's main layout, placed beside the row and
                    // loaded from the stored time. Its key handler is attached only if focus
                    // actually moves to it.
                    timePicker = new Component_P_TimePicker_01_8D693631()
                    {
                        Focusable = true,
                        Type = TimePicker.Types.AMPM,
                        UnitPosition = new Tizen.TV.FLUX.UnitPosition(-4, 0),
                    };

                    popupLayout!.MainLayout.Add(timePicker);

                    Common.Utils.UpdateTimePickerPosition(itemView, timePicker);

                    var time = TimeToPickerTuple(timeValue);
                    timePicker.Hour = time.hour;
                    timePicker.Minute = time.minutes;
                    timePicker.AMPM = time.AMPM;
                    storedFocusedItem = itemView;
                    if (FocusManager.Instance.SetCurrentFocusView(timePicker))
                    {
                        Logger.Debug("TimePicker focused ------------------------------");
                        timePicker.KeyEvent += HandleTimePickerKeyEvent;
                    }
                }
            }
            Logger.Debug("");
        }

        /// <summary>
        /// e is the chosen index in the status list. It records that index and its name, detaches
        /// from optionListView and drops it. For Status it sets lockedMode, e.g. index 2 gives
        /// (LockedMode)2 and turns the time rows on.
        /// </summary>
        private void OnStatusOptionSelected(object sender, uint e)
        {
            var selectedIndex = (int)e;
            var optionList = timeLockCriteria[currentOptionList];
            Logger.Debug($"SetSelectedOptionByIndex({currentOptionList},{selectedIndex}) name={optionList![selectedIndex].Name}");
            selectedCriteria[currentOptionList] = selectedIndex;
            criteriaList![currentOptionList].FieldValue = optionList[selectedIndex].Name;
            optionListView!.Selected -= OnStatusOptionSelected;
            optionListView = null;
            if (currentOptionList is (int)Criteria.Status)
            {
                lockedMode = (LockedMode)selectedIndex;
                AdjustEnableDisable();
            }
        }

        /// <summary>
        /// On key-down of Return or Back, both of which keep the edited value, it reads the time
        /// before disposing the picker. It removes the picker, refocuses the row, stores start or
        /// end, shows and speaks "label, time", and returns true to consume the key. Other keys
        /// return false.
        /// </summary>
        private bool HandleTimePickerKeyEvent(object source, Tizen.NUI.BaseComponents.View.KeyEventArgs e)
        {
            if (e.Key.State is Key.StateType.Down)
            {
                Logger.Info(e.Key.KeyPressedName ?? "");
                if (e.Key.KeyPressedName is "Return" or "XF86Back")
                {
                    if (source is TimePicker)
                    {
                        var timeValue = GetPickerTime(timePicker!);

                        popupLayout!.MainLayout.Remove(timePicker);
                        if (FocusManager.Instance.SetCurrentFocusView(storedFocusedItem))
                        {
                            Logger.Debug("timePickerParent focused");
                        }
                        timePicker!.KeyEvent -= HandleTimePickerKeyEvent;
                        timePicker.Dispose();
                        timePicker = null;

                        if (currentOptionList is (int)Criteria.StartTime)
                        {
                            startTime = timeValue;
                        }
                        else if (currentOptionList is (int)Criteria.EndTime)
                        {
                            endTime = timeValue;
                        }
                        else
                        {
                            Logger.Error($"invalid currentOptionList: {currentOptionList}");
                            return false;
                        }

                        var timeString = TimeToString(timeValue);
                        // The row's list is rebuilt to hold exactly one entry, so its selected
                        // index 0 stays valid.
                        timeLockCriteria[currentOptionList]!.Clear();
                        timeLockCriteria[currentOptionList]!.Add(new SearchCriteria(0, timeString));
                        criteriaList![currentOptionList].FieldValue = timeString;
                        Common.TTSManager.Instance.Speak(criteriaNames[currentOptionList] + ", " + timeString);

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// adjustEnable is true when the time rows must be disabled, meaning status is not
        /// TIMELOCK_TYPE_FIXED. Both the row data and the already loaded row views in group 0 are
        /// updated.
        /// </summary>
        private void AdjustEnableDisable()
        {
            var adjustEnable = !(selectedCriteria[(int)Criteria.Status] is TIMELOCK_TYPE_FIXED);
            criteriaList![(int)Criteria.StartTime].IsDisabled = adjustEnable;
            criteriaList![(int)Criteria.EndTime].IsDisabled = adjustEnable;

            if (popupLayout!.List is not null)
            {
                popupLayout.List.GetLoadedItemView(0, (int)Criteria.StartTime).Disabled = adjustEnable;
                popupLayout.List.GetLoadedItemView(0, (int)Criteria.EndTime).Disabled = adjustEnable;
            }
        }

        /// <summary>
        /// (int)lockedMode must be 0, 1 or 2, since it indexes the status options. Example: mode
        /// Always (1) with times 830 and 1700 shows "Always", "00:00", "00:00" and disables the
        /// time rows, while startTime stays 830 for OK. All rows start enabled, and
        /// AdjustEnableDisable at the end corrects that.
        /// </summary>
        private void LoadData()
        {
            for (int i = 0; i < TimeLockCriteriaCount; ++i)
            {
                timeLockCriteria[i] = new List<SearchCriteria>();
                selectedCriteria[i] = i is (int)Criteria.Status ? (int)lockedMode : 0;
            }

            criteriaList = new ObservableCollection<CriteriaListItemData>();

            int index = (int)Criteria.Status;
            timeLockCriteria[index]!.Clear();
            timeLockCriteria[index]?.Add(new SearchCriteria(TIMELOCK_TYPE_OFF, TextResources.Resources.SID_OFF));
            timeLockCriteria[index]?.Add(new SearchCriteria(TIMELOCK_TYPE_ALWAYS, TextResources.Resources.SID_ALWAYS));
            timeLockCriteria[index]?.Add(new SearchCriteria(TIMELOCK_TYPE_FIXED, TextResources.Resources.SID_USER));

            index = (int)Criteria.StartTime;
            timeLockCriteria[index]!.Clear();
            timeLockCriteria[index]?.Add(new SearchCriteria(0, (int)lockedMode == TIMELOCK_TYPE_FIXED ? TimeToString(startTime) : TimeStringDefault));

            index = (int)Criteria.EndTime;
            timeLockCriteria[index]!.Clear();
            timeLockCriteria[index]?.Add(new SearchCriteria(0, (int)lockedMode == TIMELOCK_TYPE_FIXED ? TimeToString(endTime) : TimeStringDefault));

            for (int i = 0; i < TimeLockCriteriaCount; ++i)
            {
                criteriaList.Add(new CriteriaListItemData(criteriaNames[i], timeLockCriteria[i]?[selectedCriteria[i]].Name, false));
            }

            // The bridge holds a reference to this view model and is set on the list before
            // ItemsSource.
            var itemBridge = new TimeLockItemBridge(this);

            if (popupLayout!.List is not null)
            {
                popupLayout.List.SetBridge(itemBridge);
                popupLayout.List.ItemsSource = criteriaList;
            }

            AdjustEnableDisable();
        }

        /// <summary>
        /// Sends the current start, end and mode as TimeLockData; the times are unchanged unless a
        /// picker edited them.
        /// </summary>
        protected override void HandleOnButton0(object eventData, object userData)
        {
            TimeLockData timeLock = new TimeLockData(startTime, endTime, lockedMode);
            Logger.Debug($"start: {timeLock.LockedTimeStart}, end:{timeLock.LockedTimeEnd}");
            EventManager.Instance.SendEvent(Event.PopupTimeLockConfirmed, timeLock);
        }

        /// <summary>
        /// Hides the popup without sending any event, so edits are discarded.
        /// </summary>
        protected override void HandleOnButton1(object eventData, object userData)
        {
            Logger.Debug("");
            ChannelManagerApp.PopupManager.Hide();
        }

        /// <summary>
        /// 905 gives "9:05" and 1430 gives "14:30", with the hour unpadded. An hour above 23 or a
        /// minute above 59, e.g. 2460, gives "00:00".
        /// </summary>
        private static string TimeToString(ushort nTime)
        {
            string strResult = TimeStringDefault;
     
            Logger.Debug($"time is {nTime}");

            ushort nHour = (ushort)(nTime / 100);
            ushort nMinute = (ushort)(nTime % 100);

            if ((nHour > 23) || (nMinute > 59))
            {
                return strResult;
            }

            strResult = $"{nHour}:{nMinute:D2}";
            Logger.Debug("time string is " + strResult);

            return strResult;
        }

        /// <summary>
        /// Focuses group 0, item 0, which is the status row. It does nothing before CreatePopup.
        /// </summary>
        internal void SetFocus()
        {
            Logger.Debug("");
            if (popupLayout is not null)
            {
                popupLayout.List?.SetFocusTo(0, 0);
            }
        }

        /// <summary>
        /// These equal the status list indices and are compared with selectedCriteria and
        /// (int)lockedMode.
        /// </summary>
        internal const int TIMELOCK_TYPE_OFF = 0;
        internal const int TIMELOCK_TYPE_ALWAYS = 1;
        internal const int TIMELOCK_TYPE_FIXED = 2;
    }

    /// <summary>
    /// List bridge that only keeps a reference to the view model; LoadData sets it on the popup
    /// list.
    /// </summary>
    internal class TimeLockItemBridge : BindableBridge
    {
        internal TimeLockPopupViewModel? model = null;

        public TimeLockItemBridge(TimeLockPopupViewModel timeLockPopupViewModel)
        {
            model = timeLockPopupViewModel;
        }
    }
    
}
