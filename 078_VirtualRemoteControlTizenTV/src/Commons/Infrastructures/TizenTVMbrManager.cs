/*
 * Connects the app's virtual remote menu items to the TV's MBR service so that key presses reach
 * an external device such as a set-top box. RequestActiveDeviceInfo reads the current activity,
 * works out which device to drive, and sets the ready flag. GetMbrKeySet then reads the virtual
 * remote info and does three things: it maps each unit name to a MenuItemId and records its key
 * index, it keeps in groups only the keys the activity supports, splitting them at "Divider"
 * units, and it picks a default focus item. GetGroupList and GetDefaultFocusItem return what
 * GetMbrKeySet built. SendMbrKeyCode sends a key only after both steps have filled the ready flag
 * and the key map.
 */
using System;
using System.Collections.Generic;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TizenTV.Infrastructures;
using Tizen.TV.System.Mbr;

namespace VirtualRemoteControl.TizenTV.Commons.Infrastructures
{
    public class TizenTVMbrManager : IMbrManager
    {
        /// <summary>
        /// Unit name that marks a boundary between groups instead of naming a key.
        /// </summary>
        private const string DividerName = "Divider";

        private ILogger _logger;
        private TizenTVSystemInfoManager _sysMgr;

        /// <summary>
        /// Only a successful RequestActiveDeviceInfo assigns this flag, and it is only ever set to
        /// true, so a later failed request leaves it true.
        /// </summary>
        private bool _mbrReady;
        /// <summary>
        /// Device that SendMbrKeyCode targets. TryGetMbrDeviceType writes it through its out
        /// parameter even when it fails, leaving InvalidDeviceType.
        /// </summary>
        private MbrDeviceType _mbrDeviceType;

        /// <summary>
        /// Set by GetMbrKeySet from the service's default focus unit name, or from the first item
        /// of the first group when that item never made it into a group.
        /// </summary>
        private MenuItemId _defaultFocusItem;

        /// <summary>
        /// Holds the name and key index of the first unit that produced each item. It also holds
        /// items whose keys the activity does not support, so SendMbrKeyCode can still send keys
        /// that appear in no group.
        /// </summary>
        private Dictionary<MenuItemId, MBRKeyInfo> _menuItemIdToMbrKeyInfoIndexMap = new Dictionary<MenuItemId, MBRKeyInfo>();
        /// <summary>
        /// Ordered groups of supported items. GetGroupList hands out this same instance, and
        /// GetMbrKeySet clears the inner lists in place, so lists a caller got earlier are emptied
        /// on the next rebuild.
        /// </summary>
        private List<List<MenuItemId>> _groupList = new List<List<MenuItemId>>();

        public TizenTVMbrManager(ILogger logger, TizenTVSystemInfoManager sysMgr)
        {
            _logger = logger;
            _sysMgr = sysMgr;
        }

        /// <summary>
        /// Returns the raw service index cast to int, including the invalid index value, without
        /// any check.
        /// </summary>
        public int GetMbrActivityIndex()
        {
            MbrActivityIndex index = MbrActivityIndex.InvalidActivityIndex;
            index = Mbr.GetActivityIndex();
            _logger.Info($"ActiveIndex={index}");

            return (int)index;
        }

        /// <summary>
        /// Checks the activity in order and logs and returns at the first failure: an invalid
        /// index, null activity info, an EMPTY or HTSOut mode, or a mode that TryGetMbrDeviceType
        /// does not handle. TraceEnd is logged only on the success path.
        /// </summary>
        public void RequestActiveDeviceInfo()
        {
            _logger.TraceBegin();

            MbrActivityIndex index = Mbr.GetActivityIndex();
            _logger.Info($"ActiveIndex={index}");

            if(index == MbrActivityIndex.InvalidActivityIndex)
            {
                _logger.Error("Mbr.GetActivityIndex()==InvalidActivityIndex");
                return;
            }

            ActivityInfoUnit activityInfoUnit;
            Mbr.GetCurrentActivityInfo(out activityInfoUnit);

            if(activityInfoUnit == null)
            {
                _logger.Error("Mbr.GetCurrentActivityInfo()==null");
                return;
            }

            _logger.Info($"index={activityInfoUnit.activityIndex}, mode={activityInfoUnit.activityMode}, name={activityInfoUnit.activityName}");
            _logger.Info($"firstBrand={activityInfoUnit.firstBrand}, firstDeviceType={activityInfoUnit.firstDeviceType}, firstMBRSettingMethod={activityInfoUnit.firstMBRSettingMethod}, codesetForFirst={activityInfoUnit.codesetForFirst}");
            _logger.Info($"secondBrand={activityInfoUnit.secondBrand}, secondDeviceType={activityInfoUnit.secondDeviceType}, secondMBRSettingMethod={activityInfoUnit.secondMBRSettingMethod}, codesetForSecond={activityInfoUnit.codesetForSecond}");

            if(activityInfoUnit.activityMode == MbrActivityMode.EMPTY)
            {
                _logger.Error("activityMode == MbrActivityMode.EMPTY");
                return;
            }
            else if (activityInfoUnit.activityMode == MbrActivityMode.HTSOut)
            {
                _logger.Error("activityMode == MbrActivityMode.HTSOut");
                return;
            }

            // EMPTY and HTSOut have already returned above, so here only the other modes reach the
            // device choice.
            if(!TryGetMbrDeviceType(activityInfoUnit, out _mbrDeviceType))
            {
                return;
            }

            _mbrReady = true;

            _logger.TraceEnd();

            return;
        }

        /// <summary>
        /// Rebuilds the key map, the groups and the default focus item from scratch on every call,
        /// and returns the layout name reported by the service.
        /// </summary>
        public string GetMbrKeySet()
        {
            bool defaultFocusItemSet = false;

            // Inner lists are cleared before the outer list, which also empties any group lists
            // held by callers.
            foreach (List<MenuItemId> group in _groupList)
            {
                group.Clear();
            }
            _groupList.Clear();

            _menuItemIdToMbrKeyInfoIndexMap.Clear();

            VirtualRemoteInfo info;
            Mbr.GetVirtualRemoteInfo(out info);

            _logger.Info($"DefaultFocusItemName=" + info.virtualRemoteInfoDefaultFocusUnitName);
            _logger.Info($"LayoutName=" + info.virtualRemoteInfoLayoutName);
            _logger.Info($"NeedUpdateItem={info.virtualRemoteInfoNeedUpdateCodeset}");
            _logger.Info($"NeedUpdateLayout={info.virtualRemoteInfoNeedUpdateLayout}");
            _logger.Info($"ItemCount={info.virtualRemoteInfoSize}");

            // A name the parser does not recognise comes back as Option_Info. Such a default then
            // counts as found only if an actual "Info" unit is added to a group.
            _defaultFocusItem = ParseMbrKeyName(info.virtualRemoteInfoDefaultFocusUnitName);

            // Example: units "Home", "Divider", "Power", "Cable Box Power", all supported, give
            // the groups [[Home], [Power]]; "Cable Box Power" also maps to Option_Power and is
            // dropped because that item is already in the map.
            List<MenuItemId> unitList = new List<MenuItemId>();
            for (int i = 0; i < info.virtualRemoteInfoSize; i++)
            {
                VirtualRemoteInfoUnit unit = info.virtualRemoteInfoUnit[i];
                _logger.Error($"code={unit.keyCode}, name={unit.name}, sid={unit.SID}, text={unit.translated}");

                // A divider closes the current group only if the group has items, so a leading
                // divider or two dividers in a row never produce an empty group.
                if (unit.name == DividerName)
                {
                    if (unitList.Count > 0)
                    {
                        _groupList.Add(unitList);
                        _logger.Info("Add to groupList!");
                    }

                    unitList = new List<MenuItemId>();
                    continue;
                }

                // Several names map to one item, for example "Power" and "Cable Box Power". Only
                // the first entry for an item is kept, and unknown names are skipped.
                MenuItemId menuItemId = ParseMbrKeyName(unit.name);
                // Option_Info is also what the parser returns for unrecognised names, so only a
                // literal "Info" unit may pass as that item.
                if (menuItemId == MenuItemId.Option_Info && unit.name != "Info")
                {
                    continue;
                }
            
                if(!_menuItemIdToMbrKeyInfoIndexMap.ContainsKey(menuItemId))
                {
                    // The unit's key code is cast straight to MbrKeyIndex; TryGetValidKey later
                    // uses that number as an index into the supported key arrays.
                    MBRKeyInfo keyInfo = new MBRKeyInfo
                    {
                        keyname = unit.name,
                        keyIndex = (MbrKeyIndex)unit.keyCode,
                    };

                    // The entry is added before the support check, which is why the map holds
                    // unsupported keys as well.
                    _menuItemIdToMbrKeyInfoIndexMap.Add(menuItemId, keyInfo);

                    // TryGetValidKey fetches the current activity info again for each new item.
                    if(TryGetValidKey(menuItemId))
                    {
                        unitList.Add(menuItemId);

                        // The flag turns true only when the default focus item itself lands in a
                        // group; appearing in the map alone does not count.
                        if(defaultFocusItemSet == false)
                        {
                            if (menuItemId == _defaultFocusItem)
                            {
                                defaultFocusItemSet = true;
                            }
                        }

                        _logger.Info($"Add {menuItemId} to group!");
                    }
                }
            }

            // Flushes the last group, because the unit list need not end with a divider.
            if(unitList.Count > 0)
            {
                _groupList.Add(unitList);
                _logger.Info("Add to groupList!");
            }

            _logger.Info($"has {_groupList.Count} groups");
            foreach(List<MenuItemId> list in _groupList)
            {
                _logger.Info($"one group has {list.Count} item");
            }

            // Fallback focus is the first item of the first group, used when the service's default
            // focus item was left out of every group.
            if(_groupList.Count > 0 && _groupList[0].Count > 0 && !defaultFocusItemSet)
            {
                _logger.Info($"Current focus is: {_groupList[0][0]}");

                _defaultFocusItem = _groupList[0][0];
            }


            // The playback footer is appended after the focus fallback has run, so it is never
            // chosen as default focus. The parser never returns Option_Playback, so that item has
            // no map entry and SendMbrKeyCode skips it.
            if (_sysMgr.IsPlayBackBtnSupport())
            {
                var FooterGroup = new List<MenuItemId>();
                FooterGroup.Add(MenuItemId.Option_Playback);
                _groupList.Add(FooterGroup);
            }

            // The online codeset update is only requested here; the groups returned already come
            // from the info read above.
            if (info.virtualRemoteInfoNeedUpdateCodeset)
                Mbr.UpdateCurrentDeviceFromOnline();

            return info.virtualRemoteInfoLayoutName;
        }

        public List<List<MenuItemId>> GetGroupList()
        {
            return _groupList;
        }

        public MenuItemId GetDefaultFocusItem()
        {
            _logger.Info($"_defaultFocusItem is: {_defaultFocusItem}");
            return _defaultFocusItem;
        }

        /// <summary>
        /// Sends the stored key index to the device chosen by RequestActiveDeviceInfo. It logs a
        /// warning and sends nothing before a successful request, or for an item GetMbrKeySet did
        /// not put in the map.
        /// </summary>
        public void SendMbrKeyCode(MenuItemId menuItemId)
        {
            if(!_mbrReady)
            {
                _logger.Warn($"mbrReady={_mbrReady}");
                return;
            }

            if(!_menuItemIdToMbrKeyInfoIndexMap.ContainsKey(menuItemId))
            {
                _logger.Warn($"not found code for {menuItemId}");
                return;
            }

            MBRKeyInfo info = _menuItemIdToMbrKeyInfoIndexMap[menuItemId];
            _logger.Info($"===>> send mbr key: {menuItemId}, {_mbrDeviceType}, {info.keyIndex}, {(int)info.keyIndex}");
            Mbr.SendKeyIndex(info.keyIndex, _mbrDeviceType, false);
        }

        /// <summary>
        /// Single-device modes drive the first device. Paired modes drive whichever device is not
        /// the TV: with first TV and second STB it picks STB; with first STB it picks STB
        /// regardless of the second. EMPTY and any unlisted mode give InvalidDeviceType and false.
        /// </summary>
        private bool TryGetMbrDeviceType(in ActivityInfoUnit activityInfoUnit, out MbrDeviceType deviceType)
        {
            switch (activityInfoUnit.activityMode)
            {
                case MbrActivityMode.ActivityModeTV:
                case MbrActivityMode.STB:
                case MbrActivityMode.HTSOut:
                case MbrActivityMode.ActivityModeOneSTB:
                case MbrActivityMode.ActivityModeCustomRf_DP:
                case MbrActivityMode.ActivityModeOneSTBG:
                    deviceType = activityInfoUnit.firstDeviceType; 
                    break;                 
                case MbrActivityMode.ActivityModeTvStb:                
                case MbrActivityMode.ActivityModeStbOut:              
                case MbrActivityMode.ActivityModeCustomIr_PD:            
                case MbrActivityMode.ActivityModeCustomRf_PD:         
                    deviceType = (activityInfoUnit.firstDeviceType == MbrDeviceType.TV) ? activityInfoUnit.secondDeviceType : activityInfoUnit.firstDeviceType;
                    break;                
                case MbrActivityMode.EMPTY:                
                default:
                    deviceType = MbrDeviceType.InvalidDeviceType;
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Several names share one item: "Previous", "Prev" and "Previous Channel" all give
        /// PrevChannel, and "Options" and "Option" both give Option_Options. Any other name, null
        /// included, is logged and gives Option_Info.
        /// </summary>
        private MenuItemId ParseMbrKeyName(string name)
        {
            MenuItemId result;
            switch (name)
            {
                case "Home":
                    result = MenuItemId.Option_Home;
                    break;
                case "DVR (Cable Box)":
                    result = MenuItemId.Option_Recordings;
                    break;
                case "Power":
                case "Cable Box Power":
                    result = MenuItemId.Option_Power;
                    break;
                case "Stop":
                    result = MenuItemId.Option_Stop;
                    break;
                case "Record":
                    result = MenuItemId.Option_Record;
                    break;
                case "Info":
                    result = MenuItemId.Option_Info;
                    break;
                case "Last":
                    result = MenuItemId.PreviousTrack;
                    break;
                case "Enter":
                    result = MenuItemId.Option_Enter;
                    break;
                case "-12 Hours":
                    result = MenuItemId.Option_Rewind;
                    break;
                case "+12 Hours":
                    result = MenuItemId.Option_Fastforward;
                    break;
                case "Recall":
                    result = MenuItemId.Replay;
                    break;
                case "Options":
                    result = MenuItemId.Option_Options;
                    break;
                case "Related Menus":
                    result = MenuItemId.MediaItems;
                    break;
                case "Previous":
                case "Prev":
                case "Previous Channel":
                    result = MenuItemId.PrevChannel;
                    break;
                case "Next":
                    result = MenuItemId.Option_Next;
                    break;
                case "Teletext":
                    result = MenuItemId.Option_Teletext;
                    break;
                case "Recordings":
                    result = MenuItemId.Option_Recordings;
                    break;
                case "Blu-ray Player Power":
                    result = MenuItemId.DevicePower;
                    break;
                case "Open/Close Disk Tray":
                case "Disk Tray":
                    result = MenuItemId.Option_DiskTray;
                    break;
                case "Tools":
                    result = MenuItemId.Option_Tools;
                    break;
                case "Select Device":
                    result = MenuItemId.PlaybackSettings;
                    break;
                case "Disc Menu":
                    result = MenuItemId.Option_DiscMenu;
                    break;
                case "Title Menu":
                    result = MenuItemId.Option_TitleMenu;
                    break;
                case "Blu-ray Player Settings":
                    result = MenuItemId.DeviceSettings;
                    break;
                case "Play Disc":
                    result = MenuItemId.Option_PlayDisc;
                    break;
                case "Home Theater Power":
                    result = MenuItemId.Option_HTSPower;
                    break;
                case "Home Theater Source":
                    result = MenuItemId.Option_HTSSource;
                    break;
                case "Red & A":
                    result = MenuItemId.RedA;
                    break;
                case "Red & B":
                    result = MenuItemId.RedB;
                    break;
                case "Red & C":
                    result = MenuItemId.RedC;
                    break;
                case "Yellow & A":
                    result = MenuItemId.YellowA;
                    break;
                case "Yellow & C":
                    result = MenuItemId.YellowC;
                    break;
                case "Yellow & Y":
                    result = MenuItemId.YellowY;
                    break;
                case "Green & A":
                    result = MenuItemId.GreenA;
                    break;
                case "Green & B":
                    result = MenuItemId.GreenB;
                    break;
                case "Green & D":
                    result = MenuItemId.GreenD;
                    break;
                case "Blue & X":
                    result = MenuItemId.BlueX;
                    break;
                case "Blue & B":
                    result = MenuItemId.BlueB;
                    break;
                case "Blue & D":
                    result = MenuItemId.BlueD;
                    break;
                case "Option":
                    result = MenuItemId.Option_Options;
                    break;
                case "Sound mode":
                    result = MenuItemId.Sap;
                    break;
                case "Red":
                    result = MenuItemId.Red;
                    break;
                case "Green":
                    result = MenuItemId.Green;
                    break;
                case "Yellow":
                    result = MenuItemId.Yellow;
                    break;
                case "Blue":
                    result = MenuItemId.BlueA;
                    break;
                default:
                    _logger.Error(name??"");
                    result = MenuItemId.Option_Info;
                    break;
            }
            return result;
        }

        /// <summary>
        /// A value type, so reading it from the dictionary yields a copy.
        /// </summary>
        struct MBRKeyInfo
        {
            public string keyname;
            public MbrKeyIndex keyIndex;
        }

        /// <summary>
        /// Returns true only when all of these hold: the item is in the map, the service reports
        /// MBR as supported, activity info is present, and the key index is flagged as supported
        /// for the first or second device. Any exception is logged and gives false, for example an
        /// index beyond the supported key arrays.
        /// </summary>
        public bool TryGetValidKey(MenuItemId menuItemId)
        {
            try
            {
                if (!_menuItemIdToMbrKeyInfoIndexMap.ContainsKey(menuItemId))
                {
                    _logger.Error($"Can not get the KeyId {menuItemId}");
                    return false;
                }

                MBRKeyInfo keyInfo = _menuItemIdToMbrKeyInfoIndexMap[menuItemId];

                ActivityInfoUnit activityInfoUnit;
                Mbr.GetCurrentActivityInfo(out activityInfoUnit);
                // When MBR is unsupported or no activity info is returned, control falls through
                // to the final false.
                if (Mbr.IsSupported() && activityInfoUnit != null)
                {
                    if (activityInfoUnit.supportedKeyMapForFirst[(int)keyInfo.keyIndex]
                    || activityInfoUnit.supportedKeyMapForSecond[(int)keyInfo.keyIndex])
                    {
                        _logger.Error($"KeyCode : {menuItemId}, {(int)keyInfo.keyIndex}, {keyInfo.keyIndex} supported!!");
                        return true;
                    }
                    else
                    {
                        _logger.Error($"MenuItemId: {menuItemId}, {(int)keyInfo.keyIndex}, {keyInfo.keyIndex} Mbr Not support!!");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message??"");
            }
            return false;
        }
    }
}
