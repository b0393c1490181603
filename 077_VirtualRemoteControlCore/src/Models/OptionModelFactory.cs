/*
 * Builds and caches the option-menu model for each screen layout: for every LayoutKind it decides
 * which MenuItemId entries appear, how they are split into ordered groups, and which entry gets
 * focus first. GetModel is the entry point. It calls CreateLayoutInfo once per layout and keeps
 * the resulting OptionModel in a dictionary, so later requests get that same instance back.
 * CreateLayoutInfo fills the groups from the fixed table in its switch and asks the system-info
 * manager whether the EU variants get the color keys. For MBR layouts it takes both the group list
 * and the focus item from the MBR manager instead. AddMbrGroup is a helper that removes the items
 * the MBR manager rejects and appends a group only if something is left.
 */
using System.Collections.Generic;
using Tizen.TV.FLUX;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.Core.Models
{

    /// <summary>
    /// Its only state is three collaborators and a per-layout cache. A second instance keeps a
    /// second cache, so two factories build and hold separate OptionModel objects for the same
    /// layout, each reflecting the collaborators' answers at the moment that instance first built
    /// it.
    /// </summary>
    class OptionModelFactory
    {
        /// <summary>
        /// Receives three kinds of messages: one for each item AddMbrGroup drops, the name of any
        /// layout that reaches the default case, and the IsMbrLayout flag of every model that gets
        /// built.
        /// </summary>
        ILogger _logger;
        /// <summary>
        /// Supplies everything the MBR layouts need: the default focus item, the complete group
        /// list that replaces the switch's output, and the per-item TryGetValidKey check that
        /// AddMbrGroup uses to filter a candidate group.
        /// </summary>
        IMbrManager _mbrMgr;
        /// <summary>
        /// Maps each layout to the model built on its first request. Nothing in this class removes
        /// or replaces entries, so a model keeps the MBR manager's answers and the license state as
        /// they were when it was built. Every caller gets the same OptionModel instance, so a
        /// change one caller makes to it is seen by all later callers of GetModel for that layout.
        /// </summary>
        Dictionary<LayoutKind, OptionModel> _layoutCache = new Dictionary<LayoutKind, OptionModel>();
        /// <summary>
        /// Used only in EU-named cases, through IsLicenseLiteTv, to decide whether the four color
        /// keys form a group of their own. Layouts without EU in their name never call it.
        /// </summary>
        ISystemInfoManager _sysMgr;

        /// <summary>
        /// Stores the three collaborators exactly as passed, without any checks. None of them is
        /// used here, so a null argument shows up only later. A null sysMgr, for example, fails
        /// only when an EU layout that checks the license is first built, and a null mbrMgr fails
        /// only when an MBR layout is first built.
        /// </summary>
        public OptionModelFactory(
            ISystemInfoManager sysMgr,
            ILogger logger,
            IMbrManager mbrMgr)
        {
            _logger = logger;
            _mbrMgr = mbrMgr;
            _sysMgr = sysMgr;
        }

        /// <summary>
        /// Returns the model for a layout and builds it on the first request. The cache key is the
        /// layout alone, so withColor reaches CreateLayoutInfo only on that first call. A later
        /// call for the same layout returns the stored instance whatever flag it passes. Example:
        /// GetModel(OPT_DEFAULT, true) builds and stores a model, and GetModel(OPT_DEFAULT, false)
        /// then returns that very object.
        /// </summary>
        public OptionModel GetModel(LayoutKind layout, bool withColor)
        {
            // The build runs only when the layout has no cached entry yet. So CreateLayoutInfo,
            // and with it any query to the MBR or system-info managers, does not run again for a
            // layout this instance has already built.
            if (_layoutCache.ContainsKey(layout) == false)
            {
                OptionModel layoutInfo = CreateLayoutInfo(layout, withColor);
                // Dictionary.Add throws on a duplicate key. The ContainsKey check just above means
                // the key is absent here when calls happen one after another.
                _layoutCache.Add(layout, layoutInfo);
            }
            // Reads back through the dictionary rather than returning layoutInfo directly, so a
            // cache miss and a cache hit leave through the same return and give the same stored
            // instance.
            return _layoutCache[layout];
        }

        /// <summary>
        /// Filters one candidate group in place: every item for which TryGetValidKey returns false
        /// is removed, and the group is then appended to groups only if at least one item is left.
        /// The caller's list object itself is changed, and when it is kept, that same list object
        /// is what goes into groups. Items keep their relative order. Example: [A, B, C] with only
        /// B rejected becomes [A, C] and is appended; [A] with A rejected ends up empty and groups
        /// is left unchanged.
        /// </summary>
        void AddMbrGroup(ref List<MenuItemId> group, ref List<List<MenuItemId>> groups)
        {
            // Index of the item being tested. It moves forward only when the item is kept, because
            // removing an item shifts the next one into the same slot.
            int i = 0;
            // The bound is read again on every pass, so it follows the shrinking list. After a
            // removal the loop does not run past the new end.
            while (i < group.Count)
            {
                if (group.Contains(group[i]))
                {
                    // A false answer from the MBR manager means the item is logged with its value,
                    // its index and the current group size, and is then taken out of the group.
                    if (_mbrMgr.TryGetValidKey(group[i]) == false)
                    {
                        //Remove current item
                        _logger.Error("Mbr not support the item " + group[i] + ", " + i + ", " + group.Count);
                        // Saves the size before RemoveAt so the check below can tell whether the
                        // removed item was at the last position of the list as it was.
                        int groupCount = group.Count;
                        group.RemoveAt(i);
                        // If the removed item was the last one, i now equals the new count and
                        // nothing is left to test, so the loop ends. Example: [A, B] with B
                        // rejected at i = 1; groupCount is 2, i equals 2 - 1, and the loop breaks
                        // leaving [A].
                        if (i == groupCount - 1)
                        {
                            break;
                        }
                        else
                        {
                            // Otherwise the next item has moved down into index i, so i stays the
                            // same and the loop tests that slot again. Example: [A, B, C] with B
                            // rejected at i = 1 leaves [A, C], and C, now at index 1, is checked
                            // next.
                            continue;
                        }
                    }
                }
                // Reached only for a kept item, so moving to the next index skips nothing.
                i++;
            }

            // An empty group is dropped rather than appended, so this helper never adds a list
            // with no items to groups. A group whose items were all rejected simply disappears
            // from the menu.
            if (group.Count > 0)
            {
                groups.Add(group);
            }
        }

        /// <summary>
        /// Builds a new OptionModel for one layout from the switch table below. Each non-MBR case
        /// sets DefaultFocusedItem and adds one or more groups to automation. Group order follows
        /// the order of the Add calls, and item order within a group follows its initializer. In
        /// every non-MBR case the focused item is a member of one of the groups added. The MBR
        /// cases add no groups and set IsMbrLayout, and the MBR manager's group list then replaces
        /// automation completely.
        /// </summary>
        OptionModel CreateLayoutInfo(LayoutKind layout, bool withColor)
        {
            //Create the option model
            OptionModel info = new OptionModel();
            // Starts as false so that only the MBR cases below, which set it to true, make the
            // method take its group list from the MBR manager at the end.
            info.IsMbrLayout = false;
            // Collects the groups in display order. Each group is its own list, and this outer
            // list becomes MenuItemGroups unless the layout is an MBR one.
            var automation = new List<List<MenuItemId>>();
            // Used as a scratch variable. Every case assigns a brand-new list before each Add, so
            // the lists already stored in automation are never changed by a later assignment to
            // this variable.
            List<MenuItemId> group;
            // The cases form families by name prefix: TV_ cases for watching, recording and
            // timeshifting, with or without PVR or TVKey items; EPG_ cases for guide options;
            // HDMI_CEC cases; OPT_DEFAULT cases; and the MBR-style cases that use the MBR manager.
            // Within a family, each name suffix changes the items in a fixed way, noted on the
            // first case that shows it.
            switch (layout)
            {
                // Every label down to MBR_OPT_OTHERS shares one body. It marks the model as MBR
                // and takes the focus from the MBR manager. automation stays empty here because it
                // is replaced after the switch, so any group added in this body would be
                // discarded.
                case LayoutKind.MBR_OPT_DEFAULT_US:
                case LayoutKind.MBR_OPT_DEFAULT_KR:
                case LayoutKind.MBR_OPT_DEFAULT_EU:
                case LayoutKind.MBR_OPT_DEFAULT:
                case LayoutKind.DirecTV_Content:
                case LayoutKind.DirecTV_UI:
                case LayoutKind.S3377_EPG:
                case LayoutKind.Dish:
                case LayoutKind.ATT:
                case LayoutKind.Verizon:
                case LayoutKind.OllehTV_C5248:
                case LayoutKind.C5248_Content:
                case LayoutKind.C5248_UI_Color:
                case LayoutKind.C5248_UI_No_Color:
                case LayoutKind.OllehTV_C3478:
                case LayoutKind.C3478_Content:
                case LayoutKind.C3478_UI:
                case LayoutKind.MBR_OPT_BD_DEFAULT:
                case LayoutKind.MBR_OPT_UHD_BD_DEFAULT:
                case LayoutKind.MBR_OPT_HTS_DEFAULT:
                case LayoutKind.MBR_OPT_XBOX:
                case LayoutKind.MBR_OPT_OTHERS:
                    // Setting this flag is what sends the end of the method to
                    // _mbrMgr.GetGroupList(). Without it these layouts would end up with the empty
                    // automation list and no items at all.
                    info.IsMbrLayout = true;
                    // Read once, when this layout is first built. DefaultFocusedItem holds the
                    // value that came back, and the cached model keeps it, so later changes in the
                    // MBR manager do not reach this model's focus.
                    info.DefaultFocusedItem = _mbrMgr.GetDefaultFocusItem();
                    break;

                // Base layout of the non-PVR watching family: a first group with the schedule
                // manager and info, then the four color keys as a second group. Being a non-EU
                // layout, it adds the color keys without any condition. The B2B_Retail, Brazil, EU
                // and VALSALIN variants below all start from this same two-group shape.
                case LayoutKind.TV_NO_PVR_Watching:
                    // Non-EU watching layouts focus Option_Info, which always sits in the first
                    // group.
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group);

                    // In non-EU TV_ layouts the color keys always form a separate, last group, in
                    // the order RedA, GreenB, YellowC, BlueD.
                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Same as the base layout minus Option_ScheduleManager. Every B2B_Retail variant
                // in this switch drops that item, so the first group here shrinks to Option_Info
                // alone. A one-item group is still added as its own group.
                case LayoutKind.TV_NO_PVR_Watching_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group);

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Brazil variants put Option_Data into the first group, here between the schedule
                // manager and info, which gives three items. The color keys remain unconditional.
                case LayoutKind.TV_NO_PVR_Watching_Brazil:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Data,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group);

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Applies both rules: Option_Data is added and Option_ScheduleManager is removed,
                // which leaves Data followed by Info in the first group.
                case LayoutKind.TV_NO_PVR_Watching_Brazil_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Data,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group);

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // EU variants keep the base first group but add the color keys only when
                // IsLicenseLiteTv returns true; otherwise the model has a single group. Example:
                // with the check false, MenuItemGroups holds one list of two items; with it true,
                // it holds two lists of two and four items.
                case LayoutKind.TV_NO_PVR_Watching_EU:
                    // Focus stays on Option_Info, which is in the first group that is always
                    // present. An EU layout never focuses a color key, because that group may be
                    // missing.
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    // The license check runs when the model is built, and its result is cached
                    // with the model. If the license state changes after the first GetModel for
                    // this layout, the returned groups do not change.
                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU rule combined with the B2B_Retail rule: the first group is Option_Info alone,
                // and the color keys depend on the license check.
                case LayoutKind.TV_NO_PVR_Watching_EU_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // VALSALIN variants append Option_CIMenu and Option_SignalInfo after Option_Info
                // in the first group, four items in all. The color keys still follow the EU
                // license rule.
                case LayoutKind.TV_NO_PVR_Watching_EU_VALSALIN:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group);

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // VALSALIN and B2B_Retail together: ScheduleManager is gone, leaving Info, CIMenu
                // and SignalInfo, with color keys only on a license-lite TV.
                case LayoutKind.TV_NO_PVR_Watching_EU_VALSALIN_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group);

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // PVR watching family: the first group holds recordings, schedule manager, record,
                // time-shift and info, five items in that order. The non-EU variants focus Info
                // and always add the color keys.
                case LayoutKind.TV_PVR_Watching:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // B2B_Retail drops Option_ScheduleManager, leaving Recordings, Record, TimeShift
                // and Info. Focus and the color group are unchanged.
                case LayoutKind.TV_PVR_Watching_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Brazil puts Option_Data after the schedule manager and before Record, which
                // gives six items in the first group.
                case LayoutKind.TV_PVR_Watching_Brazil:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Data,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Brazil with B2B_Retail: Option_Data stays and the schedule manager goes, leaving
                // five items in the first group.
                case LayoutKind.TV_PVR_Watching_Brazil_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Data,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // EU PVR watching variants focus Option_Record instead of Info. The focus is again
                // taken from the first group, which is always added, so it is valid even when the
                // license check leaves out the color keys.
                case LayoutKind.TV_PVR_Watching_EU:
                    info.DefaultFocusedItem = MenuItemId.Option_Record;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU and B2B_Retail: four items without the schedule manager, focus on
                // Option_Record, and color keys only on a license-lite TV.
                case LayoutKind.TV_PVR_Watching_EU_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Record;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN adds CIMenu and SignalInfo after Info, which gives seven items in
                // one group. Focus stays on Option_Record.
                case LayoutKind.TV_PVR_Watching_EU_VALSALIN:
                    info.DefaultFocusedItem = MenuItemId.Option_Record;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN B2B_Retail: the seven-item list minus the schedule manager, with the
                // same Record focus and the same license-dependent color group.
                case LayoutKind.TV_PVR_Watching_EU_VALSALIN_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Record;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // Recording family: Option_Stop replaces the Record and TimeShift pair used by the
                // watching family. The non-EU variants focus Info and always add the color keys.
                case LayoutKind.TV_PVR_Recording:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // B2B_Retail recording: the schedule manager is removed, leaving Recordings, Stop
                // and Info.
                case LayoutKind.TV_PVR_Recording_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Brazil recording: Option_Data goes between the schedule manager and Stop, five
                // items in all.
                case LayoutKind.TV_PVR_Recording_Brazil:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Data,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Brazil B2B_Retail recording: Recordings, Data, Stop and Info, without the
                // schedule manager.
                case LayoutKind.TV_PVR_Recording_Brazil_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Data,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // EU recording variants focus Option_Stop, which is in the first group, and add
                // the color keys only when IsLicenseLiteTv returns true.
                case LayoutKind.TV_PVR_Recording_EU:
                    info.DefaultFocusedItem = MenuItemId.Option_Stop;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU B2B_Retail recording: three items, Recordings, Stop and Info, with focus on
                // Stop.
                case LayoutKind.TV_PVR_Recording_EU_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Stop;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN recording appends CIMenu and SignalInfo after Info, which gives six
                // items. Focus stays on Stop.
                case LayoutKind.TV_PVR_Recording_EU_VALSALIN:
                    info.DefaultFocusedItem = MenuItemId.Option_Stop;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN B2B_Retail recording: the six-item list without the schedule
                // manager, five items left.
                case LayoutKind.TV_PVR_Recording_EU_VALSALIN_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Stop;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // Timeshifting lists the same items, order, focus and color-key rule as the
                // matching TV_PVR_Recording case. These are separate labels, unlike the TVKey
                // family below, where recording and timeshifting share one body, so a change here
                // does not carry over to recording.
                case LayoutKind.TV_PVR_Timeshifting:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Same as TV_PVR_Recording_B2B_Retail: Recordings, Stop and Info, with focus on
                // Info and unconditional color keys.
                case LayoutKind.TV_PVR_Timeshifting_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Same shape as the Brazil recording case: Option_Data between the schedule
                // manager and Stop.
                case LayoutKind.TV_PVR_Timeshifting_Brazil:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Data,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Same as the Brazil B2B_Retail recording case, four items in the first group.
                case LayoutKind.TV_PVR_Timeshifting_Brazil_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Data,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;
                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // EU timeshifting focuses Option_Stop and makes the color group depend on the
                // license check, as EU recording does.
                case LayoutKind.TV_PVR_Timeshifting_EU:
                    info.DefaultFocusedItem = MenuItemId.Option_Stop;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU B2B_Retail timeshifting: Recordings, Stop and Info, with focus on Stop.
                case LayoutKind.TV_PVR_Timeshifting_EU_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Stop;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN timeshifting: six items ending in CIMenu and SignalInfo, with focus
                // on Stop.
                case LayoutKind.TV_PVR_Timeshifting_EU_VALSALIN:
                    info.DefaultFocusedItem = MenuItemId.Option_Stop;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN B2B_Retail timeshifting: five items without the schedule manager,
                // with color keys only on a license-lite TV.
                case LayoutKind.TV_PVR_Timeshifting_EU_VALSALIN_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Stop;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // TV Plus watching offers only Option_Info in its first group, followed by the
                // unconditional color keys. It is identical to OPT_DEFAULT's groups except that
                // focus starts on Info rather than RedA.
                case LayoutKind.TV_TV_Plus_Watching:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group);

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // EU TV Plus: Option_Info alone, focus on it, and the color keys only when
                // IsLicenseLiteTv returns true. Without the license the model has a single
                // one-item group.
                case LayoutKind.TV_TV_Plus_Watching_EU:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group);

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN TV Plus: Info, CIMenu and SignalInfo, with focus on Info and the
                // usual license-dependent color group.
                case LayoutKind.TV_TV_Plus_Watching_EU_VALSALIN:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group);

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // TVKey family splits its items into two groups before the color keys. The first
                // group starts with Option_Provider_menu and holds the schedule manager; the
                // second starts with Option_TVKey_Antenna_Type and holds Option_Info. The suffix
                // rules act on whichever group holds the affected item: ScheduleManager and Data
                // in the first, CIMenu and SignalInfo in the second.
                case LayoutKind.TV_TVKey_NO_PVR_Watching:
                    // Focus is on Option_Info, which sits in the second group, so the focus is not
                    // always in the first group of a layout.
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_ScheduleManager
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // B2B_Retail removes the schedule manager, so the first group is
                // Option_Provider_menu alone. It is still added as a one-item group rather than
                // merged with the next one.
                case LayoutKind.TV_TVKey_NO_PVR_Watching_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Brazil TVKey: Option_Data joins the first group after the schedule manager,
                // three items; the second group is unchanged.
                case LayoutKind.TV_TVKey_NO_PVR_Watching_Brazil:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Data
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Brazil B2B_Retail TVKey: the first group is Provider_menu and Data; the second
                // remains antenna type and info.
                case LayoutKind.TV_TVKey_NO_PVR_Watching_Brazil_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Data
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // EU TVKey: both groups as in the base layout, with the color keys added only when
                // IsLicenseLiteTv returns true, so the model has either two or three groups.
                case LayoutKind.TV_TVKey_NO_PVR_Watching_EU:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_ScheduleManager
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU B2B_Retail TVKey: Provider_menu alone, then antenna type and info, with color
                // keys dependent on the license check.
                case LayoutKind.TV_TVKey_NO_PVR_Watching_EU_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu
                                                 };
                    automation.Add(group);

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN TVKey: CIMenu and SignalInfo go at the end of the second group,
                // after Option_Info, four items there.
                case LayoutKind.TV_TVKey_NO_PVR_Watching_EU_VALSALIN:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_ScheduleManager
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group);

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN B2B_Retail TVKey: a one-item first group, then the four-item second
                // group, then the optional color keys.
                case LayoutKind.TV_TVKey_NO_PVR_Watching_EU_VALSALIN_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu
                                                 };
                    automation.Add(group);

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group);

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // TVKey PVR watching: the first group gains Option_Recordings after the provider
                // menu, and the second gains Record and TimeShift between the antenna type and
                // Info. The color keys are unconditional in this non-EU case.
                case LayoutKind.TV_TVKey_PVR_Watching:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // B2B_Retail drops the schedule manager, leaving Provider_menu and Recordings in
                // the first group. The second group keeps its four items.
                case LayoutKind.TV_TVKey_PVR_Watching_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Brazil: Option_Data is added at the end of the first group, after the schedule
                // manager, four items.
                case LayoutKind.TV_TVKey_PVR_Watching_Brazil:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Data
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Brazil B2B_Retail: Provider_menu, Recordings and Data in the first group.
                case LayoutKind.TV_TVKey_PVR_Watching_Brazil_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Data
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // EU TVKey PVR watching focuses Option_Record, which is in the second group. Both
                // groups are always added, so the focus is valid whatever the license check
                // returns.
                case LayoutKind.TV_TVKey_PVR_Watching_EU:
                    info.DefaultFocusedItem = MenuItemId.Option_Record;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU B2B_Retail: two-item first group, four-item second group, focus on Record.
                case LayoutKind.TV_TVKey_PVR_Watching_EU_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Record;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings
                                                 };
                    automation.Add(group); ;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN: CIMenu and SignalInfo extend the second group to six items, and
                // focus stays on Record.
                case LayoutKind.TV_TVKey_PVR_Watching_EU_VALSALIN:
                    info.DefaultFocusedItem = MenuItemId.Option_Record;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN B2B_Retail: the first group without the schedule manager, the
                // six-item second group, and optional color keys.
                case LayoutKind.TV_TVKey_PVR_Watching_EU_VALSALIN_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Record;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Record,
                                                              MenuItemId.Option_TimeShift,
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // Recording and timeshifting share one body here, so any change to these lists
                // affects both layouts. The second group uses Option_Stop where the watching
                // layouts had Record and TimeShift.
                case LayoutKind.TV_TVKey_PVR_Recording:
                case LayoutKind.TV_TVKey_PVR_Timeshifting:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Shared B2B_Retail body for recording and timeshifting: Provider_menu and
                // Recordings, then antenna type, Stop and Info.
                case LayoutKind.TV_TVKey_PVR_Recording_B2B_Retail:
                case LayoutKind.TV_TVKey_PVR_Timeshifting_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Shared Brazil body: Option_Data at the end of the first group, four items; the
                // second group has antenna type, Stop and Info.
                case LayoutKind.TV_TVKey_PVR_Recording_Brazil:
                case LayoutKind.TV_TVKey_PVR_Timeshifting_Brazil:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_Data
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Shared Brazil B2B_Retail body: Provider_menu, Recordings and Data, then the same
                // three-item second group.
                case LayoutKind.TV_TVKey_PVR_Recording_Brazil_B2B_Retail:
                case LayoutKind.TV_TVKey_PVR_Timeshifting_Brazil_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_Data
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);
                    break;

                // Shared EU body: focus on Option_Stop in the second group, and the color keys
                // only on a license-lite TV.
                case LayoutKind.TV_TVKey_PVR_Recording_EU:
                case LayoutKind.TV_TVKey_PVR_Timeshifting_EU:
                    info.DefaultFocusedItem = MenuItemId.Option_Stop;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // Shared EU B2B_Retail body: a two-item first group, Stop as focus, and optional
                // color keys.
                case LayoutKind.TV_TVKey_PVR_Recording_EU_B2B_Retail:
                case LayoutKind.TV_TVKey_PVR_Timeshifting_EU_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Stop;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // Shared EU VALSALIN body: CIMenu and SignalInfo appended after Info in the second
                // group, five items, with focus on Stop.
                case LayoutKind.TV_TVKey_PVR_Recording_EU_VALSALIN:
                case LayoutKind.TV_TVKey_PVR_Timeshifting_EU_VALSALIN:
                    info.DefaultFocusedItem = MenuItemId.Option_Stop;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings,
                                                              MenuItemId.Option_ScheduleManager
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // Shared EU VALSALIN B2B_Retail body: the schedule manager removed from the first
                // group, with the rest as in the EU VALSALIN case.
                case LayoutKind.TV_TVKey_PVR_Recording_EU_VALSALIN_B2B_Retail:
                case LayoutKind.TV_TVKey_PVR_Timeshifting_EU_VALSALIN_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Stop;
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Provider_menu,
                                                              MenuItemId.Option_Recordings
                                                 };
                    automation.Add(group); ;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_TVKey_Antenna_Type,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group); ;

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EPG option layouts build a single group and never add color keys, whether
                // EU-named or not, so they never call IsLicenseLiteTv. Single-antenna variants
                // focus Option_ChannelFilter.
                case LayoutKind.EPG_OPT_DEFAULT_1ANTENNA:
                    info.DefaultFocusedItem = MenuItemId.Option_ChannelFilter;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ChannelFilter,
                                                              MenuItemId.Option_ScheduleManager
                                                 };
                    automation.Add(group);
                    break;

                // B2B_Retail drops the schedule manager, leaving a one-item group with
                // Option_ChannelFilter, which is also the focus.
                case LayoutKind.EPG_OPT_DEFAULT_1ANTENNA_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_ChannelFilter;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ChannelFilter
                                                 };
                    automation.Add(group);
                    break;

                // The EU single-antenna layout builds exactly the same group and focus as the
                // default one. Having no color group, it has nothing that depends on the license.
                case LayoutKind.EPG_OPT_EU_1ANTENNA:
                    info.DefaultFocusedItem = MenuItemId.Option_ChannelFilter;

                    group = new List<MenuItemId> {MenuItemId.Option_ChannelFilter, MenuItemId.Option_ScheduleManager};
                    automation.Add(group);
                    break;

                // EU B2B_Retail single-antenna: Option_ChannelFilter alone, the same as the
                // default B2B_Retail case.
                case LayoutKind.EPG_OPT_EU_1ANTENNA_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_ChannelFilter;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ChannelFilter
                                                 };
                    automation.Add(group);
                    break;

                // EU VALSALIN single-antenna focuses Option_ScheduleManager, unlike the other EPG
                // cases, and appends CIMenu and SignalInfo after it.
                case LayoutKind.EPG_OPT_EU_1ANTENNA_VALSALIN:
                    info.DefaultFocusedItem = MenuItemId.Option_ScheduleManager;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ChannelFilter,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group);
                    break;

                // The B2B_Retail form removes the schedule manager, so the focus moves back to
                // Option_ChannelFilter. Keeping ScheduleManager as the focus here would point at
                // an item that is not in any group.
                case LayoutKind.EPG_OPT_EU_1ANTENNA_VALSALIN_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_ChannelFilter;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ChannelFilter,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group);
                    break;

                // Two-antenna layouts insert Option_Antenna after the channel filter and focus it
                // instead of the filter.
                case LayoutKind.EPG_OPT_DEFAULT_2ANTENNA:
                    info.DefaultFocusedItem = MenuItemId.Option_Antenna;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ChannelFilter,
                                                              MenuItemId.Option_Antenna,
                                                              MenuItemId.Option_ScheduleManager
                                                 };
                    automation.Add(group);
                    break;

                // Two-antenna B2B_Retail: ChannelFilter and Antenna, with focus on Antenna.
                case LayoutKind.EPG_OPT_DEFAULT_2ANTENNA_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Antenna;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ChannelFilter,
                                                              MenuItemId.Option_Antenna
                                                 };
                    automation.Add(group);
                    break;

                // The EU two-antenna layout matches the default two-antenna layout item for item.
                case LayoutKind.EPG_OPT_EU_2ANTENNA:
                    info.DefaultFocusedItem = MenuItemId.Option_Antenna;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ChannelFilter,
                                                              MenuItemId.Option_Antenna,
                                                              MenuItemId.Option_ScheduleManager
                                                 };
                    automation.Add(group);
                    break;

                // EU two-antenna B2B_Retail: ChannelFilter and Antenna, the same as its default
                // counterpart.
                case LayoutKind.EPG_OPT_EU_2ANTENNA_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_Antenna;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ChannelFilter,
                                                              MenuItemId.Option_Antenna
                                                 };
                    automation.Add(group);
                    break;

                // EU VALSALIN two-antenna: five items ending in CIMenu and SignalInfo, with focus
                // on the schedule manager, as in the single-antenna VALSALIN case.
                case LayoutKind.EPG_OPT_EU_2ANTENNA_VALSALIN:
                    info.DefaultFocusedItem = MenuItemId.Option_ScheduleManager;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ChannelFilter,
                                                              MenuItemId.Option_Antenna,
                                                              MenuItemId.Option_ScheduleManager,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group);
                    break;

                // As in the single-antenna VALSALIN B2B_Retail case, focus falls back to
                // Option_ChannelFilter because the schedule manager is removed.
                case LayoutKind.EPG_OPT_EU_2ANTENNA_VALSALIN_B2B_Retail:
                    info.DefaultFocusedItem = MenuItemId.Option_ChannelFilter;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_ChannelFilter,
                                                              MenuItemId.Option_Antenna,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group);
                    break;

                // HDMI_CEC lists Info before Stop, then the color keys without condition. Focus is
                // set after the groups and points at RedA, which is present because this is not an
                // EU layout.
                case LayoutKind.HDMI_CEC:
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_Stop
                                                 };
                    automation.Add(group);

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);

                    info.DefaultFocusedItem = MenuItemId.RedA;
                    break;

                // HDMI_CEC playback adds a third group holding only Option_Playback, placed after
                // the color keys. Focus is still RedA.
                case LayoutKind.HDMI_CEC_PlayBack:
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_Stop
                                                 };
                    automation.Add(group);

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Playback
                                                 };
                    automation.Add(group);

                    info.DefaultFocusedItem = MenuItemId.RedA;
                    break;

                // EU HDMI_CEC focuses Option_Info rather than RedA, because the color group exists
                // only when IsLicenseLiteTv returns true.
                case LayoutKind.HDMI_CEC_EU:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_Stop
                                                 };
                    automation.Add(group);

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // In EU playback the Playback group comes before the optional color keys, so the
                // group order differs from HDMI_CEC_PlayBack, where Playback is last. Example: on
                // a license-lite TV this layout yields [Info, Stop], [Playback], [color keys].
                case LayoutKind.HDMI_CEC_EU_PlayBack:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_Stop
                                                 };
                    automation.Add(group);

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Playback
                                                 };
                    automation.Add(group);

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN HDMI_CEC: Info, Stop, CIMenu and SignalInfo in one group, with focus
                // on Info and optional color keys.
                case LayoutKind.HDMI_CEC_EU_VALSALIN:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group);

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN playback: the four-item group, then Playback, then the color keys
                // only on a license-lite TV.
                case LayoutKind.HDMI_CEC_EU_VALSALIN_PlayBack:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_Stop,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group);

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Playback
                                                 };
                    automation.Add(group);

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // OPT_DEFAULT builds Info and the color keys and focuses RedA. The default branch
                // below produces the same result.
                case LayoutKind.OPT_DEFAULT:
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group);

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);

                    info.DefaultFocusedItem = MenuItemId.RedA;
                    break;

                // EU default: Option_Info alone as focus, with color keys only when
                // IsLicenseLiteTv returns true.
                case LayoutKind.OPT_DEFAULT_EU:
                    info.DefaultFocusedItem = MenuItemId.Option_Info;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group);

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // EU VALSALIN default focuses Option_CIMenu, the middle item of Info, CIMenu and
                // SignalInfo.
                case LayoutKind.OPT_DEFAULT_EU_VALSALIN:
                    info.DefaultFocusedItem = MenuItemId.Option_CIMenu;

                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info,
                                                              MenuItemId.Option_CIMenu,
                                                              MenuItemId.Option_SignalInfo
                                                 };
                    automation.Add(group);

                    if (_sysMgr.IsLicenseLiteTv())
                    {
                        group = new List<MenuItemId> {MenuItemId.RedA, MenuItemId.GreenB, MenuItemId.YellowC, MenuItemId.BlueD};
                        automation.Add(group);
                    }
                    break;

                // Any LayoutKind value without its own case lands here. Its name is logged, and it
                // gets the same groups and focus as OPT_DEFAULT. Because GetModel caches the
                // result, the log line appears once per such layout per factory, not on every
                // request.
                default:
                    //There are some layout not support
                    _logger.Error(layout.ToString());
                    group = new List<MenuItemId> {
                                                              MenuItemId.Option_Info
                                                 };
                    automation.Add(group);

                    group = new List<MenuItemId> {
                                                              MenuItemId.RedA,
                                                              MenuItemId.GreenB,
                                                              MenuItemId.YellowC,
                                                              MenuItemId.BlueD
                                                 };
                    automation.Add(group);

                    info.DefaultFocusedItem = MenuItemId.RedA;
                    break;
            }

            // Runs for every model built, which because of the cache means once per layout per
            // factory. It goes through the Error method whatever the flag's value is.
            _logger.Error("info.IsMbrLayout: " + info.IsMbrLayout);

            // For MBR layouts the MBR manager's list replaces automation outright. The empty list
            // built by the switch is dropped, so groups added to an MBR case above would have no
            // effect.
            if (info.IsMbrLayout == true)
            {
                // Takes the MBR manager's list as it stands when this layout is first built; the
                // cached model keeps that reference.
                automation = _mbrMgr.GetGroupList();
            }
            // Assigned after the MBR check so that the replacement, when one happens, is what ends
            // up in the model.
            info.MenuItemGroups = automation;

            // Returns the newly built model; GetModel stores it under the layout and hands out
            // this same object on every later request.
            return info;
        }
    }
}
