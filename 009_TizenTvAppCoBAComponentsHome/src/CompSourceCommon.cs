/*
 * Provides the home screen's shared helpers for source tiles. It maps source categories to
 * launcher category IDs and builds the edit-menu payload for a source. It converts and validates
 * component IDs, changes the source or launches apps either directly or through the multi-screen
 * path, and picks icon resources. It also decides which TV or TV Plus tile type a component stands
 * for. Device feature flags are read on first access and cached in nullable static fields. Two
 * lock-guarded dictionaries of app ID lists, keyed by launcher vconf key, are filled by
 * SetOtherAppList and read by GetOtherAppList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using static Tizen.TV.Service.CoBA.BPI.MessageBox;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static partial class CompSourceCommon
    {
        /// <summary>
        /// IsValidComponentID requires class IDs to start with this prefix, and the rest of the
        /// class ID, upper-cased, must begin the instance ID. For example, class ID
        /// "s/source.layer.hdmi" leaves "hdmi", so an instance ID "HDMI2" passes and "USB1" fails.
        /// </summary>
        private static readonly string SOURCE_CLASSID_PREFIX = "s/source.layer.";
        /// <summary>
        /// Launcher category for media content. It is the default target in sourceCategoryTable,
        /// and GetOtherAppList falls back to it when the requested category has no vconf keys.
        /// </summary>
        private static readonly string MEDIA_CATEGORY_ID = "d/media.category";
        private static readonly string GAME_CATEGORY_ID = "d/game.category";
        private static readonly string DAILYPLUS_CATEGORY_ID = "d/lifeplus.category";
        /// <summary>
        /// Every listed category maps to the media category except GAME_CONSOLE and PC. The PC
        /// entry is evaluated once, when the type is initialised: Ark devices get the game
        /// category, otherwise Smart Monitors get the lifeplus category, otherwise media.
        /// Categories not listed here, such as EXTERNAL, have no entry.
        /// </summary>
        internal static Dictionary <SourceCategory, string> sourceCategoryTable = new Dictionary<SourceCategory, string>()
        {
            {SourceCategory.Invalid, MEDIA_CATEGORY_ID},
            {SourceCategory.None, MEDIA_CATEGORY_ID},
            {SourceCategory.CABLE_BOX, MEDIA_CATEGORY_ID},
            {SourceCategory.DISC_PLAYER, MEDIA_CATEGORY_ID},
            {SourceCategory.HOME_THEATER, MEDIA_CATEGORY_ID},
            {SourceCategory.OTT, MEDIA_CATEGORY_ID},
            {SourceCategory.DTV, MEDIA_CATEGORY_ID},
            {SourceCategory.ANALOG, MEDIA_CATEGORY_ID},
            {SourceCategory.GAME_CONSOLE, GAME_CATEGORY_ID},
            // If Product is Smart Monitor, its main layer display via launcher. This means PC/mobile contents are more utilized than media contents in productivity aspect.
            // In common aspect, game and PC is neighbor. It changes whenever these category is undefined, but it seems will be preserved.
            {SourceCategory.PC, (FSSystemProperty.IsArk? GAME_CATEGORY_ID: (FSSystemProperty.IsSmartMonitor? DAILYPLUS_CATEGORY_ID : MEDIA_CATEGORY_ID))},
            {SourceCategory.MOBILE, MEDIA_CATEGORY_ID},
            {SourceCategory.URL, MEDIA_CATEGORY_ID},
            {SourceCategory.BROWSER, MEDIA_CATEGORY_ID}
        };

        /// <summary>
        /// IsValidComponentID matches these with Contains on the whole component ID, not with
        /// equality. Any ID containing one of them as a substring (for example "tv" anywhere in the
        /// string) is accepted without the prefix checks.
        /// </summary>
        private static string[] exceptionalSourceType = {"tv", "connectionguide", "universalremote", "remoteworkspace", 
                                                         Globals.CLASS_ID_EXTERNAL_MLED_MULTIVIEW, Globals.CLASS_ID_EXTERNAL_REMOTE_KEY_GUIDE,
                                                         Globals.CLASS_ID_EXTERNAL_TV_TO_LUXO, Globals.CLASS_ID_EXTERNAL_TV_TO_LUXO_DEVICE_LIST};

        /// <summary>
        /// Builds the string map the edit menu needs for one source and hands it back through
        /// payload. An unknown instanceID throws before anything is assigned. Resource titles and
        /// icons serve as fallbacks wherever the SourceInfo has no detected or edited value.
        /// Entries whose value is an empty string are dropped before returning.
        /// </summary>
        public static void GetPayloadForEditMenu(string instanceID, out Dictionary<string, string> payload)
        {
            FSLogger.InfoC("GetPayloadForEditMenu() called!!!");
            SourceInfo sourceInfo;
            SourceManager.GetInstance().GetSourceInfo(instanceID, out sourceInfo);
            if (null == sourceInfo)
                throw new Exception(Globals.EXCEPTION_NON_EXIST_SOURCE_ID + " : [" + instanceID + "]");


            // The card type is the SourceType enum name and selects the preview resource, unless
            // the HDMI_CAM condition flag replaces it.
            string cardType = sourceInfo.SourceType.ToString();

            //Use MIC Resource instead of HDMI1 Resource
            if (sourceInfo.Conditions.HasFlag(SourceCondition.HDMI_CAM))
                cardType = SourceCondition.HDMI_CAM.ToString();

            Tuple<string, string, string, string, string> resourceInfo;
            // In the returned tuple, Item1 is used below as the default title and Item2 as the
            // default icon path.
            ResourceSource.GetResourceInfoWithFullPath(ResourceSource.ComponentType.SourcePreview, cardType, out resourceInfo);

            // The category name is parsed case-insensitively into an edit-menu item. Names with no
            // matching member come back as EditMenuItem.None, which blocks the device-type
            // override below.
            var category = SourceManager.GetInstance().SourceCategory(sourceInfo);
            ResourceSource.EditMenuItem menuItem = ConvertSourceDeviceTypeToMenuItem(category.ToString());

            bool userEdited = IsUserEditedSource(sourceInfo, menuItem);

            // A null or empty EditDeviceType is normalised to the literal "none", so the menu
            // always receives a device type.
            var editDeviceType = string.IsNullOrEmpty(sourceInfo.EditDeviceType) ? "none" : sourceInfo.EditDeviceType;

            //Definition edit type for Active source in Edit mode
            if (editDeviceType == "none" && string.IsNullOrEmpty(sourceInfo.DetectedName) && menuItem != ResourceSource.EditMenuItem.None)
                editDeviceType = menuItem.ToString();

            // sourceNumber is the integer value of the SourceType enum. For EXTERNAL sources with
            // the LIVETV flag, sourceName is the resource title unless ConnectedToPC is also set.
            // In that case the edited name is used, except when it is exactly "PC", which again
            // gives the resource title. All other sources use EditName, falling back to the
            // resource title. ReplacedSourceName carries the resource title only for LIVETV
            // sources.
            var payloadForMenu =
                new Dictionary<string, string>()
                {
                    {"sourceId", instanceID},
                    {"sourceNumber", Convert.ToInt32(sourceInfo.SourceType).ToString()},
                    {"sourceTypeName", sourceInfo.DetectedName ?? resourceInfo.Item1},
                    {"sourceIcon", string.IsNullOrEmpty(sourceInfo.DetectedName) ? resourceInfo.Item2 : (sourceInfo.OrgIconPath ?? resourceInfo.Item2)},
                    {"mbrIndex", Convert.ToInt32(sourceInfo.MbrActivityIndex).ToString()},
                    {"deviceType", editDeviceType},
                    {"sourceName", (sourceInfo.SourceCategory == SourceCategory.EXTERNAL && sourceInfo.Conditions.HasFlag(SourceCondition.LIVETV)) ? (sourceInfo.Conditions.HasFlag(SourceCondition.ConnectedToPC) ? (sourceInfo.EditName=="PC" ? resourceInfo.Item1 : sourceInfo.EditName) : resourceInfo.Item1) : sourceInfo.EditName ?? resourceInfo.Item1}
                    , {"ReplacedSourceName", (sourceInfo.Conditions.HasFlag(SourceCondition.LIVETV) ? resourceInfo.Item1 : "none" )}
                };

            foreach (var val in payloadForMenu)
            {
                FSLogger.InfoC("  %s1 - %s2", val.Key, val.Value);
            }

            // The keys are copied into a list first, because removing entries from a Dictionary
            // while enumerating its Keys throws InvalidOperationException.
            var valuesToRemove = payloadForMenu.Keys.Where(k => payloadForMenu[k].Length == 0).ToList();
            foreach (var key in valuesToRemove)
            {
                payloadForMenu.Remove(key);
            }

            payload = payloadForMenu;
        }

        /// <summary>
        /// Forwards the previous edit payload and the menu result to SourceManager. A null payload
        /// is skipped. Any exception is only logged, so the caller gets no failure signal.
        /// </summary>
        public static void SetEditInfo(Dictionary<string, string> previousEditPayload, string result)
        {
            if (null == previousEditPayload)
            {
                FSLogger.InfoC("Previous Edit Payload is null... SKIP");
                return;
            }

            try
            {
                SourceManager.GetInstance().SetEditInfoToSourceList(previousEditPayload, result);
            }
            catch (Exception e)
            {
                FSLogger.InfoC("Exception: %s1", e.Message);
            }
        }

        /// <summary>
        /// Returns only the instance part of a composite component ID, split by
        /// Component.SeperateComponentID. The class part is discarded.
        /// </summary>
        public static string InstanceID(string id)
        {
            string cid, iid;
            Component.SeperateComponentID(id, out cid, out iid);
            return iid;
        }

        /// <summary>
        /// Uses the enum member's name as the instance ID, so each SourceType gets one default
        /// component ID.
        /// </summary>
        public static string GenerateComponentID(SourceType sourceType)
        {
            return GenerateComponentID(sourceType, sourceType.ToString());
        }

        /// <summary>
        /// Combines the class ID derived from the source type with the given instance ID. Any
        /// exception is logged and turned into null, so callers must handle a null ID.
        /// </summary>
        public static string GenerateComponentID(SourceType sourceType, string sourceID)
        {
            try
            {
                return Component.ComponentID(SourceIDConverter.SourceClassID(sourceType), sourceID);
            }
            catch (Exception e)
            {
                FSLogger.Error(e);
                return null;
            }
        }

        /// <summary>
        /// Maps an external component ID to a source-layer component ID. Source-layer IDs are
        /// returned unchanged. Live TV IDs whose instance starts with "HDMI" are rewritten by
        /// replacing every "livetv" substring with "source.layer.hdmi". Every other live TV ID
        /// becomes the TV component with instance "TV". Any other prefix yields null.
        /// </summary>
        public static string CompSourceIDFromExtID(string id)
        {
            if (id.StartsWith(Globals.CLASS_ID_SOURCE_LAYER))
            {
                return id;
            }

            if (id.StartsWith(Globals.LIVETV_CLASSID))
            {
                string cid, iid;
                Component.SeperateComponentID(id, out cid, out iid);
                if (iid.StartsWith("HDMI"))
                    return id.Replace("livetv", "source.layer.hdmi");
                else
                    return Component.ComponentID(Globals.CLASS_ID_TV, "TV");
            }

            return null;    // NOT Found
        }

        /// <summary>
        /// Enum.Parse is case-insensitive here, so "pc" and "PC" both match. Any parse failure,
        /// including null, empty or unknown names, is logged and returns EditMenuItem.None.
        /// Enum.Parse also accepts numeric strings, which map to that underlying value.
        /// </summary>
        public static ResourceSource.EditMenuItem ConvertSourceDeviceTypeToMenuItem(string sourceDeviceType)
        {
            try {
                ResourceSource.EditMenuItem menuItem = (ResourceSource.EditMenuItem)Enum.Parse(typeof(ResourceSource.EditMenuItem), sourceDeviceType, true);
                FSLogger.InfoC("  [%s1]", FSLogger.GetEnumName(menuItem));
                return menuItem;
            }
            catch (Exception e)
            {
                FSLogger.InfoC("Exception: %s1", e.Message);
                return ResourceSource.EditMenuItem.None;
            }

        }

        /// <summary>
        /// Treats a source as user-edited when its EditName differs from the default title of its
        /// edit-menu item. A null EditName compares unequal to any non-null title, so it counts as
        /// edited. A failure looking up the title returns false.
        /// </summary>
        public static bool IsUserEditedSource(SourceInfo sourceInfo, ResourceSource.EditMenuItem menuItem)
        {
            try
            {
                string menuName = ResourceSource.EditMenuItemTitle(menuItem);
                FSLogger.InfoC("EditName: [%s1]", sourceInfo.EditName);
                FSLogger.InfoC("EditMenu: [%s1]", menuName);

                return (sourceInfo.EditName != menuName);
            }
            catch(Exception e)
            {
                FSLogger.InfoC("Exception: %s1", e.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns true only for a component that is not the original and is in the
        /// WaitingForUserResponse state. All other combinations return false.
        /// </summary>
        public static bool IsMovableState(bool originalComponent, Component comp)
        {
            if (!originalComponent && comp.GetStatus() == Component.Status.WaitingForUserResponse)
            {
                FSLogger.InfoC("MovableState : %s1 is waiting for user response on %s2.", comp.ID, comp.Parent?.ID);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates a fresh AppListManager with a null argument, fetches the components registered
        /// under componentID, and checks whether the given instance is among them using ==. A
        /// failed lookup is reported as invalid. Both outcomes are logged at error level.
        /// </summary>
        public static bool IsValidComponent(string componentID, Component component)
        {
            List<Component> compList = new List<Component>();
            if (new AppListManager(null).GetComponents(componentID, ref compList))
            {
                if (compList.Any(comp => comp == component))
                {
                    FSLogger.ErrorC("Valid [%s1]", componentID);
                    return true;
                }
            }

            FSLogger.ErrorC("Invalid [%s1]", componentID);
            return false;
        }
        /// <summary>
        /// The ID is split first, so a malformed ID throws and returns false even if it would match
        /// the exception list. After that, the exceptional substrings are checked, then the class
        /// prefix, then the instance prefix. The prefix checks throw internally, and the catch logs
        /// the failure and turns it into false.
        /// </summary>
        public static bool IsValidComponentID(string componentID)
        {
            try
            {
                string cid, iid;
                Component.SeperateComponentID(componentID, out cid, out iid);
                if (exceptionalSourceType.Any(id => componentID.Contains(id)))
                    return true;
                if(!cid.StartsWith(SOURCE_CLASSID_PREFIX))
                {
                    throw new Exception("[" + componentID + "] wrong ClassID");
                }
                if(!iid.StartsWith(cid.Substring(SOURCE_CLASSID_PREFIX.Length).ToUpperInvariant()))
                {
                    throw new Exception("[" + componentID + "] wrong InstanceID");
                }
                return true;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }

            return false;
        }

        /// <summary>
        /// Looks up the source and either hands a change_source payload to the multi-screen
        /// launcher or switches directly through SourceChangeContext. An unknown sourceID is logged
        /// and ignored. prefixTitle is only used on the direct path, and direct-path exceptions are
        /// logged, not rethrown.
        /// </summary>
        public static void ChangeSource(string sourceID, Tuple<string, string> resourceInfo = null, string prefixTitle = null, bool viaMultiScreen = false)
        {
            SourceInfo sourceInfo;
            SourceManager.GetInstance().GetSourceInfo(sourceID, out sourceInfo);

            if (null == sourceInfo)
            {
                FSLogger.ErrorC("%s1 sourceInfo is null", sourceID);
                return;
            }

            if (viaMultiScreen)
            {
                // The name falls back from EditName to DetectedName to the resource title, unlike
                // the edit menu, which prefers the detected name. With no resourceInfo, sourceName
                // and sourceIcon can be null values in the dictionary.
                Dictionary<string, string> payload = new Dictionary<string, string>()
                {
                    {"change_source", Convert.ToInt32(sourceInfo.SourceType).ToString() },
                    {"sourceName", sourceInfo.EditName ?? sourceInfo.DetectedName ?? resourceInfo?.Item1 },
                    {"sourceIcon", sourceInfo.IconPath ?? resourceInfo?.Item2 },
                    {"mbrIndex", Convert.ToInt32(sourceInfo.MbrActivityIndex).ToString() },
                    {"uniqueKey", sourceInfo.UniqueKey }
                };

                CompSourceMultiviewCommon.LaunchMultiScreenForSourceChange(payload);
            }
            else
            {
                try
                {
                    SourceChangeContext.ChangeSource(sourceInfo, resourceInfo, prefixTitle);
                }
                catch (Exception e)
                {
                    FSLogger.ErrorC("[%s1] - Source Change Error : %s2 ", sourceID, e.Message);
                }
            }
        }

        /// <summary>
        /// On the multi-screen path, appID is not used and the payload goes to the multi-screen
        /// launcher as is. On the direct path the launch is timed by CheckTime, and the focused
        /// VSID request is made before AppLauncher.LaunchApp.
        /// </summary>
        public static void LaunchApp(string appID, Dictionary<string, string> payload = null, bool viaMultiScreen = false)
        {
            if (viaMultiScreen)
            {
                CompSourceMultiviewCommon.LaunchMultiScreenForSourceChange(payload);
            }
            else
            {
                using (new CheckTime("LaunchApp : [" + appID + "]"))
                {
                    // This mutates the caller's dictionary. Dictionary.Add throws
                    // ArgumentException if the key is already present, for example when the same
                    // payload instance is passed twice. A null payload skips this step.
                    payload?.Add("__K_EX_FORCE_BOOST", "enable");

                    CompSourceMultiviewCommon.RequestToSetFocusedVSID(appID);

                    FSLogger.CheckTimeC("BEGIN - LaunchApp : [%s1]", appID);
                    AppLauncher.LaunchApp(appID, payload);
                    FSLogger.CheckTimeC("END - LaunchApp : [%s1]", appID);
                }
            }
        }

        /// <summary>
        /// Picks the label and two icon paths for a source tile by priority. First come edit-menu
        /// resources when the icon was edited, then brand-logo paths, then MBR activity-mode
        /// resources for multi-tune sources. An exception in one branch is logged and falls through
        /// to the next. When nothing applies, info is null.
        /// </summary>
        public static void CoordinateIconPath(SourceInfo sourceInfo, out Tuple<string, string, string> info)
        {
            var edittedLabel = sourceInfo.EditName;
            var category = SourceManager.GetInstance().SourceCategory(sourceInfo);

            var isBrandLogo = sourceInfo.Conditions.HasFlag(SourceCondition.BrandLogo);
            var isBrandLogoApp = (!string.IsNullOrEmpty(sourceInfo.LauncherFocusedIconPath)
                                    && !string.IsNullOrEmpty(sourceInfo.LauncherUnfocusedIconPath));

            // True only when IconPath is non-null and differs from OrgIconPath. A null IconPath
            // makes the ?. expression null, and null == false is false.
            bool isEdittedIconPath = sourceInfo.IconPath?.Equals(sourceInfo.OrgIconPath) == false;
            if (isEdittedIconPath)
            {
                FSLogger.InfoC("try to get Edit resources");
                try
                {
                    // This branch keys the resource on the category reported by SourceManager,
                    // while the brand-logo branch below uses SourceInfo.SourceCategory directly.
                    var eType = category.ToString();
                    var menuItem = ConvertSourceDeviceTypeToMenuItem(eType);

                    Tuple<string, string, string> editInfo;
                    ResourceSource.GetEditMenuResource(menuItem, sourceInfo.SourceType.ToString(), out editInfo);

                    // When the category has no edit-menu item, the label slot is null and only the
                    // two icon paths from the resource are kept.
                    info = new Tuple<string, string, string>((menuItem == ResourceSource.EditMenuItem.None)? null : editInfo.Item1, editInfo.Item2, editInfo.Item3);
                    return;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                }
            }

            if (isBrandLogo)
            {
                FSLogger.InfoC("try to get Brand Logo resources");
                try
                {
                    // A brand-logo source that has both launcher icon paths uses its own three
                    // paths. Otherwise its IconPath is combined with the edit-menu icons for its
                    // category.
                    if (isBrandLogoApp)
                    {
                        info = new Tuple<string, string, string>(sourceInfo.IconPath, sourceInfo.LauncherFocusedIconPath, sourceInfo.LauncherUnfocusedIconPath);
                    }
                    else
                    {
                        var menuItem = ConvertSourceDeviceTypeToMenuItem(sourceInfo.SourceCategory.ToString());
                        Tuple<string, string, string> editInfo;
                        ResourceSource.GetEditMenuResource(menuItem, sourceInfo.SourceType.ToString(), out editInfo);

                        info = new Tuple<string, string, string>(sourceInfo.IconPath, editInfo.Item2, editInfo.Item3);
                    }
                    return;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                }
            }

            SourceMbrActivityMode activityMode = SourceManager.GetInstance().MbrActivityMode(sourceInfo);
            if (sourceInfo.Conditions.HasFlag(SourceCondition.MULTI_TUNE) && activityMode != SourceMbrActivityMode.None)
            {
                FSLogger.InfoC("try to get MBR resources");
                try
                {

                    // Converts between the two activity-mode enums by member name, ignoring case.
                    // A mode with no same-named member throws, and the method falls through to the
                    // null result.
                    ResourceSource.MbrActivityMode featureClass = (ResourceSource.MbrActivityMode)Enum.Parse(typeof(ResourceSource.MbrActivityMode), activityMode.ToString(), true);

                    Tuple<string, string, string> mbrInfo;
                    ResourceSource.GetActivityModeResource(featureClass, out mbrInfo);
                    // A null resource tuple for the mode is not an error, and info ends up null
                    // below.
                    if (mbrInfo is not null)
                    {
                        info = new Tuple<string, string, string>(mbrInfo.Item1, mbrInfo.Item2, mbrInfo.Item3);
                        return;
                    }
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                }
            }

            FSLogger.InfoC("NOTHING to get ... ");

            info = null;
        }

        /// <summary>
        /// Parses UIJson and returns the string at its "title" node. Any exception while parsing or
        /// reading returns defaultTitle instead. Dispose is only reached on the success path.
        /// </summary>
        public static string ExtractTitle(string id, string UIJson, string defaultTitle)
        {
            string title = null;
            try
            {
                JsonMap jsonMap = new JsonMap();
                jsonMap.Parse(UIJson);
                title = jsonMap.GetValueStr(jsonMap.GetNode("title"));
                FSLogger.InfoC("[%s1] Extracted Tile : %s2", id, title);
                jsonMap.Dispose();
            }
            catch (Exception e)
            {
                FSLogger.InfoC("[%s1] No Title : %s2", id, e.Message);
                title = defaultTitle;
            }
            return title;
        }

        /// <summary>
        /// Tri-state cache: null means the device properties have not been read yet.
        /// </summary>
        private static bool? isOnlySupportVirtualService = null;

        /// <summary>
        /// True when the device has no tuner but supports TV Plus. The result is computed once and
        /// cached. If reading the properties throws, false is returned without caching, so the next
        /// access tries again.
        /// </summary>
        public static bool IsOnlySupportVirtualService
        {
            get
            {
                if (!isOnlySupportVirtualService.HasValue)
                {
                    try
                    {
                        //[Fix case with tuner 0 but DTV supported]
                        isOnlySupportVirtualService = FSSystemProperty.NumberOfTuner == 0 && FSSystemProperty.IsTVPLUSSupport;
                        FSLogger.DebugC("[IsOnlySupportVirtualService] : %s1]", (isOnlySupportVirtualService ?? false)? "T" : "F");
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception: %s1", e.Message);
                        return false;
                    }
                }

                return (bool)isOnlySupportVirtualService;
            }
        }

        /// <summary>
        /// Returns None for any component that is not the TV class. A TV component without a
        /// parent, or under a source layer that supports TV Plus, or on a device with only virtual
        /// service, maps by instance ID: TV_TV gives TV, anything else gives TVPlus. Sidebar mode
        /// without virtual-only support gives the combined TV|TVPlus flags. A parent that is not
        /// the source layer gives None.
        /// </summary>
        public static Globals.TVType GetTVTypeFromComponent(Component component)
        {
            if (component.ClassID != Globals.CLASS_ID_TV)
            {
                return Globals.TVType.None;
            }
            else if(null == component.Parent)       // ONLINE UPDATE
            {
                // The | operator binds tighter than ?:, so the last alternative is the combined
                // TV|TVPlus value.
                if (IsSidebarMode)
                    return IsOnlySupportVirtualService ? ((component.InstanceID == Globals.TV_TV) ? Globals.TVType.TV : Globals.TVType.TVPlus) : Globals.TVType.TV | Globals.TVType.TVPlus;
                else
                    return (component.InstanceID == Globals.TV_TV) ? Globals.TVType.TV : Globals.TVType.TVPlus;
            }
            else if (component.Parent.ClassID != Globals.CLASS_ID_SOURCE_LAYER)
            {
                return Globals.TVType.None;
            }
            else if (CompSourceMultiviewCommon.HasSupportFeature(component.Parent.InstanceID, Globals.SUPPORT_FEATURE_TVPLUS) || IsOnlySupportVirtualService)
            {
                return (component.InstanceID == Globals.TV_TV) ? Globals.TVType.TV : Globals.TVType.TVPlus;
            }
            return Globals.TVType.TV | Globals.TVType.TVPlus;
        }

        /// <summary>
        /// Resolves a requested tile type to one that can actually play. TV is returned without a
        /// channel query. For TVPlus, the result is TVPlus only if the channel query succeeds with
        /// at least one channel, else None. Any other value, including the combined flags, becomes
        /// TVPlus when channels exist and TV otherwise. For example, TV|TVPlus with zero channels
        /// gives TV.
        /// </summary>
        public static Globals.TVType RealTVType(Globals.TVType type)
        {
            if (type.Equals(Globals.TVType.TV))
            {
                return Globals.TVType.TV;
            }

            int count = 0;
            bool success = VirtualService.GetInstance().GetAllTVPlusChannelsInDB(ref count);
            if (type.Equals(Globals.TVType.TVPlus))
            {
                return (success && count > 0) ? Globals.TVType.TVPlus : Globals.TVType.None;
            }
            else
            {
                return (success && count > 0) ? Globals.TVType.TVPlus : Globals.TVType.TV;
            }
        }

        /// <summary>
        /// The TV tile is available when at least one RF channel exists. It is also available when
        /// cached TV key profiles exist and the current antenna and service mode is a TV key mode,
        /// even with no RF channels. A count of zero or below counts as no RF channels.
        /// </summary>
        public static bool IsTVTileAvailableForExternalLayer()
        {
            int RFChannelCount = TVServiceManager.GetInstance().GetRFChannelCount();
            FSLogger.InfoC("GetRFChannelCount - [RF:%d1]", RFChannelCount);

            bool isAvailable = RFChannelCount > 0;

            TVKeyManager.TVKeyCacheData cachedData;
            TVKeyManager.GetInstance().GetTVKeyProfiles(out cachedData);

            if (cachedData != null && cachedData.profiles.Count > 0)
            {
                Tizen.TV.Broadcast.TVService.Types.TvMode tvMode;
                TVServiceManager.GetInstance().GetCurrentTvMode(out tvMode);
                if (TVKeyManager.GetInstance().IsTVKeyTvMode(tvMode))
                {
                    FSLogger.InfoC("current is tvkey tvmode. (%s1, %s2)", FSLogger.GetEnumName(tvMode.antennaMode),FSLogger.GetEnumName(tvMode.serviceMode));
                    isAvailable = true;
                }
            }

            return isAvailable;
        }

        /// <summary>
        /// The TV Plus tile is available when the configured supported-antenna count is greater
        /// than zero.
        /// </summary>
        public static bool IsTVPlusTileAvailableForExternalLayer()
        {
            int tvplusCount;
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TVPLUS_SUPPORTED_ANTENNA_COUNT, out tvplusCount);

            return tvplusCount > 0;
        }

        private static readonly string FMS_NO_HDMI_IDENT = "com.quavilor/featureconf/hdmi_cable_ident_dont_support";
        private static bool? noHdmiIdent = null;
        /// <summary>
        /// Read once from the system custom boolean and then cached. If the read throws, false is
        /// returned without caching, so the next access retries.
        /// </summary>
        public static bool IsNoHdmiIdent
        {
            get
            {
                if (!noHdmiIdent.HasValue)
                {
                    try
                    {
                        noHdmiIdent = Tizen.TV.System.Config.system_info.GetCustomBoolean(FMS_NO_HDMI_IDENT);
                        FSLogger.DebugC("[%s1|%s2]", FMS_NO_HDMI_IDENT, (noHdmiIdent ?? false) ? "T" : "F");
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[%s1] - %s2", FMS_NO_HDMI_IDENT, e.Message);
                        return false;
                    }
                }

                return (bool)noHdmiIdent;
            }
        }

        private static readonly string FMS_ANDROID_ON_TIZEN_SUPPORT = "com.quavilor/featureconf/android_on_tizen.support";
        private static bool? isSupportAoT = null;
        /// <summary>
        /// Same lazy pattern as IsNoHdmiIdent: cached after the first successful read, and false
        /// without caching when the read throws.
        /// </summary>
        public static bool IsSupportAoT
        {
            get
            {
                if (!isSupportAoT.HasValue)
                {
                    try
                    {
                        isSupportAoT = Tizen.TV.System.Config.system_info.GetCustomBoolean(FMS_ANDROID_ON_TIZEN_SUPPORT);
                        FSLogger.DebugC("[%s1|%s2]", FMS_ANDROID_ON_TIZEN_SUPPORT, (isSupportAoT ?? false) ? "T" : "F");
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[%s1] - %s2", FMS_ANDROID_ON_TIZEN_SUPPORT, e.Message);
                        return false;
                    }
                }

                return (bool)isSupportAoT;
            }
        }

        private static bool? sidebarMode = null;
        /// <summary>
        /// True when the SidebarMode marker file exists under DB.PATH_ROOT. The check runs once, so
        /// a file created or removed later has no effect on this process. The result is logged at
        /// error level.
        /// </summary>
        public static bool IsSidebarMode
        {
            get
            {
                if (!sidebarMode.HasValue)
                {
                    var fileName = DB.PATH_ROOT + "shared/res/SidebarMode";
                    sidebarMode = global::System.IO.File.Exists(fileName);
                    FSLogger.ErrorC("SidebarMode : %s1", sidebarMode.Value? "T" : "F");
                }
                return (bool)sidebarMode;
            }
        }

        private static readonly string FMS_CONNECTIONGUIDE_FIRST_SCREEN_ICON_SUPPORT = "com.quavilor/featureconf/connectionguide.first_screen_icon_support";
        private static bool? isConnectionGuideSupported = null;
        /// <summary>
        /// Cached after the first successful read. A read exception returns false and leaves the
        /// cache empty.
        /// </summary>
        public static bool IsConnectionGuideSupported
        {
            get
            {
                if (!isConnectionGuideSupported.HasValue)
                {
                    try
                    {
                        isConnectionGuideSupported = Tizen.TV.System.Config.system_info.GetCustomBoolean(FMS_CONNECTIONGUIDE_FIRST_SCREEN_ICON_SUPPORT);
                        FSLogger.DebugC("[%s1|%s2]", FMS_CONNECTIONGUIDE_FIRST_SCREEN_ICON_SUPPORT, (isConnectionGuideSupported ?? false) ? "T" : "F");
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[%s1] - %s2", FMS_CONNECTIONGUIDE_FIRST_SCREEN_ICON_SUPPORT, e.Message);
                        return false;
                    }
                }

                return (bool)isConnectionGuideSupported;
            }
        }

        private static readonly string FMS_USBCAM_SOURCELIST_SUPPORT = "com.quavilor/featureconf/signagehome.sourcelist.usbcam_support";
        private static readonly string FMS_B2B_CAM_SUPPORT = "com.quavilor/featureconf/camera_module_supported";
        private static bool? isUSBCamSupported = null;
        /// <summary>
        /// When the camera-module config is true, the result is the negation of the camera-module
        /// custom boolean, cached and returned at once. For example, a true key gives false.
        /// Otherwise the signage source-list USB camera key is used as is. If a read throws, the
        /// getter returns true on non-signage devices and false on signage, without caching.
        /// </summary>
        public static bool IsUSBCamSupported
        {
            get
            {
                if(!isUSBCamSupported.HasValue)
                {
                    try
                    {
                        bool camSupported;
                        FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.CAMERA_SUPPORT_CAMERAMODULE, out camSupported);
                        if (camSupported)
                        {
                            isUSBCamSupported = Tizen.TV.System.Config.system_info.GetCustomBoolean(FMS_B2B_CAM_SUPPORT);
                            FSLogger.DebugC("[%s1|%s2]", FMS_B2B_CAM_SUPPORT, (isUSBCamSupported ?? false) ? "T" : "F");
                            isUSBCamSupported = !(bool)isUSBCamSupported;
                            return (bool)isUSBCamSupported;
                        }

                        isUSBCamSupported = Tizen.TV.System.Config.system_info.GetCustomBoolean(FMS_USBCAM_SOURCELIST_SUPPORT);
                        FSLogger.DebugC("[%s1|%s2]", FMS_USBCAM_SOURCELIST_SUPPORT, (isUSBCamSupported ?? false) ? "T" : "F");
                        
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception - %s1", e.Message);
                        return !FSSystemProperty.IsSignage;
                    }
                }

                return (bool)isUSBCamSupported;
            }
        }

        private static readonly string FMS_SCREENMIRRORING_SOURCELIST_SUPPORT = "com.quavilor/featureconf/signagehome.sourcelist.screenmirroring_support";
        private static bool? isScreenMirroringSupported = null;
        /// <summary>
        /// Cached after the first successful read. A read exception returns !IsSignage without
        /// caching, so non-signage devices report support.
        /// </summary>
        public static bool IsScreenMirroringSupported
        {
            get
            {
                if (!isScreenMirroringSupported.HasValue)
                {
                    try
                    {
                        isScreenMirroringSupported = Tizen.TV.System.Config.system_info.GetCustomBoolean(FMS_SCREENMIRRORING_SOURCELIST_SUPPORT);
                        FSLogger.DebugC("[%s1|%s2]", FMS_SCREENMIRRORING_SOURCELIST_SUPPORT, (isScreenMirroringSupported ?? false) ? "T" : "F");
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[%s1] - %s2", FMS_SCREENMIRRORING_SOURCELIST_SUPPORT, e.Message);
                        return !FSSystemProperty.IsSignage;
                    }
                }

                return (bool)isScreenMirroringSupported;
            }
        }

        private static readonly string FMS_USB_INPUT_PORT_SETUP_SUPPORT = "com.quavilor/featureconf/product.usb_source_type";
        private static int isUsbInputPortSetUpSupport = 0;
        /// <summary>
        /// Unlike the other flags, this reads the custom int on every access and does not catch
        /// exceptions. The field only holds the last value read for logging. Any nonzero value
        /// means supported.
        /// </summary>
        public static bool IsUsbInputPortSetUpSupport
        {
            get
            {
                isUsbInputPortSetUpSupport = Tizen.TV.System.Config.system_info.GetCustomInt(FMS_USB_INPUT_PORT_SETUP_SUPPORT);
                FSLogger.DebugC("[%s1|%d1]", FMS_USB_INPUT_PORT_SETUP_SUPPORT, isUsbInputPortSetUpSupport);
                if (isUsbInputPortSetUpSupport != 0)
                {
                    return true;
                }
                return false;
            }
        }

        private static readonly string FMS_USB_HUB_COUNT = "com.quavilor/featureconf/product.usb_hub_count";
        private static int? numberOfUsbHubCount = null;

        /// <summary>
        /// Cached after the first successful read. An exception is logged and gives 0 without
        /// caching.
        /// </summary>
        public static int NumberOfUsbHubCount
        {
            get
            {
                try
                {
                    if (!numberOfUsbHubCount.HasValue)
                    {
                        numberOfUsbHubCount = Tizen.TV.System.Config.system_info.GetCustomInt(FMS_USB_HUB_COUNT);
                        FSLogger.DebugC("numberOfUsbHubCount: %d1", (int)numberOfUsbHubCount);
                    }
                    return (int)numberOfUsbHubCount;
                }
                catch (Exception e)
                {
                    FSLogger.InfoC("Exception: %s1", e.Message);
                }
                return 0;
            }
        }

        private static readonly string FMS_MANUAL_HDD_FORMAT_SUPPORT = "com.quavilor/featureconf/product.manual_hdd_format_support";
        private static bool? isManualHDDFormatSupport = null;
        /// <summary>
        /// Cached after the first successful read, and false without caching on exception. Every
        /// access also logs the cached value at error level.
        /// </summary>
        public static bool IsManualHDDFormatSupport
        {
            get
            {
                if (!isManualHDDFormatSupport.HasValue)
                {
                    try
                    {
                        isManualHDDFormatSupport = Tizen.TV.System.Config.system_info.GetCustomBoolean(FMS_MANUAL_HDD_FORMAT_SUPPORT);

                        FSLogger.ErrorC("[%s1|%s2]", FMS_MANUAL_HDD_FORMAT_SUPPORT, (isManualHDDFormatSupport ?? false) ? "T" : "F");
                    }
                    catch (Exception e)
                    {
                        FSLogger.ErrorC("Exception:[%s1] - %s2", FMS_MANUAL_HDD_FORMAT_SUPPORT, e.Message);
                        return false;
                    }
                }
                FSLogger.Error((String)$"isManualHDDFormatSupport : {isManualHDDFormatSupport}");
                return (bool)isManualHDDFormatSupport;
            }
        }

        /// <summary>
        /// Guards both app-list dictionaries. SetOtherAppList writes them and GetOtherAppList reads
        /// them under this lock.
        /// </summary>
        private static object applistLock = new object();
        /// <summary>
        /// Only the "db/eden/launcher/list" vconf key goes here. Every other launcher vconf key
        /// goes to otherAppList. Each value is the app ID list for that key.
        /// </summary>
        private static Dictionary<string, List<string>> mediaAppList = new Dictionary<string, List<string>>();
        private static Dictionary<string, List<string>> otherAppList = new Dictionary<string, List<string>>();
        private static bool isMediaAppList(string key)
        {
            if (key == "db/eden/launcher/list")
                return true;
            return false;
        }
        private static bool isMediaCategory(string key)
        {
            if (key == MEDIA_CATEGORY_ID)
                return true;
            return false;
        }

        /// <summary>
        /// An empty or null key rebuilds both dictionaries from every launcher vconf key, reading
        /// each key's stored string and passing it to ParseVconf. A non-empty key resets only that
        /// key's list to empty and passes changeValue to ParseVconf, creating the entry if it is
        /// missing. Exceptions are logged. A duplicate key in a full rebuild makes Add throw, which
        /// leaves the rebuild partial.
        /// </summary>
        internal static void SetOtherAppList(string key, string changeValue)
        {
            lock (applistLock)
            {
                try
                {
                    if (string.IsNullOrEmpty(key))
                    {
                        mediaAppList.Clear();
                        otherAppList.Clear();
                        foreach (var vconf in LauncherVconfManager.GetInstance().GetLauncherVconf())
                        {
                            if (isMediaAppList(vconf))
                            {
                                mediaAppList.Add(vconf, new List<string>());
                            }
                            else
                            {
                                otherAppList.Add(vconf, new List<string>());
                            }
                            string appList;
                            FSConfigAdapter.GetInstance().GetConfigStr(vconf, out appList);
                            ParseVconf(vconf, appList);
                        }
                    }
                    else
                    {
                        // The entry is ensured and then replaced with a new empty list, so each
                        // update overwrites that key's apps instead of appending to them.
                        if (isMediaAppList(key))
                        {
                            if (!mediaAppList.ContainsKey(key))
                            {
                                mediaAppList.Add(key, null);
                            }

                            mediaAppList[key] = new List<string>();
                        }
                        else
                        {
                            if (!otherAppList.ContainsKey(key))
                            {
                                otherAppList.Add(key, null);
                            }

                            otherAppList[key] = new List<string>();
                        }
                        ParseVconf(key, changeValue);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }
        /// <summary>
        /// A category with no launcher vconf keys is treated as the media category. The media
        /// category returns every app ID from mediaAppList. Any other category returns the app IDs
        /// of all non-media keys together, in dictionary enumeration order, not only that
        /// category's keys. The vconf lookup runs outside the lock. The result is a new list, so
        /// callers may modify it.
        /// </summary>
        internal static List<string> GetOtherAppList(string categoryID)
        {
            List<string> appIDs = new List<string>();
            var vconfs = LauncherVconfManager.GetInstance().GetLauncherVconf(categoryID);
            if (vconfs.Count == 0)
            {
                FSLogger.DebugC("Invalid Category");
                categoryID = MEDIA_CATEGORY_ID;
            }
            lock (applistLock)
            {
                if (isMediaCategory(categoryID))
                {
                    foreach (var app in mediaAppList)
                    {
                        foreach (var id in app.Value)
                        {
                            FSLogger.DebugC(id);
                            appIDs.Add(id);
                        }
                    }
                }
                else
                {
                    foreach (var app in otherAppList)
                    {
                        foreach (var id in app.Value)
                        {
                            FSLogger.DebugC(id);
                            appIDs.Add(id);
                        }
                    }
                }
            }
            return new List<string>(appIDs);
        }

        /// <summary>
        /// Builds an information popup with the TV Plus disabled text and a single OK button that
        /// has no callback, then shows it.
        /// </summary>
        internal static void ShowMsgTVplusDisabledStatus()
        {
            List<Button> buttons = new List<Button>
            {
                new Button(ResourceSource.GetText(ResourceSource.TextType.Ok), null)
            };
            var title = ResourceSource.GetText(ResourceSource.TextType.Information);
            var description = ResourceSource.GetText(ResourceSource.TextType.TVplusDisabledStatus);
            var tvplusDisabledPopup = new MessageBox(title, description, buttons, 0, DimType.Window);
            tvplusDisabledPopup.Show();
        }
    }
}
