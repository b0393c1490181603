/*
 * Backs a quick-setting item that cycles the TV picture size through the aspect ratios the current
 * source allows. GenerateElements reads the current size and the set of allowed sizes, then builds
 * one Element per allowed size and points CurrentElement at the current one. It reads from config
 * strings when the media player is in front, and from the TV service video control otherwise.
 * Selecting the item advances currentIndex and writes the next size back through the same two
 * paths. Config, enable and PictureSizeChanged notifications all lead to UpdateCurrentElement,
 * which uses a timer to merge bursts of notifications into at most one extra rebuild.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Component = Tizen.TV.Service.CoBA.Core.Component;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>
    /// Implements the listener interfaces so that one instance receives config, signal, enable and
    /// timer callbacks, and each of them ends in a rebuild or an enable update.
    /// </summary>
    public sealed class CompSettingPictureSize
        : CompSettingAcceleratorBase,
        IConfigIntListener,
        IConfigStrListener,
        ITvsSignalListener,
        IEnableListener,
        ITimer,
        IAdditionalConfigIntListener
    {
        /// <summary>
        /// Hides the base CLASS_ID and is passed to the base constructor to identify this
        /// component.
        /// </summary>
        public new static readonly string CLASS_ID = "s/setting.layer.picturesize";
        /// <summary>
        /// Passed to GetTimer in Run; this is the window in which further update requests are
        /// merged into one.
        /// </summary>
        private static readonly uint TIMER_UPDATE_DELAY = 800;
        private CSTimer updateTimer = null;
        /// <summary>
        /// Set when an immediate rebuild starts the timer, and cleared only in OnTimer.
        /// </summary>
        private bool timerInProgress = false;
        /// <summary>
        /// Records that at least one more notification arrived while the timer was running, so
        /// OnTimer must rebuild once more.
        /// </summary>
        private bool updateRequested = false;

        /// <summary>
        /// The numeric values matter: SetPictureSize and CheckPictureSize cast them straight to
        /// PictureSizeType, and the media-player config int is cast straight to this enum.
        /// Enum.GetValues returns the members in value order (0, 2, 3, 4, 15), and that order
        /// becomes the toggle order.
        /// </summary>
        private enum PictureSize
        {
            Ratio16x9 = 0,
            Custom = 2,
            Ratio4x3 = 3,
            Ratio21x9 = 4,
            Ratio32x9 = 15
        }

        /// <summary>
        /// Pairs each offered size with the Element shown for it, so that an index resolves to both
        /// the UI item and the value to write.
        /// </summary>
        private struct PictureSizeData
        {
            public PictureSize pictureSize;
            public Element element;
        }

        /// <summary>
        /// Keys run 0..n-1 in insertion order and match the indices of Elements, which lets
        /// currentIndex address both.
        /// </summary>
        private Dictionary<int, PictureSizeData> pictureSizeData = new();

        // This is for ui data binding
        private Dictionary<PictureSize, ResourcePictureSize.UIType> pictureSizeUiData = new();

        // This is for configurable enable data
        private Dictionary<PictureSize, bool> pictureSizeEnableData = new();

        // This is for 'PictureSizeChanged' event
        private Dictionary<PictureSize, string> pictureSizePayloadData = new();

        // This is for current picture size display
        private int currentIndex = 0;

        /// <summary>
        /// Guards the PictureSizeChanged subscription so that Subscribe and Unsubscribe each run at
        /// most once per state change.
        /// </summary>
        private bool flagRegisterPictureSizeChanged = false;

        /// <summary>
        /// With useCache set, no elements are built here; they are built later by an update.
        /// </summary>
        public CompSettingPictureSize(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            InitializePictureSizeUiData();
            InitializePictureSizePayloadData();
            InitializePictureSizeEnableData();

            if (useCache == false)
            {
                GenerateElements();
            }
        }

        /// <summary>
        /// The timer must exist before UpdateCurrentElement runs, because that method calls Start
        /// and Stop on it.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            try
            {
                updateTimer = BPIFactory.GetInstance().GetLibrary().GetTimer(TIMER_UPDATE_DELAY);
                updateTimer.SetHandler(this);
            }
            catch (Exception e)
            {
                FSLogger.Error($"Can't create timer {e.Message}");
            }

            if (useCache == false)
            {
                RegisterUpdateHandler();
            }
        }

        /// <summary>
        /// Unregisters only on the non-cache path, which mirrors the registration that Run made.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();

            if (useCache == false)
            {
                UnregisterUpdateHandler();
            }
        }

        /// <summary>
        /// Passing force as false skips UpdateEnable. UpdateByOnShow does this because it runs its
        /// own refresh right after.
        /// </summary>
        private void RegisterUpdateHandler(bool force = true)
        {
            FSLogger.Debug();
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(CompSettingCommon.VCONF_HOME_SETTING_CHANGED, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.VPixelDisplayMode, this);
            FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.CurrentPage, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.IntColonIntPictureSizeList, this); // for Video
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.IntColonIntPictureSizeListFromPageList, this); // for My Content
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.PictureSizeType, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.PICTURE_SIZE_MENU_ID, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.PICTURE_SIZE_VIDEO, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.PICTURE_SIZE_MYCONTENTS_VIDEO, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.PICTURE_SIZE_PHOTO, this);
            Singleton<CompSettingEnableChecker>.GetInstance().RegisterEnableChanged(CompSettingEnableChecker.PICTURE_SIZE_MYCONTENTS_PHOTO, this);
            // Goes through the flag guard, so a repeated registration does not subscribe twice.
            RegisterPicutreSizeChanged();
            if (force == true)
            {
                UpdateEnable();
            }
        }

        private void UnregisterUpdateHandler()
        {
            FSLogger.Debug();
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(CompSettingCommon.VCONF_HOME_SETTING_CHANGED, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.VPixelDisplayMode, this);
            FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.CurrentPage, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.IntColonIntPictureSizeList, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.IntColonIntPictureSizeListFromPageList, this); // for My Content
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.PictureSizeType, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.PICTURE_SIZE_MENU_ID, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.PICTURE_SIZE_VIDEO, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.PICTURE_SIZE_MYCONTENTS_VIDEO, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.PICTURE_SIZE_PHOTO, this);
            Singleton<CompSettingEnableChecker>.GetInstance().UnregisterEnableChanged(CompSettingEnableChecker.PICTURE_SIZE_MYCONTENTS_PHOTO, this);
            UnRegisterPictureSizeChanged();
        }

        /// <summary>
        /// Idempotent: it does nothing when the subscription is already active.
        /// </summary>
        private void RegisterPicutreSizeChanged()
        {
            if (flagRegisterPictureSizeChanged == false)
            {
                Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(SignalType.PictureSizeChanged, this);
                flagRegisterPictureSizeChanged = true;
            }
        }

        private void UnRegisterPictureSizeChanged()
        {
            if (flagRegisterPictureSizeChanged == true)
            {
                Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(SignalType.PictureSizeChanged, this);
                flagRegisterPictureSizeChanged = false;
            }
        }

        /// <summary>
        /// While focused, the item stops reacting to PictureSizeChanged. Its own toggle refreshes
        /// CurrentElement directly in ToggleCurrentElement.
        /// </summary>
        public override void OnFocused(Element element)
        {
            FSLogger.Debug($"OnFocused flagRegisterPictureSizeChanged: {(flagRegisterPictureSizeChanged ? "T" : "F")}");
            base.OnFocused(element);

            UnRegisterPictureSizeChanged();
        }

        public override void OnUnfocused(Element element)
        {
            FSLogger.Debug($"OnUnfocused flagRegisterPictureSizeChanged: {(flagRegisterPictureSizeChanged ? "T" : "F")}");
            base.OnUnfocused(element);

            RegisterPicutreSizeChanged(); // Always This componet is not focused, It need to detect PictureSizeChanged
        }

        /// <summary>
        /// On the cached path the listeners are registered here for the first time, and then a
        /// refresh runs. Clearing useCache makes later OnSelected and OnExit calls take the
        /// non-cache branch.
        /// </summary>
        public override void UpdateByOnShow()
        {
            FSLogger.Debug();
            if (useCache == true)
            {
                RegisterUpdateHandler(false);
            }
            UpdateCurrentElement();
            useCache = false;

            base.UpdateByOnShow();
        }

        /// <summary>
        /// Ignores every signal except PictureSizeChanged.
        /// </summary>
        public void OnTvsSignalReceived(SignalType signal)
        {
            if (signal != SignalType.PictureSizeChanged)
            {
                return;
            }
            UpdateCurrentElement();
        }

        /// <summary>
        /// Any watched int key triggers a full refresh. The changed value is only logged.
        /// </summary>
        public void OnChange(FSConfigAdapter.IntKey key, int changedValue) // from TVS
        {
            FSLogger.Debug($"key: {FSLogger.GetEnumName(key)} /changedValue: {changedValue}");
            UpdateCurrentElement();
        }

        /// <summary>
        /// Any watched string key, such as the media player's list or its type, triggers the same
        /// full refresh. The value is only logged.
        /// </summary>
        public void OnChange(FSConfigAdapter.StrKey key, string changedValue) // from MMPlayer
        {
            FSLogger.Debug($"key: {FSLogger.GetEnumName(key)} /changedValue: {changedValue}");
            UpdateCurrentElement();
        }

        /// <summary>
        /// TogglePictureSize moves currentIndex and writes the new size. Elements must still match
        /// pictureSizeData index for index so that the same index selects the right element.
        /// </summary>
        private void ToggleCurrentElement()
        {
            TogglePictureSize();
            CurrentElement = Elements[currentIndex];
            UpdateItem();
        }

        /// <summary>
        /// Merges bursts of notifications. The first one starts the timer and rebuilds at once. A
        /// second one that arrives before the timer fires sets updateRequested and restarts the
        /// timer, and when the timer fires OnTimer runs a single rebuild and clears both flags.
        /// </summary>
        private void UpdateCurrentElement()
        {
            // While the quick setting is not shown, nothing is rebuilt and no timer starts.
            if (CompSettingCommon.QuickSettingShowState() == false)
            {
                return;
            }

            FSLogger.Debug($"timerInProgress:{(timerInProgress ? "T" : "F")}");
            if (timerInProgress == true)
            {
                updateRequested = true;
                updateTimer.Stop(true);
                updateTimer.Start();
            }
            else
            {
                updateTimer.Start();
                timerInProgress = true;
                UpdateAsync();
            }
        }

        /// <summary>
        /// Builds the elements first, then reapplies the menu enable state to the component.
        /// </summary>
        private void UpdateAsync()
        {
            GenerateElements();
            UpdateEnable();
        }

        /// <summary>
        /// Factory that creates a new instance under the given parent.
        /// </summary>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSettingPictureSize(parent, instanceId);
        }

        public override string VoiceSelectCommandSid() => "COM_SID_PICTURE_SIZE";

        /// <summary>
        /// The base handling runs first. Nothing toggles when ShowDisableInfomation returns true or
        /// while cached data is still in use, and the KPI select is sent only after a real toggle.
        /// </summary>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            if (PictureSizeCommon.ShowDisableInfomation() == true)
            {
                return;
            }

            if (useCache == true)
            {
                return;
            }
            ToggleCurrentElement();
            KPIManager.SendSelect(this);
        }

        /// <summary>
        /// Maps the size read now to a short tag. A value outside the listed cases is logged and
        /// yields "n".
        /// </summary>
        public override string AcceleratorInfo()
        {
            PictureSize pictureSize = CurrentPictureSize();
            switch (pictureSize)
            {
                case PictureSize.Custom:
                    return "PS_Custom";
                case PictureSize.Ratio16x9:
                    return "PS_16:9";
                case PictureSize.Ratio4x3:
                    return "PS_4:3";
                case PictureSize.Ratio21x9:
                    return "PS_21:9";
                case PictureSize.Ratio32x9:
                    return "PS_32:9";
                default:
                    break;
            }
            FSLogger.Error($"Wrong Type: {FSLogger.GetEnumName(pictureSize)}");
            return "n";
        }

        /// <summary>
        /// Gives every enum member a UI type, so ElementByPictureSize finds an entry for each of
        /// them.
        /// </summary>
        private void InitializePictureSizeUiData()
        {
            pictureSizeUiData.Add(PictureSize.Ratio16x9, ResourcePictureSize.UIType.Ratio16x9);
            pictureSizeUiData.Add(PictureSize.Custom, ResourcePictureSize.UIType.Custom);
            pictureSizeUiData.Add(PictureSize.Ratio4x3, ResourcePictureSize.UIType.Ratio4x3);
            pictureSizeUiData.Add(PictureSize.Ratio21x9, ResourcePictureSize.UIType.Ratio21x9);
            pictureSizeUiData.Add(PictureSize.Ratio32x9, ResourcePictureSize.UIType.Ratio32x9);
        }

        /// <summary>
        /// Holds the strings that SetPictureSize writes to the SizeControl config key on the
        /// media-player path.
        /// </summary>
        private void InitializePictureSizePayloadData()
        {
            pictureSizePayloadData.Add(PictureSize.Ratio16x9, "set_16_9");
            pictureSizePayloadData.Add(PictureSize.Custom, "set_custom");
            pictureSizePayloadData.Add(PictureSize.Ratio4x3, "set_4_3");
            pictureSizePayloadData.Add(PictureSize.Ratio32x9, "set_32_9"); // 4:3 Plus
        }

        /// <summary>
        /// Defaults: 16:9, Custom and 4:3 are on; 21:9 and 32:9 are off. GenerateElements resets
        /// these first, so results from an earlier source do not carry over.
        /// </summary>
        private void InitializePictureSizeEnableData()
        {
            pictureSizeEnableData[PictureSize.Ratio16x9] = true;
            pictureSizeEnableData[PictureSize.Custom] = true;
            pictureSizeEnableData[PictureSize.Ratio4x3] = true;
            pictureSizeEnableData[PictureSize.Ratio21x9] = false;
            pictureSizeEnableData[PictureSize.Ratio32x9] = false;
        }

        private void GenerateElements()
        {
            // Starts from an empty list and index 0, because the whole list is rebuilt on every
            // call.
            currentIndex = 0;
            pictureSizeData.Clear();
            int index = 0;

            InitializePictureSizeEnableData();
            // The current size is read before the enable checks so that the TV path can force it
            // on and the loop below can locate it.
            var currentPictureSize = CurrentPictureSize();

            try
            {
                string pictureSizeList = null;
                // Media-player path: the list is a JSON object. Only "disable" turns off 16:9, 4:3
                // or custom, and only "enable" turns on 32:9; 21:9 keeps its default of off. For
                // example, {"4:3":"disable","32:9":"enable"} leaves 16:9, Custom and 32:9 enabled.
                if (PictureSizeCommon.IsMMPlayerForeground() == true)
                {
                    FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.IntColonIntPictureSizeList, out pictureSizeList); // video
                    FSLogger.Debug($"videoPictureSizeList: {pictureSizeList}");
                    if (String.IsNullOrEmpty(pictureSizeList) == false)
                    {
                        // Invalid JSON throws and is caught below, and any enable entries already
                        // changed stay as they are. A null or empty list keeps all defaults.
                        JsonNode pictureSizeListJson = JsonNode.Parse(pictureSizeList);
                        if (pictureSizeListJson["16:9"]?.ToString() == "disable")
                        {
                            pictureSizeEnableData[PictureSize.Ratio16x9] = false;
                        }
                        if (pictureSizeListJson["4:3"]?.ToString() == "disable")
                        {
                            pictureSizeEnableData[PictureSize.Ratio4x3] = false;
                        }
                        if (pictureSizeListJson["custom"]?.ToString() == "disable")
                        {
                            pictureSizeEnableData[PictureSize.Custom] = false;
                        }
                        if (pictureSizeListJson["32:9"]?.ToString() == "enable")
                        {
                            pictureSizeEnableData[PictureSize.Ratio32x9] = true;
                        }
                    }
                }
                else
                {
                    // TV path: each enum member is checked against the video control. When Run
                    // returns false, this is only logged, and the defaults plus any entries
                    // already written remain in use.
                    bool res = FSTimeoutCall.Run(_ =>
                    {
                        Tizen.TV.Broadcast.TVService.API.Interface.IVideoControl videoController = TVServiceAPI.Instance().CreateVideoControl(Profile.Main, 0);
                        foreach (PictureSize size in Enum.GetValues(typeof(PictureSize)))
                        {
                            // Forces the current size on without a check, so it stays selectable
                            // even if the check would reject it.
                            if (size == currentPictureSize)
                            {
                                pictureSizeEnableData[size] = true;
                                FSLogger.Debug($"TVS picturesize: {FSLogger.GetEnumName(size)} is current picture size just add item");
                                continue;
                            }
                            bool enable = true;
                            // Enum values are cast straight to PictureSizeType; the out parameter
                            // sets the enabled flag.
                            videoController.CheckPictureSize((PictureSizeType)size, out enable);
                            FSLogger.Debug($"TVS picturesize: {FSLogger.GetEnumName(size)}, enable: {(enable ? "T" : "F")} ");
                            pictureSizeEnableData[size] = enable;
                        }
                    });
                    if (res == false)
                    {
                        FSLogger.Error($"Cannot check picture size!!");
                    }
                }
            }
            catch (Exception exc)
            {
                FSLogger.Exception(exc);
            }

            // Adds entries in enum value order and skips disabled sizes. For example, if 16:9, 4:3
            // and 32:9 are enabled, they receive keys 0, 1 and 2.
            foreach (PictureSize size in Enum.GetValues(typeof(PictureSize)))
            {
                if (pictureSizeEnableData[size] == false)
                {
                    FSLogger.Debug($"{FSLogger.GetEnumName(size)} is disabled");
                    continue;
                }

                PictureSizeData Data = new PictureSizeData
                {
                    pictureSize = size,
                    element = ElementByPictureSize(size)
                };
                pictureSizeData.Add(index++, Data);
            }

            // Falls back to a single 16:9 entry, so Elements is never empty and the modulo in
            // TogglePictureSize never divides by zero.
            if (pictureSizeData.Count == 0)
            {
                FSLogger.Error($"pictureSizeData can not be empty! check TVS or MMPlayer");
                PictureSizeData Data = new PictureSizeData
                {
                    pictureSize = PictureSize.Ratio16x9,
                    element = ElementByPictureSize(PictureSize.Ratio16x9)
                };
                pictureSizeData.Add(index++, Data);
            }

            // Create Element Array
            Elements = new Element[pictureSizeData.Count];
            // If the current size is not among the entries, currentIndex stays 0 and the first
            // element is shown.
            for (int i = 0; i < pictureSizeData.Count; i ++)
            {
                Elements[i] = pictureSizeData[i].element;
                if (currentPictureSize == pictureSizeData[i].pictureSize)
                {
                    currentIndex = i;
                }
            }
            CurrentElement = Elements[currentIndex];
        }

        /// <summary>
        /// Any size without a UI mapping is shown as the 16:9 element. Each call creates a new
        /// element.
        /// </summary>
        private Element ElementByPictureSize(PictureSize pictureSize)
        {
            if (pictureSizeUiData.ContainsKey(pictureSize))
            {
                return new PictureSizeElement(this, pictureSizeUiData[pictureSize], settingEnable);
            }
            FSLogger.Debug($"Wrong Picture Size: {FSLogger.GetEnumName(pictureSize)}");
            return new PictureSizeElement(this, ResourcePictureSize.UIType.Ratio16x9, settingEnable);
        }

        /// <summary>
        /// Returns 16:9 when the read fails or throws. On the media-player path the int is cast
        /// without a range check, so a value outside the enum matches no element and
        /// AcceleratorInfo returns "n".
        /// </summary>
        private PictureSize CurrentPictureSize()
        {
            PictureSize pictureSize = PictureSize.Ratio16x9;
            using (new CheckDeadlock("TVServiceAPI: GetPictureSize"))
            {
                try
                {
                    if (PictureSizeCommon.IsMMPlayerForeground() == true)
                    {
                        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.PictureSizeType, out int pictureSizeType);
                        pictureSize = (PictureSize)pictureSizeType;
                        FSLogger.Debug($"MM pictureSizeType: {pictureSizeType} /pictureSize: {FSLogger.GetEnumName(pictureSize)}");
                    }
                    else
                    {
                        FSLogger.Debug("Get Information Start");
                        bool res = FSTimeoutCall.Run(_ =>
                        {
                            Tizen.TV.Broadcast.TVService.API.Interface.IVideoControl videoController = TVServiceAPI.Instance().CreateVideoControl(Profile.Main, 0);
                            // Starts from MaxType, and GetPictureSize overwrites it through the
                            // out parameter.
                            PictureSizeType pictureSizeType = PictureSizeType.MaxType;
                            videoController.GetPictureSize(out pictureSizeType);
                            pictureSize = (PictureSize)pictureSizeType;
                            FSLogger.Debug($"TVS pictureSizeType: {FSLogger.GetEnumName(pictureSizeType)} /pictureSize: {FSLogger.GetEnumName(pictureSize)}");
                        });
                        if (res == false)
                        {
                            FSLogger.Error($"Cannot get picture size from GetPictureSize!!");
                        }
                    }
                }
                catch (Exception exc)
                {
                    FSLogger.Exception(exc);
                }
            }

            FSLogger.Debug($"TVS pictureSizeType: pictureSize: {FSLogger.GetEnumName(pictureSize)}");
            return pictureSize;
        }

        /// <summary>
        /// Wraps around past the end. With 3 entries and currentIndex 2, (2+1)%3 gives 0, the first
        /// offered size.
        /// </summary>
        private void TogglePictureSize()
        {
            currentIndex = ++currentIndex % pictureSizeData.Count;
            SetPictureSize(pictureSizeData[currentIndex].pictureSize);
        }

        private void SetPictureSize(PictureSize pictureSize)
        {
            FSLogger.Debug($"Set pictureSize: {FSLogger.GetEnumName(pictureSize)}");
            // The media-player path writes a payload string and relies on the resulting
            // picture-change event to refresh; the TV path sets the size directly on the video
            // control.
            bool isProgramInfoVisible = PictureSizeCommon.IsMMPlayerForeground(); // for my content
            if (isProgramInfoVisible == true)
            {
                string sizeControlValue = pictureSizePayloadData[pictureSize];
                FSLogger.Debug($"Set sizeControlValue: {sizeControlValue}");
                FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.SizeControl, sizeControlValue);
                // We don't need to invoke return method. Picture changed event will occur and update triggered. 
            }
            else
            {
                try
                {
                    // Relies on PictureSize and PictureSizeType sharing numeric values; failures
                    // are logged and not rethrown.
                    PictureSizeType pictureSizeType = (PictureSizeType)pictureSize;
                    FSLogger.Debug($"TVS pictureSizeType: {FSLogger.GetEnumName(pictureSizeType)}");
                    TVServiceAPI.Instance().CreateVideoControl(Profile.Main, 0).SetPictureSize(pictureSizeType);
                }
                catch (Exception exc)
                {
                    FSLogger.Exception(exc);
                }
            }
        }

        /// <summary>
        /// Asks the checker to recompute the key for the current context, then reads its cached
        /// flag and applies it to the component.
        /// </summary>
        public override void UpdateEnable()
        {
            string keyName = PictureSizeCommon.GetEnableKey();
            FSLogger.Debug($"{keyName}");
            Singleton<CompSettingEnableChecker>.GetInstance().UpdateMenuEnable(keyName);
            Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnableCache(keyName, out bool flagMenuEnable);
            SetEnableStatus(flagMenuEnable);
        }

        /// <summary>
        /// Applies only the enable key that matches the current context; changes to other
        /// registered keys are ignored.
        /// </summary>
        public void OnChange(string key, bool changedValue)
        {
            FSLogger.Debug($"key: {key}, changedValue: {(changedValue ? "T" : "F")}");
            if (key != PictureSizeCommon.GetEnableKey())
            {
                return;
            }
            SetEnableStatus(changedValue);
        }

        /// <summary>
        /// Rebuilds under autoLock only if more requests arrived during the window. Clearing
        /// timerInProgress either way lets the next notification rebuild at once.
        /// </summary>
        public bool OnTimer()
        {
            FSLogger.Debug();
            if (updateRequested == true)
            {
                lock (autoLock)
                {
                    UpdateAsync();
                }
                updateRequested = false;
            }
            timerInProgress = false;
            return false;
        }

        /// <summary>
        /// Any additional int key change only re-evaluates the enable state; the elements are not
        /// rebuilt.
        /// </summary>
        public void OnChange(string key, int changedValue)
        {
            FSLogger.Debug($"key: {key} /changedValue: {changedValue}");
            UpdateEnable();
        }
    }
}
