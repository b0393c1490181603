/*
 * Decides which external input sources (HDMI, USB-C, DisplayPort, AV and component) should get
 * home-screen tiles, and passes each request to the IAddToHome handler as a dictionary of source
 * ID to AddToHomeMode. NotifySourceListChangedEvent is the entry point. It filters the source list
 * to configurable candidates, compares them with the snapshot kept from the previous call, and
 * then takes one path: a setup pass, a manual-setup request, or hotplug detection of new or
 * renamed devices. Setup state (inSetupProcess, lastMbrSetupMode, afterOOBE) is kept current by a
 * vconf callback on the wizard mode key and by OnChange for the setup wizard status, and it gates
 * those paths. HDMI detection states are tracked per port so that ports whose detection fell back
 * to another state are collected and requested together when a device setup mode ends. The
 * constructor reads the setup state and registers the listeners before it takes the first source
 * snapshot and the HDMI detection states.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using Tizen.Applications;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System;
using Tizen.TV.System.Mbr;
using Tizen.TV.System.Config;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    /// <summary>
    /// Implements IConfigStrListener so that OnChange receives SETUPWIZARD_STATUS changes after
    /// InitializeSetup registers this instance.
    /// </summary>
    internal class AddToHomeHandler : IConfigStrListener
    {
        /// <summary>
        /// None marks an ordinary source change. Initial is used when the wizard reports "done".
        /// Other is any other setup pass, and unlike Initial it does not put undetected sources
        /// into the media category.
        /// </summary>
        internal enum SetupMode
        {
            None = -1,
            Initial,
            Other
        }

        /// <summary>
        /// Per-source mode sent with each request. The hotplug path uses Manual for PC sources and
        /// Movable for all others, and the manual-setup path uses Manual or Instant.
        /// </summary>
        public enum AddToHomeMode
        {
            Instant = 0,
            Manual = 1,
            Movable = 2
        }

        /// <summary>
        /// Candidate list from the previous notification, used as the baseline for change
        /// detection. It is null when there were no candidates, and GetDetectedList then treats
        /// every source that has a detected name as new.
        /// </summary>
        private Dictionary<string, SourceInfo> previousSourceList;

        private IAddToHome eventHandler;

        /// <summary>
        /// Maps each valid HDMI type to its (state, setter) pair from
        /// GetHdmiDetectionStateAndSetter. Keys are added only in InitDetectionState, and later
        /// updates only overwrite existing keys.
        /// </summary>
        private Dictionary<SourceType, Tuple<string, string>> previousDetectionStateList;
        /// <summary>
        /// HDMI types whose detection moved from "not_detected" to a fallback state.
        /// UpdateDetectionFailedList adds each type at most once, and NotifyDeviceSetupDone clears
        /// the list when it requests these types.
        /// </summary>
        private List<SourceType> detectionFailedSourceList;

        private AppListManager alm = null;
        /// <summary>
        /// Cached feature flag. It stays null until a read succeeds.
        /// </summary>
        private static bool? isForceAddSourceIconToHome = null;
        public static bool IsForceAddSourceIconToHome
        {
            get
            {
                // When the read throws, the getter returns true without caching it, so the next
                // access tries the read again.
                if (isForceAddSourceIconToHome == null)
                {
                    try
                    {
                        bool force = system_info.GetCustomBoolean("com.quavilor/featureconf/eden.force_add_source_icon_to_home");
                        FSLogger.DebugC("[eden.force_add_source_icon_to_home|{0}]", force ? "T" : "F");
                        isForceAddSourceIconToHome = force;
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[IsForceAddSourceIconToHome] - {0}", e.Message);
                        return true;
                    }
                }

                return (bool)isForceAddSourceIconToHome;
            }
        }

        /// <summary>
        /// While true, NotifySourceListChangedEvent only refreshes the snapshot and requests
        /// nothing.
        /// </summary>
        private bool inSetupProcess = false;
        /// <summary>
        /// Set only when the wizard mode goes to "OFF" while the previous mode was "PNP_SETUP". It
        /// is cleared on the next setup event and when the wizard status becomes "done".
        /// </summary>
        private bool afterOOBE = false;
        private readonly static string WIZARD_MODE_VCONF_KEY = "memory/wizard/wizard_mode";
        /// <summary>
        /// Last wizard mode string seen, starting as "OFF". DeviceSetupMode and the manual-setup
        /// directAdd flag read it.
        /// </summary>
        private string lastMbrSetupMode = "OFF";

        public AddToHomeHandler(IAddToHome eventHandler)
        {
            FSLogger.DebugC("Create AddToHomeHandler");
            this.eventHandler = eventHandler;

            // Setup state must be known and the listeners registered before sources are looked at,
            // so that a notification raised during the wizard is gated correctly.
            InitializeSetup();

            alm = new AppListManager(null);
            // Taking the snapshot now makes the first notification compare against sources that
            // already exist instead of treating them all as newly detected.
            GetCandidateSourceList(null, out previousSourceList);
            InitDetectionState();
        }

        /// <summary>
        /// Runs at garbage-collection finalization and removes the two change listeners registered
        /// in InitializeSetup.
        /// </summary>
        ~AddToHomeHandler()
        {
            alm = null;
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.SETUPWIZARD_STATUS, this);
            Vconf.IgnoreKeyChanged(WIZARD_MODE_VCONF_KEY, OnWizardModeVconfCallBack);
        }

        /// <summary>
        /// The order of checks sets priority: no candidates, then an explicit setup pass, then the
        /// wizard in progress, then manual setup, then hotplug detection. Each path ends by
        /// replacing previousSourceList with the current candidates, so the next call compares
        /// against this one.
        /// </summary>
        public void NotifySourceListChangedEvent(Dictionary<string, SourceInfo> fullSourceList, SetupMode setup = SetupMode.None)
        {
            Dictionary<string, SourceInfo> currentSourceList;
            GetCandidateSourceList(fullSourceList, out currentSourceList);
            // GetCandidateSourceList returns null when no source is configurable. The snapshot
            // then becomes null, so the next call treats every named source as new.
            if (currentSourceList == null || currentSourceList.Count() == 0)
            {
                FSLogger.InfoC("No SOURCE to Handle AddToHome!!!");
                previousSourceList = currentSourceList;
                return;
            }

            // A setup pass skips the manual and hotplug logic. It also refreshes the stored HDMI
            // detection states so that later failure checks start from the states after setup.
            if (setup != SetupMode.None)
            {
                AddSetupList(currentSourceList, setup);
                UpdateDetectionStateList();
                previousSourceList = currentSourceList;
                return;
            }

            // Keeping the snapshot current during the wizard means sources that appear while it
            // runs are not reported as new once it ends.
            if (IsInSetupProcess())
            {
                previousSourceList = currentSourceList;
                return;
            }

            // Detection-state transitions are recorded before the manual path can return, so a
            // port that falls back is not lost when this call ends early.
            UpdateDetectionFailedList(currentSourceList);
            // When manual setup produced a request, the hotplug comparison is skipped for this
            // notification.
            if (AddManualSetupList(currentSourceList))
            {
                previousSourceList = currentSourceList;
                return;
            }

            List<string> addToHomeSourceList;
            GetDetectedList(previousSourceList, currentSourceList, out addToHomeSourceList);
            if (addToHomeSourceList.Count > 0)
            {
                // Only sources set by AutoDetection and not in the HOME_THEATER category are
                // requested. PC sources get Manual and all others get Movable. If every detected
                // source is filtered out, RequestAddToHome receives an empty dictionary and does
                // nothing.
                RequestAddToHome(addToHomeSourceList.Where(item => currentSourceList[item].SettingMethod == SourceSettingMethod.AutoDetection && currentSourceList[item].SourceCategory != SourceCategory.HOME_THEATER).ToDictionary(item => item, item => currentSourceList[item].SourceCategory != SourceCategory.PC ? AddToHomeMode.Movable : AddToHomeMode.Manual), AddToHomeManager.AddToHomeFrom.Hotplug);
            }

            // Every detected source leaves the failed list, including those filtered out of the
            // request above.
            foreach (string sourceID in addToHomeSourceList)
            {
                RemoveFromDetectionFailedList(sourceID);
            }

            previousSourceList = currentSourceList;
        }

        /// <summary>
        /// Detected sources are added one by one through their own category's AddSourceBG. Sources
        /// whose category is "d/media.category" are instead joined into one string and added in a
        /// single call. For an Initial pass, sources that were not detected are joined into the
        /// same string.
        /// </summary>
        private void AddSetupList(Dictionary<string, SourceInfo> currentSourceList, SetupMode setupMode)
        {
            FSLogger.DebugC("[{0}] Check Setup list", FSLogger.GetEnumName(setupMode));

            List<string> addToHomeSourceListForSetup;
            List<string> notDetectedSourceListForSetup;

            if (!GetSourceListForSetup(currentSourceList, out addToHomeSourceListForSetup, out notDetectedSourceListForSetup))
            {
                FSLogger.DebugC("empty setup list");
                return;
            }

            FSLogger.DebugC("detected source count: {0}, not detected source count: {1}", addToHomeSourceListForSetup.Count, notDetectedSourceListForSetup.Count);

            string setupSourceIDs = "";
            foreach (string sourceID in addToHomeSourceListForSetup)
            {
                SourceInfo sourceInfo;
                SourceManager.GetInstance().GetSourceInfo(sourceID, out sourceInfo);
                if (sourceInfo == null)
                {
                    FSLogger.ErrorC("   No source info [{0}]", sourceID);
                    continue;
                }

                // A source whose component ID cannot be built is skipped, because
                // GenerateComponentID returns null on failure.
                string component_id = GenerateComponentID(sourceInfo.SourceType, sourceID);
                if (String.IsNullOrEmpty(component_id))
                {
                    FSLogger.ErrorC("id is null [{0}]", sourceID);
                    continue;
                }

                Component category = null;
                int index = -1;
                // CheckCategory fills category by reference. It may stay null, which is why the
                // calls below use the null-conditional operator.
                Singleton<AddToHomeManager>.GetInstance().CheckCategory(component_id, AddToHomeManager.AddType.Source, ref category, ref index);
                FSLogger.ErrorC(category?.ID);
                if (category?.ID == "d/media.category")
                {
                    // Each ID is followed by "|", so two IDs give "id1|id2|" with a trailing
                    // separator.
                    setupSourceIDs += (component_id + "|");
                }
                else
                {
                    category?.AddSourceBG(component_id, AddToHomeManager.AddToHomeFrom.Setup);
                }
                FSLogger.InfoC("  addtohome source - [{0}][{1}]", component_id, category?.ID);
            }

            // Only the initial setup places undetected sources, and every one of them goes into
            // the media category.
            if (setupMode == SetupMode.Initial)
            {
                foreach (string sourceID in notDetectedSourceListForSetup)
                {
                    SourceInfo sourceInfo;
                    SourceManager.GetInstance().GetSourceInfo(sourceID, out sourceInfo);
                    if (sourceInfo == null)
                    {
                        FSLogger.ErrorC("   No source info [{0}]", sourceID);
                        continue;
                    }

                    string component_id = GenerateComponentID(sourceInfo.SourceType, sourceID);
                    if (string.IsNullOrEmpty(component_id))
                    {
                        FSLogger.ErrorC("id is null [{0}]", sourceID);
                        continue;
                    }

                    setupSourceIDs += (component_id + "|");
                    FSLogger.InfoC("  addtohome source - [{0}][{1}]", component_id, "d/media.category");
                }
            }

            // The media category is looked up only when there is something to add to it.
            if (!String.IsNullOrEmpty(setupSourceIDs))
            {
                Component mediaCategory = null;
                List<Component> source_first_category = new List<Component>();
                // Requests the first "s/firstscreen" component and searches the child list of
                // element 0 for the media category.
                AppListManager.GetInstance().GetComponents("s/firstscreen", ref source_first_category, 1, 1);
                foreach (Component c in source_first_category[0].m_control.listComponent)
                {
                    if (c.ID == "d/media.category")
                    {
                        mediaCategory = c;
                        break;
                    }
                }

                // When the media category is missing, the collected IDs are not added.
                if (mediaCategory == null)
                {
                    FSLogger.ErrorC("Can not find media category. notDetectedList count: {0}", notDetectedSourceListForSetup.Count);
                    return;
                }

                FSLogger.ErrorC(mediaCategory?.ID);
                mediaCategory?.AddSourceBG(setupSourceIDs, AddToHomeManager.AddToHomeFrom.Setup);
                FSLogger.InfoC("  AddSourceBG to Meida - [{0}]", setupSourceIDs);
            }
        }

        /// <summary>
        /// Returns true only when a request was sent. directAdd is passed as true only when the
        /// last wizard mode was "PROVIDER_RECOMMEND_SETUP".
        /// </summary>
        private bool AddManualSetupList(Dictionary<string, SourceInfo> currentSourceList)
        {
            Dictionary<string, AddToHomeMode> addToHomeSourceList;

            if (!MakeManualSetupList(currentSourceList, out addToHomeSourceList) || addToHomeSourceList == null || addToHomeSourceList.Count == 0)
            {
                return false;
            }

            bool directAdd = (lastMbrSetupMode == "PROVIDER_RECOMMEND_SETUP");
            RequestAddToHome(addToHomeSourceList, AddToHomeManager.AddToHomeFrom.ManualSetup, directAdd);
            return true;
        }

        /// <summary>
        /// A null or empty input is replaced by SourceManager's current list. Only sources whose
        /// type passes IsConfigurableSource are kept, and an empty result is returned as null, so
        /// callers must check for null.
        /// </summary>
        private void GetCandidateSourceList(Dictionary<string, SourceInfo> fullSourceList, out Dictionary<string, SourceInfo> candidateList)
        {
            candidateList = new Dictionary<string, SourceInfo>();
            if (fullSourceList == null || fullSourceList.Count == 0)
            {
                SourceManager.GetInstance().GetCurrentSourceInfoList(out fullSourceList);
            }

            List<string> sourceList = fullSourceList.Keys.ToList();
            foreach (string item in sourceList)
            {
                if (IsConfigurableSource(fullSourceList[item].SourceType))
                {
                    candidateList.Add(item, fullSourceList[item]);
                    SourceManager.PrintSourceInfo(fullSourceList[item]);
                }
            }

            if (candidateList.Count() == 0)
            {
                candidateList = null;
            }
        }

        private bool GetSourceListForSetup(Dictionary<string, SourceInfo> fullSourceList, out List<string> addToHomeSourceListForSetup, out List<string> notDetectedList)
        {
            FSLogger.DebugC("GetAddToHomeSetupSourceList");
            addToHomeSourceListForSetup = new List<string>();
            // The Where predicate does not depend on the entry. Every source is kept when Mbr is
            // supported or the force flag is set, and otherwise the dictionary is empty.
            Dictionary<string, SourceInfo> detectableSourceList = fullSourceList?
                .Where(kvp => Mbr.IsSupported() || IsForceAddSourceIconToHome == true)
                .ToDictionary(kvp => kvp.Key, kvp => kvp.Value) ?? new Dictionary<string, SourceInfo>();

            if (detectableSourceList.Count > 0)
            {
                // Passing null as the previous list makes every detectable source with a non-empty
                // detected name count as detected.
                GetDetectedList(null, detectableSourceList, out addToHomeSourceListForSetup);
            }
            else
            {
                FSLogger.Error("detectableSourceList empty");
            }

            // notDetectedList is taken before the home-theater filter on the next line, so a
            // detected source removed by that filter ends up in neither list.
            notDetectedList = detectableSourceList.Keys.Except(addToHomeSourceListForSetup).ToList();
            addToHomeSourceListForSetup = addToHomeSourceListForSetup.Where(item => detectableSourceList[item].SourceCategory != SourceCategory.HOME_THEATER).ToList();

            foreach (KeyValuePair<string, SourceInfo> item in detectableSourceList)
            {
                FSLogger.Error("detectable:: " + item.Key + ", " + item.Value.EditName);
            }

            foreach (string item in notDetectedList)
            {
                FSLogger.Error("notDetectedList:: " + item);
            }

            foreach (string item in addToHomeSourceListForSetup)
            {
                FSLogger.Error("addtohome:: " + item);
            }

            // True when there is anything to place, either detected or undetected.
            return (notDetectedList.Count > 0 || addToHomeSourceListForSetup.Count > 0);
        }

        /// <summary>
        /// Candidates come from SourceManager's added and modified lists and must have a detected
        /// name. A candidate qualifies only when SourceManager reports it as a live TV cable box
        /// and IsFullyChanged returns true. AutoDetection sources are left to the hotplug path. The
        /// ContainsKey check drops IDs that appear in both the added and the modified list.
        /// </summary>
        private bool MakeManualSetupList(Dictionary<string, SourceInfo> sourceList, out Dictionary<string, AddToHomeMode> addToHomeSourceList)
        {
            FSLogger.InfoC("MakeManualSetupList");
            List<string> sourceIDList;
            GetAddedAndModifiedSourceIDList(sourceList, out sourceIDList);

            if (sourceIDList.Count() == 0)
            {
                addToHomeSourceList = null;
                return false;
            }

            addToHomeSourceList = new Dictionary<string, AddToHomeMode>();
            foreach (string sourceID in sourceIDList)
            {
                if (!String.IsNullOrEmpty(sourceList[sourceID].DetectedName))
                {
                    if (SourceManager.GetInstance().IsLiveTVCableBox(sourceList[sourceID]) &&
                        IsFullyChanged(sourceID, sourceList[sourceID]) &&
                        !addToHomeSourceList.ContainsKey(sourceID))
                    {
                        if (sourceList[sourceID].SettingMethod == SourceSettingMethod.AutoDetection)
                        {
                            FSLogger.InfoC("{0} is detected by auto detection. Skip to manual add", sourceID);
                            // This continue also skips the failed-list removal below for this
                            // source.
                            continue;
                        }

                        // Manual setting gives Manual mode, and any other non-AutoDetection method
                        // gives Instant.
                        addToHomeSourceList.Add(sourceID, (sourceList[sourceID].SettingMethod == SourceSettingMethod.Manual) ? AddToHomeMode.Manual : AddToHomeMode.Instant);
                    }
                    else
                    {
                        FSLogger.ErrorC("Cannot AddToHome - CUR:[{0}]", FSLogger.GetEnumName(sourceList[sourceID].SourceType));
                    }

                    // Any source with a detected name leaves the failed list, whether or not it
                    // qualified above.
                    RemoveFromDetectionFailedList(sourceList[sourceID].SourceType);
                }
            }

            if (addToHomeSourceList.Count() == 0)
            {
                addToHomeSourceList = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// A source with no previous entry counts as fully changed. Otherwise it needs a different
        /// detected name, edit name, setting method and category, and its new method must be
        /// Manual. For example, if only the edit name changed, it counts only if its ID is a value
        /// in SourceManager's Mbr changed list.
        /// </summary>
        private bool IsFullyChanged(string sourceID, SourceInfo current)
        {
            bool ret = true;

            SourceInfo previousSourceListValue;
            if (previousSourceList != null && previousSourceList.TryGetValue(sourceID, out previousSourceListValue))
            {
                ret = (previousSourceListValue.DetectedName != current.DetectedName &&
                    previousSourceListValue.EditName != current.EditName &&
                       previousSourceListValue.SettingMethod != current.SettingMethod &&
                    current.SettingMethod == SourceSettingMethod.Manual &&
                    !(previousSourceListValue.SourceCategory == current.SourceCategory));

                if (!ret)
                {
                    FSLogger.DebugC("Is not fully changed, but exists in MbrChangedList!");
                    Dictionary<string, string> mbrChangedList;
                    SourceManager.GetInstance().GetMbrChangedList(out mbrChangedList);
                    ret = mbrChangedList.Any(kvp => kvp.Value == sourceID);
                }
            }

            FSLogger.ErrorC("[{0}] is fully changed ---> {1}", sourceID, ret ? "T" : "F");
            return ret;
        }

        /// <summary>
        /// Builds the ID from the source class of the type plus the source ID. It returns null when
        /// either call throws, and callers skip null or empty results.
        /// </summary>
        public static string GenerateComponentID(SourceType sourceType, string sourceID)
        {
            try
            {
                return Component.ComponentID(SourceIDConverter.SourceClassID(sourceType), sourceID);
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Keeps IDs from the added list and then the modified list that start with "HDMI", "AV" or
        /// "COMP" and exist in sourceList, in that order. An ID present in both lists is added
        /// twice.
        /// </summary>
        private void GetAddedAndModifiedSourceIDList(Dictionary<string, SourceInfo> sourceList, out List<string> sourceIDList)
        {
            sourceIDList = new List<string>();

            List<string> addedList;
            SourceManager.GetInstance().GetAddedList(out addedList);
            foreach (string id in addedList.Where(id => (id.StartsWith("HDMI") || id.StartsWith("AV") || id.StartsWith("COMP"))))
            {
                if (sourceList.ContainsKey(id))
                {
                    sourceIDList.Add(id);
                    FSLogger.ErrorC("Added - Candidates : [{0}]", id);
                    SourceManager.PrintSourceInfo(sourceList[id]);
                }
                else
                {
                    FSLogger.ErrorC("Non-exist [{0}]", id);
                }
            }

            List<string> modifiedList;
            SourceManager.GetInstance().GetModifiedList(out modifiedList);
            foreach (string id in modifiedList.Where(id => (id.StartsWith("HDMI") || id.StartsWith("AV") || id.StartsWith("COMP"))))
            {
                if (sourceList.ContainsKey(id))
                {
                    sourceIDList.Add(id);
                    FSLogger.ErrorC("Modified - Candidates : [{0}]", id);
                    SourceManager.PrintSourceInfo(sourceList[id]);
                }
                else
                {
                    FSLogger.ErrorC("Non-exist [{0}]", id);
                }
            }
        }

        /// <summary>
        /// Only valid HDMI, USB-C and DisplayPort sources are checked. A source counts when it is
        /// new with a non-empty detected name, when its name changed to a non-empty value, or when
        /// its detected name is "PC" and its setting method changed. For example, a previous name
        /// "" and a current name "TV" counts as modified. Sources that SourceManager categorizes as
        /// HOME_THEATER or Invalid are left out.
        /// </summary>
        private void GetDetectedList(Dictionary<string, SourceInfo> preSourceList, Dictionary<string, SourceInfo> postSourceList, out List<string> detectedList)
        {
            detectedList = new List<string>();
            if (postSourceList == null)
            {
                FSLogger.ErrorC("postSourceList is null!!!");
                return;
            }

            FSLogger.ErrorC("GetAddToHomeSourceList");
            foreach (KeyValuePair<string, SourceInfo> post in postSourceList)
            {
                if (!IsAutoDetectionSupportSource(post.Value.SourceType) && post.Value.SourceType != SourceType.USB_C && post.Value.SourceType != SourceType.DISPLAYPORT)
                {
                    continue;
                }

                bool hasNewDetectedName = ((preSourceList == null || !preSourceList.ContainsKey(post.Key)) && (post.Value.DetectedName != null && post.Value.DetectedName.Length > 0));
                if (hasNewDetectedName)
                {
                    FSLogger.ErrorC("hasNewDetectedName : [{0}]", post.Value.DetectedName);
                }

                bool hasModifiedDetectedName = (preSourceList != null && preSourceList.ContainsKey(post.Key) && (post.Value.DetectedName != null && post.Value.DetectedName.Length > 0) && post.Value.DetectedName != preSourceList[post.Key].DetectedName);
                if (hasModifiedDetectedName)
                {
                    FSLogger.ErrorC("hasModifiedDetectedName : [{0}] -> [{1}]", preSourceList[post.Key].DetectedName, post.Value.DetectedName);
                }

                bool hasSettingMethodChangedDevice = (preSourceList != null && preSourceList.ContainsKey(post.Key) && (post.Value.DetectedName != null && post.Value.DetectedName.Length > 0) && post.Value.DetectedName == "PC" && post.Value.SettingMethod != preSourceList[post.Key].SettingMethod);
                if (hasSettingMethodChangedDevice)
                {
                    FSLogger.ErrorC("hasSettingMethodChangedDevice : [{0}] - [{1}] -> [{2}]", post.Value.DetectedName, FSLogger.GetEnumName(preSourceList[post.Key].SettingMethod), FSLogger.GetEnumName(post.Value.SettingMethod));
                }

                if (hasNewDetectedName || hasModifiedDetectedName || hasSettingMethodChangedDevice)
                {
                    SourceCategory category = SourceManager.GetInstance().SourceCategory(post.Value);
                    if (category == SourceCategory.HOME_THEATER || category == SourceCategory.Invalid)
                    {
                        continue;
                    }

                    detectedList.Add(post.Key);
                    FSLogger.ErrorC("Detected : {0} ({1}, {2})", post.Key, post.Value.DetectedName, FSLogger.GetEnumName(category));
                }
            }

        }

        /// <summary>
        /// Wraps the dictionary, origin and directAdd flag in an FSEventManager.Object and hands it
        /// to the handler from the constructor. A null or empty dictionary raises nothing.
        /// </summary>
        private void RequestAddToHome(Dictionary<string, AddToHomeMode> sourceList, AddToHomeManager.AddToHomeFrom from, bool directAdd = false)
        {
            FSLogger.InfoC("RequestAddToHome");
            if (sourceList == null || sourceList.Count() == 0)
            {
                FSLogger.ErrorC("Empty SourceList for AddToHome");
                return;
            }

            this.eventHandler.OnAddToHome(new FSEventManager.Object(this, sourceList, from, directAdd));
        }

        /// <summary>
        /// Auto detection is treated as supported exactly for the HDMI types SourceManager reports
        /// as valid.
        /// </summary>
        private static bool IsAutoDetectionSupportSource(SourceType sourceType)
        {
            return (SourceManager.GetInstance().IsValidHdmiSource(sourceType));
        }

        /// <summary>
        /// Configurable means a valid HDMI type, USB-C, DisplayPort, AV1 to AV3 or COMP1 to COMP3.
        /// </summary>
        private static bool IsConfigurableSource(SourceType sourceType)
        {
            return (IsAutoDetectionSupportSource(sourceType) ||
                sourceType == SourceType.USB_C || sourceType == SourceType.DISPLAYPORT ||
                sourceType == SourceType.AV1 || sourceType == SourceType.AV2 || sourceType == SourceType.AV3 || sourceType == SourceType.COMP1 || sourceType == SourceType.COMP2 || sourceType == SourceType.COMP3);
        }


        private void InitializeSetup()
        {
            // Reads the current wizard mode before subscribing, so state is correct even if no
            // change event arrives.
            CheckInSetupProcessMode();

            Vconf.NotifyKeyChanged(WIZARD_MODE_VCONF_KEY, OnWizardModeVconfCallBack, IntPtr.Zero);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.SETUPWIZARD_STATUS, this);
        }

        /// <summary>
        /// Checks HDMI ports 1 to the configured count. For example, with a count of 4 and HDMI3
        /// not valid, HDMI1, HDMI2 and HDMI4 get entries if their state query succeeds. A count of
        /// zero or less leaves both collections empty.
        /// </summary>
        private void InitDetectionState()
        {
            previousDetectionStateList = new Dictionary<SourceType, Tuple<string, string>>();
            detectionFailedSourceList = new List<SourceType>();

            int totalCount;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SYSTEM_HDMI_PORT_COUNT, out totalCount);
            if (totalCount <= 0)
            {
                return;
            }

            for (int i = 1; i <= totalCount; i++)
            {
                SourceType sourceType = SourceTypeConverter.GetHdmiSourceType(i);
                if (!SourceManager.GetInstance().IsValidHdmiSource(sourceType))
                {
                    continue;
                }

                Tuple<string, string> detectionState;
                if (SourceManager.GetInstance().GetHdmiDetectionStateAndSetter(sourceType, out detectionState))
                {
                    FSLogger.ErrorC("Add {0} ({1},{2})", FSLogger.GetEnumName(sourceType), detectionState.Item1, detectionState.Item2);
                    previousDetectionStateList.Add(sourceType, detectionState);
                }
            }
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.DebugC("key: {0}, value: {1}", FSLogger.GetEnumName(key), changedValue);
            switch (key)
            {
                case FSConfigAdapter.StrKey.SETUPWIZARD_STATUS:
                    // A status of "done" triggers an Initial setup pass over SourceManager's
                    // current list, because a null list makes GetCandidateSourceList fetch it.
                    if (changedValue == "done")
                    {
                        NotifySourceListChangedEvent(null, SetupMode.Initial);
                        afterOOBE = false;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// "PNP_SETUP" and "INITIAL_SETUP" set inSetupProcess. The three device setup modes only
        /// record the mode. Any other value reads an integer key instead, where 1 means in setup,
        /// and leaves lastMbrSetupMode unchanged.
        /// </summary>
        private bool CheckInSetupProcessMode()
        {
            string setupModeString;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.SETUPWIZARD_MODE, out setupModeString);

            switch (setupModeString)
            {
                case "PNP_SETUP":
                case "INITIAL_SETUP":
                    inSetupProcess = true;
                    lastMbrSetupMode = setupModeString;
                    break;
                case "HOTPLUG_SETUP":
                case "UNIVERSAL_REMOTE_SETUP":
                case "PROVIDER_RECOMMEND_SETUP":
                    lastMbrSetupMode = setupModeString;
                    break;
                default:
                    int inSetup;
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SYSTEM_SETUPWIZARD_IN_SETUP_PROGRESSING, out inSetup);
                    inSetupProcess = (inSetup == 1) ? true : false;
                    break;
            }

            return inSetupProcess;
        }

        /// <summary>
        /// Reads the key node's string value as ANSI text and wraps it, and OnSetupEvent reads it
        /// back as element 0 of param.
        /// </summary>
        private void OnWizardModeVconfCallBack(IntPtr node, IntPtr userData)
        {        
            VconfKeyNode vconfKeyNode = Marshal.PtrToStructure<VconfKeyNode>(node);
            OnSetupEvent(new FSEventManager.Object(this, Marshal.PtrToStringAnsi(vconfKeyNode.strValue)));
        }

        private bool IsInSetupProcess()
        {
            FSLogger.DebugC("{0}", inSetupProcess ? "T" : "F");
            return inSetupProcess;
        }

        /// <summary>
        /// Whether a device setup mode was active is captured from the previous mode before it is
        /// overwritten. For example, going from "HOTPLUG_SETUP" to "OFF" ends setup and calls
        /// NotifyDeviceSetupDone, while going from "PNP_SETUP" to "OFF" sets afterOOBE. Other
        /// values leave inSetupProcess as it is.
        /// </summary>
        private void OnSetupEvent(FSEventManager.Object context)
        {
            FSLogger.DebugC("OnSetupEvent for MAIN Thread");
            string setupModeString = (string)((object[])context.param)[0];
            FSLogger.InfoC("OnSetupEvent: [{0}]", setupModeString);

            bool deviceSetupModeStarted = false;
            if (DeviceSetupMode(lastMbrSetupMode))
            {
                deviceSetupModeStarted = true;
            }

            // Resetting afterOOBE before the switch means only the OFF-after-PNP case leaves it
            // true.
            afterOOBE = false;
            switch (setupModeString)
            {
                case "PNP_SETUP":
                case "INITIAL_SETUP":
                    inSetupProcess = true;
                    break;
                case "OFF":
                    if (lastMbrSetupMode == "PNP_SETUP")
                    {
                        afterOOBE = true;
                    }
                    inSetupProcess = false;
                    if (deviceSetupModeStarted)
                    {
                        NotifyDeviceSetupDone();
                    }
                    break;
                default:
                    break;
            }

            // Recorded last, so that the checks above see the prior mode.
            lastMbrSetupMode = setupModeString;
        }

        private bool DeviceSetupMode(string setupMode)
        {
            return (setupMode == "HOTPLUG_SETUP" || setupMode == "UNIVERSAL_REMOTE_SETUP" || setupMode == "PROVIDER_RECOMMEND_SETUP");
        }

        /// <summary>
        /// Failed HDMI types are found from SourceManager's full current list, not the candidate
        /// list. Each is requested as Movable under its enum name from ToString, and the list is
        /// cleared before the request is sent.
        /// </summary>
        private void NotifyDeviceSetupDone()
        {
            Dictionary<string, SourceInfo> currentSourceList;
            SourceManager.GetInstance().GetCurrentSourceInfoList(out currentSourceList);

            UpdateDetectionFailedList(currentSourceList);
            if (detectionFailedSourceList.Count > 0)
            {
                Dictionary<string, AddToHomeMode> sourceList = detectionFailedSourceList.ToDictionary(item => item.ToString(), item => AddToHomeMode.Movable);
                foreach (KeyValuePair<string, AddToHomeMode> item in sourceList)
                {
                    FSLogger.DebugC("Request Add: {0}", item.Key);
                }

                detectionFailedSourceList.Clear();
                RequestAddToHome(sourceList, AddToHomeManager.AddToHomeFrom.Hotplug);
            }
        }

        /// <summary>
        /// Only types already tracked are refreshed. A failed query keeps the old state.
        /// </summary>
        private void UpdateDetectionStateList()
        {
            List<SourceType> previousSourceTypeList = new List<SourceType>(previousDetectionStateList.Keys);
            foreach (SourceType sourceType in previousSourceTypeList)
            {
                Tuple<string, string> detectionState;
                if (SourceManager.GetInstance().GetHdmiDetectionStateAndSetter(sourceType, out detectionState))
                {
                    FSLogger.ErrorC("Update {0} ({1},{2})", FSLogger.GetEnumName(sourceType), detectionState.Item1, detectionState.Item2);
                    previousDetectionStateList[sourceType] = detectionState;
                }
            }
        }

        /// <summary>
        /// Merges newly failed types into the persistent list, skipping types already present.
        /// </summary>
        private void UpdateDetectionFailedList(Dictionary<string, SourceInfo> currentSourceList)
        {
            List<SourceType> updateDetectionFailedSourceList = new List<SourceType>();
            GetDetectionFailedSourceList(currentSourceList, ref updateDetectionFailedSourceList);
            foreach (SourceType sourceType in updateDetectionFailedSourceList)
            {
                if (detectionFailedSourceList.Contains(sourceType))
                {
                    continue;
                }

                FSLogger.DebugC("Add {0}", FSLogger.GetEnumName(sourceType));
                detectionFailedSourceList.Add(sourceType);
            }
        }

        /// <summary>
        /// A tracked valid HDMI type counts as failed when its previous state was "not_detected"
        /// and its current pair is ("no_need", "mbr") or ("unknown", "autodetection"). The stored
        /// state is then replaced for every tracked type, so one transition is reported once.
        /// </summary>
        private void GetDetectionFailedSourceList(Dictionary<string, SourceInfo> curSourceList, ref List<SourceType> failedList)
        {
            if (curSourceList == null)
            {
                FSLogger.ErrorC("postSourceList is null!!!");
                return;
            }

            foreach (KeyValuePair<string, SourceInfo> sourceInfo in curSourceList)
            {
                if (!IsAutoDetectionSupportSource(sourceInfo.Value.SourceType))
                {
                    FSLogger.DebugC("no auto detectable. {0}", FSLogger.GetEnumName(sourceInfo.Value.SourceType));
                    continue;
                }

                if (!previousDetectionStateList.ContainsKey(sourceInfo.Value.SourceType))
                {
                    FSLogger.DebugC("no ContainsKey. {0}", FSLogger.GetEnumName(sourceInfo.Value.SourceType));
                    continue;
                }

                Tuple<string, string> previousState;
                if (!previousDetectionStateList.TryGetValue(sourceInfo.Value.SourceType, out previousState) || previousState == null)
                {
                    FSLogger.InfoC("fail get value. {0}", FSLogger.GetEnumName(sourceInfo.Value.SourceType));
                    continue;
                }

                Tuple<string, string> state;
                SourceManager.GetInstance().GetHdmiDetectionStateAndSetter(sourceInfo.Value.SourceType, out state);
                FSLogger.DebugC("[{0}] {1},{2} -> {3},{4}", FSLogger.GetEnumName(sourceInfo.Value.SourceType), previousState.Item1, previousState.Item2, state.Item1, state.Item2);
                if ((previousState.Item1 == "not_detected" &&
                     ((state.Item1 == "no_need" && state.Item2 == "mbr") ||
                     (state.Item1 == "unknown" && state.Item2 == "autodetection"))))
                {
                    FSLogger.InfoC("Add {0} to failedList", FSLogger.GetEnumName(sourceInfo.Value.SourceType));
                    failedList.Add(sourceInfo.Value.SourceType);
                }

                previousDetectionStateList[sourceInfo.Value.SourceType] = state;
            }
        }

        /// <summary>
        /// Ignores IDs without "HDMI". Text from the first "/" onward is dropped, for example
        /// "HDMI2/x" becomes "HDMI2", and the rest is parsed case-insensitively as a SourceType
        /// name.
        /// </summary>
        private void RemoveFromDetectionFailedList(string sourceID)
        {
            if (sourceID == null || !sourceID.Contains("HDMI"))
            {
                return;
            }

            if (sourceID.Contains("/"))
            {
                sourceID = sourceID.Substring(0, sourceID.IndexOf("/"));
            }

            SourceType sourceType = (SourceType)Enum.Parse(typeof(SourceType), sourceID, true);
            FSLogger.InfoC("{0} -> {1}. Check to remove from detection failed list", sourceID, FSLogger.GetEnumName(sourceType));
            if (IsAutoDetectionSupportSource(sourceType))
            {
                RemoveFromDetectionFailedList(sourceType);
            }
        }

        /// <summary>
        /// Removing a type that is not in the list does nothing.
        /// </summary>
        private void RemoveFromDetectionFailedList(SourceType sourceType)
        {
            if (detectionFailedSourceList.Contains(sourceType))
            {
                FSLogger.ErrorC("Remove from detectionFailedSourceList. {0}", FSLogger.GetEnumName(sourceType));
                detectionFailedSourceList.Remove(sourceType);
            }
        }

        /// <summary>
        /// Returns false when auto detection is not supported during OOBE and the wizard is in PNP
        /// setup or has just left it. Otherwise it returns true.
        /// </summary>
        private bool NeedToAddDetectedSources()
        {
            if (FSSystemProperty.IsAutoDetectionOOBESupport == false &&
                (lastMbrSetupMode == "PNP_SETUP" || afterOOBE == true))
            {
                FSLogger.InfoC("Auto Detection is not supported during OOBE. Do not add source tiles to launcher.");
                return false;
            }

            return true;
        }
    }
}
