/*
 * Represents one input source (such as TV, HDMI, USB or DLNA) as a selectable home-screen
 * component. It looks up its SourceInfo by instance ID and keeps it current from source-list
 * change events. On selection it switches the device to that source, either before or after the
 * base selection handling. It also answers menu-enabler, accessibility and add-to-home requests.
 * The constructor sets the source data and decides multiscreen-layer support, Run registers the
 * event and config listeners, and OnExit removes them and drops the app list manager.
 * AddedToHomeSourceID is static, so every instance shares it behind a lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.Common;

using Tizen.TV.ScreenOnScreen.MVPreviewData;
using Tizen.TV.ScreenOnScreen;
using Tizen.TV.Service.ScreenOnScreen;
using Tizen.TV.System;
// using Tizen.TV.System.MBRManager; (no file declares this namespace; nothing in it is used here)
using Tizen.TV.Service.CoBA.BPI;

using Element = Tizen.TV.Service.CoBA.BPI.Element;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public partial class CompSourceBase : Component, IMenuEnabler, IMenuDelegator, IConfigIntListener
    {
        /// <summary>
        /// Only UpdateSourceInfo replaces this value, and only with a non-null one, so it stays
        /// null after the three-argument constructor. DoSourceChange throws while it is null, and
        /// DelegateGetPayloadForSetUpTVMenu hands back a null payload.
        /// </summary>
        public SourceInfo SourceInfo
        {
            get;
            private set;
        } = null;

        /// <summary>
        /// Keeps the exact delegate passed to RegisterEventHandler in Run so that OnExit can
        /// unregister the same instance. It is reset to null afterwards so a repeated OnExit skips
        /// the unregister.
        /// </summary>
        protected SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;
        /// <summary>
        /// Only the four-argument constructor creates it, and OnExit sets it to null. While it is
        /// null, AddToHome returns false and IsDuplicatedChild skips the app-list check.
        /// </summary>
        protected AppListManager alm = null;
        /// <summary>
        /// When true (the default), OnSelected switches the source before base.OnSelected runs.
        /// When false, it switches after it.
        /// </summary>
        protected bool SourceChangeFirstMode { get; set; } = true;
        /// <summary>
        /// Set once in InitializeMSLayer. It gates the config listener in Run and OnExit, the PIP
        /// focus branch in WantToFocus and the multiscreen launch in OnSelected, and it is passed
        /// on to ChangeSource.
        /// </summary>
        protected bool IsSupportMSLayer { get; set; } = false;

        /// <summary>
        /// A static lock shared by all instances, so the last-added component ID reads the same
        /// from any source component.
        /// </summary>
        private static readonly object lockForAddToHome = new object();
        private static string addedToHomeSourceID = null;
        public static string AddedToHomeSourceID
        {
            get { lock (lockForAddToHome) { return addedToHomeSourceID; } }
            set { lock (lockForAddToHome) { addedToHomeSourceID = value; } }
        }

        /// <summary>
        /// The order matters. alm must exist before IsDuplicated runs, because IsDuplicatedChild
        /// queries it. UpdateSourceInfo and IsDuplicated are virtual, so a subclass override runs
        /// here before the subclass constructor body.
        /// </summary>
        public CompSourceBase(Component parent, string classId, string instanceId, SourceInfo sourceInfo)
            : base(parent, classId, instanceId)
        {
            alm = new AppListManager(null);

            // A null sourceInfo is ignored here, so SourceInfo stays null.
            UpdateSourceInfo(sourceInfo);

            // With the base IsDuplicated, a non-original component always counts as duplicated, so
            // this logs for every non-original instance.
            if (this.IsDuplicated() && !this.IsOriginalComponent())
            {
                FSLogger.InfoC("Duplicated : [%s1]", ID);
            }

            // Runs last, so visibility and multiscreen support are decided after SourceInfo is
            // set.
            InitializeMSLayer();
        }

        /// <summary>
        /// This constructor leaves alm and SourceInfo null and skips InitializeMSLayer, so
        /// IsSupportMSLayer stays false.
        /// </summary>
        public CompSourceBase(Component parent, string classId, string instanceId)
            : base(parent, classId, instanceId)
        {
        }

        public override void OnExit()
        {
            // Clears the shared flag so that a later OnSelected, on this or another source, is not
            // refused by the IsSelectedMSLayer guard.
            SourceData.GetInstance().IsSelectedMSLayer = false;
            (CurrentElement as CompSourceElementBase)?.OnExit();
            base.OnExit();
            FSLogger.InfoC("[%s1 (parent: %s2)]", ID, Parent?.ID);

            FinalizeMSLayer();

            // remove delegateSourceListChangedEvent
            if (null != delegateSourceListChangedEvent)
            {
                SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
                delegateSourceListChangedEvent = null;
            }

            if (IsSupportMSLayer)
            {
                FSConfigAdapter.GetInstance().UnregisterConfigIntChanged(FSConfigAdapter.IntKey.MS_DISPLAY_MODE_ON, this);
            }

            alm = null;
        }

        /// <summary>
        /// Returns null without constructing anything when SourceManager has no SourceInfo for the
        /// ID.
        /// </summary>
        public static Component CreateSourceInstance(Type sourceType, Component parent, string instanceId)
        {
            SourceManager.GetInstance().GetSourceInfo(instanceId, out SourceInfo sourceInfo);
            if (sourceInfo == null)
            {
                FSLogger.ErrorC("Unavailable Instance ID : [%s1]", instanceId);
                return null;
            }

            // Activator passes exactly three arguments, so sourceType needs a (Component, string,
            // SourceInfo) constructor, or CreateInstance throws. If the created object is not a
            // Component, the as-cast yields null.
            return Activator.CreateInstance(sourceType, new object[] { parent, instanceId, sourceInfo }) as Component;
        }

        /// <summary>
        /// Registers the listeners that OnExit later removes, so calls must be paired as Run then
        /// OnExit.
        /// </summary>
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            // regist delegateSourceListChangedEvent
            delegateSourceListChangedEvent = OnSourceListChangedEvent;
            SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);

            // regist IConfigIntListener
            if (IsSupportMSLayer)
            {
                FSConfigAdapter.GetInstance().RegisterConfigIntChanged(FSConfigAdapter.IntKey.MS_DISPLAY_MODE_ON, this);
            }


            // check update
            if (SourceInfo != null && SourceInfo.SourceType != SourceType.TV)
            {
                SourceManager.GetInstance().GetSourceInfo(InstanceID, out SourceInfo newSourceInfo);
                if (newSourceInfo != null && !SourceInfo.Equals(newSourceInfo))
                {
                    FSLogger.ErrorC("Update SourceInfo (%s1)", ID);
                    UpdateSourceInfo(newSourceInfo, true);

                    UpdateItem();
                }
            }

            // for update item state when run attach or enter
            CompSourceElementBase element_ = CurrentElement as CompSourceElementBase;
            // Lets the element subscribe to its own events each time the component runs, so its
            // item state follows attach or enter.
            if (element_ != null)
            {
                element_.RegisterEvent();
            }
        }

        /// <summary>
        /// With multiscreen support the priority is forced to 0, and the PIP preview manager
        /// decides. Otherwise this source claims focus with priority 10 when it is the current
        /// source. For example, with current "HDMI1" in state Selected and InstanceID "HDMI1", it
        /// returns true. The "TV" source also qualifies while in BKG_RUNNING.
        /// </summary>
        public override bool WantToFocus(ref int priority)
        {
            if (IsSupportMSLayer)
            {
                priority = 0;
                return MVPreviewWantToFocusManager.GetValue(PreviewLayerType.PIP);
            }
            else
            {
                CurrentSourceInfo.GetCurrentSource(out string currentId, out CurrentSourceInfo.Status state);
                if (!string.IsNullOrEmpty(currentId) && currentId.Equals(InstanceID))
                {
                    if (state == CurrentSourceInfo.Status.Selected ||
                        (currentId.Equals("TV") && state == CurrentSourceInfo.Status.BKG_RUNNING))
                    {
                        priority = 10;
                        return true;
                    }
                }
                return base.WantToFocus(ref priority);
            }
        }

        /// <summary>
        /// The early-return steps run in a fixed order: the disclaimer popup, then the
        /// already-selected guard, then the multiscreen launch. KPIManager.SendSelect is reached
        /// only when none of them returns.
        /// </summary>
        public override void OnSelected(Element element)
        {
            FSLogger.InfoC("[%s1] OnSelected!!!", ID);

            // for disclaimer warning
            if (Globals.needToCheckDisclaimerSourceList.Any(id => id == this.ClassID))
            {
                // Returns only when the warning was actually shown, so selection resumes normally
                // when Show returns false.
                if (Message.Show(Message.Type.DisclaimerWarning))
                {
                    FSLogger.ErrorC("[%s1] Show DisclaimerWarning", ID);
                    return;
                }
            }

            // Blocks a second selection until OnExit or OnUnfocused resets the flag.
            if (SourceData.GetInstance().IsSelectedMSLayer)
            {
                FSLogger.ErrorC("[%s1] is already selected once. Return", ID);
                return;
            }

            // special case in tv or external sources
            if (!Globals.defaultSourceList.Any(id => id == this.ID)) // not for atvlater / pip
            {
                int sourceID = (int)Globals.SourceTypes.Invalid;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.CONFIG_KEY_ABILITY_CUR_SOURCE_TYPE, out sourceID);
                // Tries the multiscreen launch only when the ability config reports a Normal
                // source type and the layer is supported. If the launch fails, selection continues
                // with a plain source change.
                if (sourceID == (int)Globals.SourceTypes.Normal && IsSupportMSLayer)
                {
                    if (CompSourceMultiviewCommon.LaunchMultiScreenForSero(this.InstanceID))
                    {
                        return;
                    }
                }
            }

            if (SourceChangeFirstMode)
            {
                FSLogger.DebugC("SourceChangeFirstMode:%s1", SourceChangeFirstMode ? "T" : "F");
                DoSourceChange();
            }

            // Runs between the two DoSourceChange branches, and exactly one of those branches
            // runs, depending on SourceChangeFirstMode.
            base.OnSelected(element);

            // source change
            if (!SourceChangeFirstMode)
            {
                FSLogger.DebugC("SourceChangeFirstMode:%s1", SourceChangeFirstMode ? "T" : "F");
                DoSourceChange();
            }

            KPIManager.SendSelect(this);
        }

        public override void OnFocused(Element element)
        {
            // Refreshes the menu after base focus handling. UpdateMenu also redraws the item when
            // the element reports a menu change.
            base.OnFocused(element);
            //Whenever focus changes to new item we need to update the menu to get new open menu icon updated
            UpdateMenu();
        }

        public override void OnUnfocused(Element element)
        {
            // Resets the selection guard when focus leaves, so the next OnSelected on a source is
            // not refused.
            SourceData.GetInstance().IsSelectedMSLayer = false;
            base.OnUnfocused(element);
        }

        #region For AccessibilityService
        public override string ContentInfo()
        {
            // Original components report the fixed "SOURCE" string. Others report the element
            // title, or the source type name when the current element is not a
            // CompSourceElementBase.
            if (IsOriginalComponent())
            {
                return "SOURCE"; //To match with LIVETV component content info
            }
            CompSourceElementBase element_ = CurrentElement as CompSourceElementBase;
            return element_ != null ? element_.title : SourceInfo.SourceType.ToString();
        }

        public override string ContentType()
        {
            return "source";
        }

        public override string AcceleratorSectionInfo()
        {
            // Falls back to "Sources" when there is no grandparent, or when the grandparent is not
            // a CompSource.
            if (Parent == null || Parent.Parent == null)
            {
                return "Sources";
            }

            CompSource source = Parent.Parent as CompSource;
            return source != null ? source.Title() : "Sources";
        }

        public override string AcceleratorInfo()
        {
            CompSourceElementBase element_ = CurrentElement as CompSourceElementBase;
            return element_ != null ? element_.title : SourceInfo.SourceType.ToString();
        }

        public override string AcceleratorType()
        {
            return "source";
        }

        public override string VoiceName()
        {
            CompSourceElementBase element_ = CurrentElement as CompSourceElementBase;
            // Uses rawTitle here, while ContentInfo and AcceleratorInfo use title.
            return element_ != null ? element_.rawTitle : SourceInfo.SourceType.ToString();
        }
        #endregion

        public void OnChange(FSConfigAdapter.IntKey key, int changedValue)
        {
            {
                var mesg = "Vconf Changed [%s1] => [%d1]";
                String key_name = FSLogger.GetEnumName(key);
                FSLogger.InfoC(mesg, changedValue, key_name);
            }

            // Only the multiscreen display-mode key triggers a full UpdateAll. Any other key is
            // logged and ignored.
            switch (key)
            {
                case FSConfigAdapter.IntKey.MS_DISPLAY_MODE_ON:
                    UpdateAll();
                    break;
            }
        }

        #region IMenuEnabler
        /// <summary>
        /// Maps each menu enabler type to a check. Types not listed return false.
        /// </summary>
        public virtual bool CheckMenuEnabler(MenuEnablerType type)
        {
            switch (type)
            {
                case MenuEnablerType.MbrAbility:
                    return HasMbrAbility();
                case MenuEnablerType.NotDuplicated:
                    {
                        // for aot agreement
                        if (!(CompSourceCommon.IsSupportAoT == false && FSSystemProperty.IsSignage == false && !IsMaintenanceMode() && Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault()) ||
                            (!SsoUtil.IsLogin() && SsoUtil.CheckEnforceLogin()))
                        {
                            return false;
                        }

                        return !IsDuplicated();
                    }
                case MenuEnablerType.Editable:
                    {
                        // Editing is refused while any multiview, multiview setup or multi-HDMI
                        // mode is on, whatever IsEditable returns.
                        if (CompSourceMultiviewCommon.IsMultiViewOn || CompSourceMultiviewCommon.IsMultiViewSetupOn || CompSourceMultiviewCommon.IsMultiHdmiOn)
                        {
                            return false;
                        }

                        return IsEditable();
                    }
                case MenuEnablerType.OriginalComponent:
                    return IsOriginalComponent();
                case MenuEnablerType.AnynetPlus:
                    return IsAnynetPlusMenuSupported();
                case MenuEnablerType.Usb:
                    return IsUsb();
                case MenuEnablerType.SetUpTVAvailable:
                    return IsSetUpTVAvailable();
                case MenuEnablerType.SetUpUsbInputPortSupport:
                    return IsUsbInputPortSetUp();
                case MenuEnablerType.HDDFormatSupport:
                    return IsUsb() && CompSourceCommon.IsManualHDDFormatSupport;
                default:
                    return false;
            }
        }

        public virtual bool HasMbrAbility()
        {
            return false;
        }

        /// <summary>
        /// An original component counts as duplicated when its own ID, or the LiveTV-class ID built
        /// from the same instance, is already placed elsewhere. Every non-original component counts
        /// as duplicated.
        /// </summary>
        public virtual bool IsDuplicated()
        {
            if (IsOriginalComponent())
            {
                String liveTVId = Component.ComponentID(Globals.LIVETV_CLASSID, InstanceID);
                return IsDuplicatedChild(this.ID) || IsDuplicatedChild(liveTVId);
            }
            else
            {
                return true;
            }
        }

        public virtual bool IsMaintenanceMode()
        {
            int maintenanceMode;
            Vconf.GetInt("db/menu/maintenance_mode", out maintenanceMode);
            // Only the value 1 counts as maintenance mode.
            if (maintenanceMode == 1)
            {
                return true;
            }
            return false;
        }

        public virtual bool IsEditable()
        {
            return false;
        }

        public virtual bool IsOriginalComponent()
        {
            // Without a parent, the answer follows sidebar mode. With a parent, it is true only
            // when the parent's class is the source layer.
            return Parent == null ? CompSourceCommon.IsSidebarMode : Parent.ClassID == Globals.CLASS_ID_SOURCE_LAYER;
        }

        public virtual bool IsAnynetPlusMenuSupported()
        {
            return false;
        }

        public virtual bool IsUsb()
        {
            return false;
        }

        public virtual bool IsSetUpTVAvailable()
        {
            return false;
        }

        public virtual bool IsUsbInputPortSetUp()
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Does nothing for non-original components.
        /// </summary>
        public virtual void DelegateAddToHome()
        {
            FSLogger.InfoC("[%s1] DelegateAddToHome() called!!!", ID);
            if (IsOriginalComponent())
            {
                string id = this.ID;
                // A LiveTV-capable source type connected through a cable box is added under the
                // LiveTV-class component ID instead of its own ID.
                if (Globals.liveTVSupportSourceTypes.Any(type => type == SourceInfo.SourceType) &&
                    SourceManager.GetInstance().IsLiveTVCableBox(SourceInfo))
                {
                    // +for cable box id changed case
                    id = Component.ComponentID(Globals.LIVETV_CLASSID, InstanceID );
                }

                AddToHome(id);
            }
        }

        /// <summary>
        /// Tries the AddToHomeManager path first. It falls back to the app list manager only when
        /// MakeAddInfo fails. The shared ID is set only on success, so a failure or an exception
        /// leaves it null.
        /// </summary>
        protected bool AddToHome(string componentID)
        {
            //Reinit if any add was done earlier
            AddedToHomeSourceID = null;

            if (this.alm == null)
            {
                FSLogger.ErrorC("[%s1] ==> alm is null!!!", componentID);
                return false;
            }

            try
            {
                if (Singleton<AddToHomeManager>.GetInstance().MakeAddInfo(componentID,
                                                    AddToHomeManager.AddType.Source,
                                                    AddToHomeManager.AddToHomeFrom.ConnectionLayer))
                {
                    Singleton<AddToHomeManager>.GetInstance().SwitchPageAndAddComponent(AddToHomeManager.AddType.Source);
                    AddedToHomeSourceID = componentID;
                    return true;
                }
                else if (alm.AddComponent(componentID)) // default : UserPage
                {
                    FSLogger.InfoC("[%s1] ==> AddToHome requested", componentID);
                    AddedToHomeSourceID = componentID;
                    return true;
                }
                else
                {
                    FSLogger.InfoC("[%s1] ==> AddToHome Failed", componentID);
                }
                return false;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[%s1] ==> Exception: %s2", componentID, e.Message);
                return false;
            }
        }

        /// <summary>
        /// Throws unless a subclass overrides it, so only sources that supply USB details should
        /// enable the menu that calls it.
        /// </summary>
        public virtual void DelegateGetDetailInformation(out ResourceSource.UsbDetailInfo viewInfo)
        {
            throw new global::System.NotImplementedException("[" + ID + "]");
        }

        /// <summary>
        /// Throws unless overridden, like the detail-information delegate above.
        /// </summary>
        public virtual void DelegateGetPayloadForHddFormat(out Dictionary<string, string> payload)
        {
            throw new global::System.NotImplementedException("[" + ID + "]");
        }

        public virtual void DelegateGetPayloadForEditMenu(out Dictionary<string, string> payload)
        {
            // set default payload. you have to override this if special source want other payload(ex. USB)
            CompSourceCommon.GetPayloadForEditMenu(InstanceID, out payload);
        }

        /// <summary>
        /// A missing SourceInfo is logged as an exception but not thrown, and the caller receives a
        /// null payload. Otherwise the brand name config is written before the payload is built.
        /// </summary>
        public virtual void DelegateGetPayloadForSetUpTVMenu(out Dictionary<string, string> payload)
        {
            if (SourceInfo == null)
            {
                FSLogger.Exception(new global::System.InvalidOperationException("[" + ID + "] SourceInfo is NULL!"));

                // return value
                payload = null;
                return;
            }

            SetBrandName(SourceInfo.SourceType);

            // set payload
            payload = new Dictionary<string, string>
            {
                { "type", "PROVIDER_SETUP" }
            };
        }

        /// <summary>
        /// Set brand name for churchill (LiveTV 2nd type)
        /// </summary>
        /// <param name="sourceType">current source types</param>
        protected void SetBrandName(SourceType sourceType)
        {
            // set default brand name
            try
            {
                // Convert.ToInt32 stores the enum's underlying value as the brand-name source
                // index.
                FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.BRANDNAME_SOURCE_INDEX, Convert.ToInt32(sourceType));

                SourceManager.GetInstance().GetBrandNameForSTB(sourceType, out List<string> item);

                if (item != null)
                {
                    // The first entry wins when it is non-null. The second is used only when the
                    // first is null. For example, [null, "X"] sets "X", ["A", "B"] sets "A", and
                    // an empty list sets nothing.
                    if (item.Count > 0 && item[0] != null)
                    {
                        FSLogger.InfoC("[%s1] Set 1st BrandName : %s2", ID, item[0]);
                        FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.CAM_PROVIDER_NAME, item[0]);
                    }
                    else if (item.Count > 1 && item[1] != null)
                    {
                        FSLogger.InfoC("[%s1] Set 2nd BrandName : %s2", ID, item[1]);
                        FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.CAM_PROVIDER_NAME, item[1]);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so the index may already be written while
                // the provider name is not.
                FSLogger.Exception(e);
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            // Run binds this private method as the delegate, and it forwards to the virtual
            // handler so subclasses can override the handling.
            HandleSourceListChangedEvent(sender, e);
        }

        public virtual void HandleSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            string id = InstanceID;
            bool isModified = e.modifiedList.Contains(id);
            bool isMBRChanged = e.mbrChangedList.Keys.Contains(InstanceID);
            bool isReloadNeeded = false;
            bool isDLNA = e.addedList.Contains(InstanceID) && InstanceID.StartsWith("DLNA");
            // The && short-circuit means e.sourceInfoList[id] is read only when the modified list
            // contains this instance.
            bool needPowerUpdate = CompSourceCommon.IsNoHdmiIdent && e.modifiedList.Contains(id) && SourceInfo.PowerState != e.sourceInfoList[id].PowerState;

            // mbrChangedList maps an old instance ID to a new one. From here on, id holds the new
            // ID, and the change is treated as a modification.
            if (isMBRChanged)
            {
                isModified = true;
                id = e.mbrChangedList[InstanceID];
                FSLogger.InfoC("[%s1] MBR Changed Source - Old:[%s2] -> New:[%s3]", ID, InstanceID, id);

                if (IsOriginalComponent())
                {
                    string oldId = this.ID;
                    // ID is read again after InstanceID is reassigned, and the source cache entry
                    // under the old component ID is replaced with the new one plus its connection
                    // state.
                    InstanceID = id;
                    SourceData.GetInstance().ReplaceSourceCacheItem(oldId, new KeyValuePair<string, Tuple<string, bool>>(ID, new Tuple<string, bool>(ID, e.sourceInfoList[id].ConnectionState)));
                }
                else
                {
                    // This local manager shadows the field. It renames the stored component to the
                    // ID generated for the new instance, and the rename is followed by a full
                    // reload at the end of this handler.
                    AppListManager alm = new AppListManager(null);
                    alm.RenameComponent(ID, CompSourceCommon.GenerateComponentID(SourceInfo.SourceType, id));
                    isReloadNeeded = true;
                }
            }

            if (isModified)
            {
                FSLogger.InfoC("[%s1] Modified Source : %s2", ID, id);
                {
                    UpdateCurrentSourceMonitor(id);

                    // The switch uses the type of the stored SourceInfo. For TV, DVI and HDMI
                    // types, fresh info is read from SourceManager by InstanceID, which covers
                    // cable-box details. Other types take the info carried in the event.
                    switch (this.SourceInfo.SourceType)
                    {
                        case SourceType.TV:
                        case SourceType.DVI1:
                        case SourceType.HDMI1:
                        case SourceType.HDMI2:
                        case SourceType.HDMI3:
                        case SourceType.HDMI4:
                            {
                                // SourceInfo : TVInfo ( CableBoxId, Cable Info must be updated)
                                SourceManager.GetInstance().GetSourceInfo(InstanceID, out SourceInfo newSourceInfo);

                                if (newSourceInfo != null)
                                {
                                    UpdateSourceInfo(newSourceInfo, true);
                                }
                                break;
                            }
                        default:
                            {
                                UpdateSourceInfo(e.sourceInfoList[id], true);
                                break;
                            }
                    }

                    UpdateItem();
                }
            }

            if (isDLNA)
            {
                // Handles a DLNA source newly added in this event, which is recognised by its
                // instance ID prefix.
                FSLogger.ErrorC("update DLNA : %s1", InstanceID);
                UpdateSourceInfo(e.sourceInfoList[id], true);
                UpdateItem();
            }

            //for external source Power Status update
            if (needPowerUpdate)
            {
                FSLogger.ErrorC("update Power State : %s1", InstanceID);
                // A power-state change refreshes the menu but not the whole item.
                UpdateSourceInfo(e.sourceInfoList[id], true);

                UpdateMenu();
            }

            if (isReloadNeeded)
            {
                FSLogger.InfoC("[%s1] >>>>> Reload", ID);

                // The reload is queued through the event manager at high priority rather than run
                // inline, so OnReload runs after this handler returns.
                FSEventManager.Send<FSEventManager.Object>(OnReload, new FSEventManager.Object(null), FSEventManager.Priority.High);
            }
        }

        protected void OnReload(FSEventManager.Object context)
        {
            FSLogger.InfoC("[%s1]", ID);
            m_control?.Load();
        }

        /// <summary>
        /// Null input is ignored. With updateElement true, the current element's menu and content
        /// are refreshed too. The constructor passes false, so no element refresh happens during
        /// construction.
        /// </summary>
        public virtual void UpdateSourceInfo(SourceInfo sourceInfo, bool updateElement = false)
        {
            if (sourceInfo != null)
            {
                this.SourceInfo = sourceInfo;
                if (updateElement)
                {
                    // Update motion Info
                    CompSourceElementBase element_ = CurrentElement as CompSourceElementBase;
                    if (element_ != null)
                    {
                        element_.UpdateMenu();
                        element_.Update();
                    }
                }
            }
        }

        public virtual void DoSourceChange()
        {
            if (SourceInfo == null)
            {
                // Throws rather than switching, so callers such as OnSelected see an exception
                // when SourceInfo was never set.
                throw new global::System.Exception("[" + ID + "] Invalid Source Info");
            }

            CompSourceCommon.ChangeSource(this.InstanceID, null, null, IsSupportMSLayer);
        }

        /// <summary>
        /// Returns true if the source is game console
        /// We don't support MS for game console. It seems not necessary
        /// </summary>
        /// <returns></returns>
        protected virtual bool IsGameConsole()
        {
            return false;
        }
        #region For Duplicated Check

        /// <summary>
        /// Returns CategoryID by sourceID
        /// </summary>
        /// <param name="sourceID"></param>
        /// <returns></returns>
        private string GetCategoryID(string sourceID)
        {
            // TVPLUS and RF are looked up as TV, so all three share TV's category. If no info is
            // found, the Invalid category key is used.
            if (sourceID == "TVPLUS" || sourceID == "RF")
            {
                sourceID = "TV";
            }

            SourceManager.GetInstance().GetSourceInfo(sourceID, out SourceInfo info);
            string categoryID = CompSourceCommon.sourceCategoryTable[info?.SourceCategory ?? SourceCategory.Invalid];
            FSLogger.DebugC("[%s1]categoryID : [%s2], GetSourceInfo Success(%s3)", sourceID, categoryID, (info == null) ? "F" : "T");
            return categoryID;
        }

        /// <summary>
        /// Returns true if there is a child available with the childID in any UI category.
        /// </summary>
        /// <param name="childID"></param>
        /// <returns></returns>
        protected bool IsDuplicatedChild(string childID)
        {
            // Outside sidebar mode, a component already in the app list counts as a duplicate
            // without further checks.
            if (!CompSourceCommon.IsSidebarMode)
            {
                if (alm != null && alm.CheckComponent(childID))
                {
                    return true;
                }
            }

            // Only the instance part of the component ID is kept for comparison with the other-app
            // list.
            Component.SeperateComponentID(childID, out _, out string id);
            // TV/TVPLUS/RF will all be checked with TV categoryID
            string requestCategoryID = GetCategoryID(id);

            foreach (string categoriesInfoList in CompSourceCommon.GetOtherAppList(requestCategoryID))
            {
                if (string.Equals(categoriesInfoList, id))
                {
                    FSLogger.ErrorC("%s1 is in other app", childID);
                    return true;
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Update Menu - Fucn for TVService
        /// </summary>
        public void UpdateMenu()
        {
            FSLogger.InfoC("[%s1] Update Menu", ID);
            CompSourceElementBase element_ = CurrentElement as CompSourceElementBase;
            if (element_ != null)
            {
                // The item is redrawn only when the element reports that its menu changed.
                if (element_.UpdateMenu())
                {
                    UpdateItem();
                }
            }
        }

        protected virtual void UpdateCurrentSourceMonitor(string sourceID)
        {
            CompSourceElementBase element_ = CurrentElement as CompSourceElementBase;
            if (element_ != null)
            {
                // Receives the new instance ID in the MBR-change case, even for non-original
                // components whose InstanceID has not changed.
                element_.UpdateCurrentSourceMonitorSourceID(sourceID);
            }
        }

        private void InitializeMSLayer()
        {
            // An instance with IsVirtual set and no parent is only logged, and IsSupportMSLayer
            // stays false.
            if (IsVirtual && this.Parent == null)
            {
                FSLogger.ErrorC("Intance created by NotFoundEntityHandler. % s1", ID);
            }
            else
            {
                // Multiscreen support is looked up from the parent's instance ID, which is null
                // when there is no parent.
                IsSupportMSLayer = CompSourceMultiviewCommon.HasSupportFeature(Parent?.InstanceID, Globals.SUPPORT_FEATURE_MULTISCREEN_LAYER);
                if (IsSupportMSLayer && DB.PACKAGE_NAME != Globals.APP_ID_MULTISCREEN)
                {
                    // This element was added to avoid duplicate items being
                    Visible = false;
                }
            }
        }
        private void FinalizeMSLayer()
        {
        }
    }
}
