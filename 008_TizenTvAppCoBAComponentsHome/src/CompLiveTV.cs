/*
 * Drives one live TV source tile whose behaviour comes entirely from its instance ID. SetID parses
 * that ID into a LiveTVParameter, and its Source value picks the branch in nearly every later
 * method. Run subscribes to the notifications for that source, and OnExit unsubscribes exactly the
 * same set, so the two must change together. Handlers either refresh the tile at once or go
 * through OnReloadLayers. OnReloadLayers restarts one shared timer, so a burst of events ends in a
 * single OnTimer reload. Selecting the tile changes the input, or tunes TV Plus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BPI.Library;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// Implements the timer handler and the listener interfaces so the instance can pass itself
    /// when it registers for events and when it sets itself as the timer's handler.
    /// </summary>
    public class CompLiveTV : Component, Tizen.TV.Service.CoBA.BPI.Library.ITimer, ITVKeyStatusListener,
                                          ITvsSignalListener, IConfigBoolListener, IChangeValue
    {
        //
        // Constants
        //
        public const string CLASS_ID = "s/livetv";
        /// <summary>
        /// Custom key read from Vdb. The value "hide" hides an RF tile and "show" brings it back;
        /// any other value leaves visibility as it is.
        /// </summary>
        private const string LIVETV_ENABLE = "livetv_enable";
        /// <summary>
        /// Delay given to the timer library when OnReloadLayers first creates the reload timer.
        /// </summary>
        private static readonly uint TimerDelay = 500;

        //
        // Member Variables
        //
        private CSTimer timer = null;
        /// <summary>
        /// Built anew on every SetID call, so code that runs after the constructor can rely on it
        /// not being null.
        /// </summary>
        private LiveTVParameter param = null;
        /// <summary>
        /// Stored so that OnExit passes the same delegate to UnregisterEventHandler that Run
        /// registered.
        /// </summary>
        private SourceManager.SourceListChangedEvent delegateSourceListChangedEvent = null;

        //
        // Properties
        //
        public LiveTVParameter Param { get { return param; } }
        /// <summary>
        /// Stays null unless the source is TVKey and DetectBindService found a profile; the same
        /// holds for the next three properties.
        /// </summary>
        public string TVKeyOperatorName { get; private set; } = null;
        public string TVKeyOperatorLogo { get; private set; } = null;
        public string TVKeyOperatorSourceLogo { get; private set; } = null;
        public TVKeyManager.TVKeyProfileInfo ProfileInfo { get; private set; } = null;

        //
        // Constructor & Destructor
        //
        public CompLiveTV(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC("CompLiveTV v3.0 Constructor %s1/%s2", s1: CLASS_ID, s2: instanceId);
            // Must run before Elements is built, because param is still null until ParseInstanceID
            // runs inside SetID.
            SetID(InstanceID);

            // The element receives the param object that SetID has just created.
            Elements = new Element[] { new CompLiveTVElement(this, param), };
            CurrentElement = Elements[0];

            PriorityLoad = true;

            if (param.Source == ParamSource.RF)
            {
                // The null-conditional yields a null string when the key has no data, and null
                // never equals "hide", so the tile stays visible.
                string livetv_enable = Singleton<Vdb>.GetInstance().DataCustomKey(LIVETV_ENABLE)?.ToString();
                FSLogger.InfoC("livetv_enable: %s1", s1: livetv_enable);
                if (livetv_enable == "hide")
                {
                    Visible = false;
                }
            }
        }

        /// <summary>
        /// Only logs; no resources are released here.
        /// </summary>
        ~CompLiveTV()
        {
            FSLogger.DebugC("CompLiveTV Destructor %s1", s1: ID);
        }

        //
        // ParentComponent functions
        //
        public override void OnExit()
        {
            base.OnExit();

            // The branches below undo, one for one, the registrations made in the matching branch
            // of Run.
            if (param.Source == ParamSource.AV || param.Source == ParamSource.COMP || param.Source == ParamSource.HDMI)
            {
                SourceManager.GetInstance().UnregisterEventHandler(delegateSourceListChangedEvent);
                delegateSourceListChangedEvent = null;
            }
            else if (param.Source == ParamSource.RF)
            {
                FSConfigAdapter.GetInstance().UnregisterConfigBoolChanged(FSConfigAdapter.BoolKey.RF_VIRTUAL_SOURCE, (IConfigBoolListener)this);
                Singleton<TVSSignalSubscriber>.GetInstance().Unsubscribe(Tizen.TV.Broadcast.TVService.Types.SignalType.TVS_SIGNAL_WATCHING, (ITvsSignalListener)this);
                Singleton<TVKeyManager>.GetInstance().UnregisterEventHandler(this);
                Singleton<Vdb>.GetInstance().UnregisterListener(LIVETV_ENABLE, this);
            }
            else if (param.Source == ParamSource.TVKey)
            {
                Singleton<TVKeyManager>.GetInstance().UnregisterEventHandler(this);
            }

            // Stopping and dropping the timer keeps a reload already queued from firing OnTimer
            // after the tile has exited.
            if (timer != null)
            {
                timer.Stop(true);
                timer = null;
            }
        }

        /// <summary>
        /// Order matters: DetectBindService and SetMenuOption both read the param that
        /// ParseInstanceID creates.
        /// </summary>
        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);

            ParseInstanceID();
            DetectBindService();
            SetMenuOption();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);

            FSLogger.DebugC("CompLiveTV Run Start");

            // Physical inputs only listen for source list changes; TVPlus and any other source
            // register nothing here.
            if (param.Source == ParamSource.AV || param.Source == ParamSource.COMP || param.Source == ParamSource.HDMI)
            {
                delegateSourceListChangedEvent = OnSourceListChangedEvent;
                SourceManager.GetInstance().RegisterEventHandler(delegateSourceListChangedEvent, false);
            }
            else if (param.Source == ParamSource.RF)
            {
                FSConfigAdapter.GetInstance().RegisterConfigBoolChanged(FSConfigAdapter.BoolKey.RF_VIRTUAL_SOURCE, (IConfigBoolListener)this);
                Singleton<TVSSignalSubscriber>.GetInstance().Subscribe(Tizen.TV.Broadcast.TVService.Types.SignalType.TVS_SIGNAL_WATCHING, (ITvsSignalListener)this);
                Singleton<TVKeyManager>.GetInstance().RegisterEventHandler(this);
                Singleton<Vdb>.GetInstance().RegisterListener(LIVETV_ENABLE, this);

                // Read again here because the key may have changed since the constructor checked
                // it.
                string livetv_enable = Singleton<Vdb>.GetInstance().DataCustomKey(LIVETV_ENABLE)?.ToString();

                FSLogger.InfoC("livetv_enable: %s1, Visible: %s2", s1: livetv_enable, s2: (Visible ? "T" : "F"));
                // Only hides. Showing the tile again is left to OnChangeValue and
                // OnTVKeyStatusChanged.
                if (livetv_enable == "hide" && Visible == true)
                {
                    Visible = false;
                    // The refresh is posted through FSEventManager rather than run inline.
                    FSEventManager.Send(o => { UpdateElements(); UpdateItem(); }, new FSEventManager.Object(null));
                }
            }
            else if (param.Source == ParamSource.TVKey)
            {
                Singleton<TVKeyManager>.GetInstance().RegisterEventHandler(this);
            }
        }

        //
        // LiveTV functions
        //
        private void ParseInstanceID()
        {
            param = new LiveTVParameter();
            // Fills param from the instance ID passed by ref, which sets Source, HdmiPort,
            // MbrIndex and TVKeyID.
            LiveTVParameter.ResolveSourceValue(InstanceID, ref param);

            DumpLiveTVParameter();
        }

        private void DumpLiveTVParameter()
        {
            FSLogger.DebugC("[LiveTV Parameter: %s1]", s1: ID);
            FSLogger.DebugC("    - Source (%s1), HdmiPort (%d1/%d2)", d1: param.HdmiPort, d2: param.MbrIndex, s1: FSLogger.GetEnumName(param.Source));

            if (param.Source == ParamSource.TVKey)
            {
                FSLogger.DebugC("    - TVKeyID (uuid: %s1)", s1: param.TVKeyID);
            }
        }

        private void SetMenuOption()
        {
            if (param.Source == ParamSource.TVKey)
            {
                // Only TVKey tiles get the Remove menu option; the option is left untouched for
                // every other source.
                MenuOption = SubMenu.Remove;
            }
        }

        private void DetectBindService()
        {
            if (param.Source == ParamSource.TVKey)
            {
                TVKeyManager.TVKeyProfileInfo profile = null;
                // The profile is used only when the lookup returns true and the profile is also
                // non-null.
                if (Singleton<TVKeyManager>.GetInstance().GetTVKeyProfileData(param.TVKeyID, out profile) && profile != null)
                {
                    // Keeps its own copy, made with the copy constructor, instead of holding the
                    // manager's object.
                    ProfileInfo = new TVKeyManager.TVKeyProfileInfo(profile);
                    TVKeyOperatorName = ProfileInfo.name;
                    TVKeyOperatorLogo = ProfileInfo.launcherLogoPath;
                    TVKeyOperatorSourceLogo = ProfileInfo.sourceLogoPath;

                    // Visibility of a TVKey tile follows the profile lookup: shown when a profile
                    // exists, hidden when it does not.
                    Visible = true;

                    FSLogger.ErrorC("[%s1] TVKeyOperatorName:%s2, TVKeyOperatorLogo:%s3, TVKeyOperatorSourceLogo:%s4", s1: InstanceID, s2: TVKeyOperatorName, s3: TVKeyOperatorLogo, s4: TVKeyOperatorSourceLogo);
                }
                else
                {
                    ProfileInfo = null;
                    TVKeyOperatorName = null;
                    TVKeyOperatorLogo = null;
                    TVKeyOperatorSourceLogo = null;

                    Visible = false;
                    FSLogger.ErrorC("[%s1] No profile data. (Set Visible false)", s1: InstanceID);
                }
            }
            else
            {
                // For non-TVKey sources the operator fields are cleared, but Visible is not
                // changed.
                ProfileInfo = null;
                TVKeyOperatorName = null;
                TVKeyOperatorLogo = null;
                TVKeyOperatorSourceLogo = null;
            }
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            // For TV Plus, selection stops when Message.Show for the SSO warning returns true; the
            // log treats that as no login.
            if ((param.Source == ParamSource.TVPlus) && Message.Show(Message.Type.SSOWarning, null, true) == true)
            {
                FSLogger.DebugC("No Login : TV Plus cannot be launch");
                return;
            }

            switch (param.Source)
            {
                case ParamSource.TVPlus:
                    SLiveUtil.TuneToLastTVPlus();
                    LiveTVKPI.SetTVPlusCallerValue(LiveTVKPI.TVPlusCallerType.Launcher);
                    break;

                case ParamSource.AV:
                case ParamSource.COMP:
                case ParamSource.HDMI:
                case ParamSource.RF:
                case ParamSource.TVKey:
                // Every source except TVPlus, including unknown ones, goes to ChangeSource with
                // all four parameter fields.
                default:
                    LaunchHelper.ChangeSource(param.Source, param.HdmiPort, param.MbrIndex, param.TVKeyID);
                    break;
            }
        }

        /// <summary>The focus priority of the tile whose source is on screen; no file gives its number.</summary>
        private enum Priority
        {
            AVTAKEN = 1000,
        }

        public override bool WantToFocus(ref int priority)
        {
            // The tile whose source is currently on screen claims focus with priority 1000; any
            // other tile falls back to the base rule.
            if (LiveTVUtil.IsCurrentSource(InstanceID, param.Source))
            {
                priority = (int)Priority.AVTAKEN;
                return true;
            }

            return base.WantToFocus(ref priority);
        }

        //
        // Event Handlers
        //
        public void OnChange(FSConfigAdapter.BoolKey key, bool changedValue)
        {
            FSLogger.InfoC("[%s1] %s2, %s3", s1: ID, s2: FSLogger.GetEnumName(key), s3: (changedValue ? "T" : "F"));

            // Only turning the RF virtual source off schedules a reload; turning it on is just
            // logged.
            if (key == FSConfigAdapter.BoolKey.RF_VIRTUAL_SOURCE && changedValue == false)
            {
                FSEventManager.Send(OnReloadLayers, new FSEventManager.Object(null));
            }
        }

        // ITvsSignalListener
        public void OnTvsSignalReceived(Tizen.TV.Broadcast.TVService.Types.SignalType type)
        {
            FSLogger.InfoC("[%s1] [TVS Signal Received] %s2", s1: ID, s2: FSLogger.GetEnumName(type));

            if (type == Tizen.TV.Broadcast.TVService.Types.SignalType.TVS_SIGNAL_WATCHING)
            {
                // Reloads are skipped while a channel search runs, and no reload is scheduled for
                // later.
                if (Singleton<TVServiceManager>.GetInstance().IsChannelSearchRunning() == false)
                {
                    FSEventManager.Send(OnReloadLayers, new FSEventManager.Object(null));
                }
                else
                {
                    FSLogger.InfoC("channelSearchRunning. Don't update livetv");
                }
            }
        }

        private void OnSourceListChangedEvent(object sender, SourceListChangedEventArgs e)
        {
            FSLogger.DebugC("[%s1][Event Received]", s1: InstanceID);

            // A direct match refreshes the tile and returns, so mbrChangedList is not looked at.
            if (e.modifiedList.Contains(InstanceID))
            {
                FSLogger.DebugC("%s1 is modified", s1: InstanceID);
                UpdateElements();
                UpdateItem();
                return;
            }

            // Matches on the key only. At most one refresh happens, because the loop breaks at the
            // first match.
            foreach (KeyValuePair<string, string> pair in e.mbrChangedList)
            {
                FSLogger.DebugC("%s1 -> %s2", s1: pair.Key, s2: pair.Value);
                if (pair.Key == InstanceID)
                {
                    UpdateElements();
                    UpdateItem();
                    // Returns false on both paths.
                    break;
                }
            }
        }

        // ITVKeyStatusListener
        public void OnTVKeyStatusChanged(bool isEnabled)
        {
            FSLogger.DebugC("OnTVKeyStatusChanged %s1", s1: (isEnabled ? "T" : "F"));

            if (param.Source == ParamSource.TVKey)
            {
                FSEventManager.Send(OnReloadLayers, new FSEventManager.Object(null));
            }
            else if (param.Source == ParamSource.RF)
            {
                TVKeyManager.TVKeyCacheData cacheData;
                Singleton<TVKeyManager>.GetInstance().GetTVKeyProfiles(out cacheData);

                // Defaults to visible when there is no cache data. Example: cache present with
                // LiveTVEnable false on a visible tile hides it and schedules a reload; cache
                // absent on a hidden tile shows it.
                bool visible = true;
                if (cacheData != null)
                {
                    FSLogger.ErrorC("cacheData.LiveTVEnable -> %s1", s1: (cacheData.LiveTVEnable ? "T" : "F"));
                    visible = cacheData.LiveTVEnable;
                }

                // A reload is scheduled only when visibility actually changes; the isEnabled
                // argument is used only in the log line.
                if (Visible != visible)
                {
                    FSLogger.ErrorC("LiveTV tile visible state is updated by TVKEY!!! %s1 -> %s2", s1: (Visible ? "T" : "F"), s2: (visible ? "T" : "F"));
                    Visible = visible;
                    FSEventManager.Send(OnReloadLayers, new FSEventManager.Object(null));
                }
            }
        }

        /// <summary>
        /// Typed Vdb keys are ignored; only the string-key overload below acts on changes.
        /// </summary>
        public void OnChangeValue(Vdb.StringKey key, string value)
        {
        }

        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
        }

        public void OnChangeValue(string key, object value)
        {
            if (key == LIVETV_ENABLE)
            {
                FSLogger.ErrorC("key: %s1, value: %s2, CurVisilbe: %s3", s1: key, s2: value?.ToString(), s3: (Visible ? "T" : "F"));
                // Toggles only when the new value disagrees with the current state. "show" on a
                // visible tile, "hide" on a hidden one, and any other value all do nothing.
                if ((value?.ToString() == "show" && Visible == false) ||
                    (value?.ToString() == "hide" && Visible == true))
                {
                    Visible = !Visible;
                    FSEventManager.Send(OnReloadLayers, new FSEventManager.Object(null));
                }
            }
        }

        private void OnReloadLayers(FSEventManager.Object obj)
        {
            try
            {
                // The timer is created once and reused. Each later call stops and restarts it, so
                // events that come quickly one after another push the single reload back instead
                // of queuing several.
                if (timer == null)
                {
                    timer = BPIFactory.GetInstance().GetLibrary().GetTimer(TimerDelay);
                    timer.SetHandler(this);
                }
                else
                {
                    timer.Stop(true);
                }

                timer.Start();
            }
            catch (Exception e)
            {
                // If creating the timer throws, the error is logged, timer may stay null, and this
                // reload is dropped; the next event tries again.
                FSLogger.ErrorC("Can't create timer %s1", s1: e.Message);
            }
        }

        //
        // CTSVariable
        //
        public override string ContentType()
        {
            return LiveTVKPI.ContentType(param.Source);
        }

        public override string ContentInfo()
        {
            return LiveTVKPI.ContentInfo(param.Source, param.HdmiPort, param.MbrIndex);
        }

        public override string VoiceName()
        {
            return LiveTVUtil.GetVoiceName(param.Source, param.HdmiPort, param.MbrIndex);
        }

        //
        // Static functions
        //
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompLiveTV(parent as Component, instanceId);
        }

        public bool OnTimer()
        {
            // CheckTime measures the reload; each Check call marks the end of one step.
            using (CheckTime check = new CheckTime("Reload LiveTV:" + ID))
            {
                // A tile that is no longer valid skips the refresh.
                if (!Valid)
                {
                    FSLogger.ErrorC("%s1 is not valid component!", s1: ID);
                    return false;
                }

                // The TV key profile is bound again first, so the element and item updates see the
                // latest visibility and operator data.
                DetectBindService();
                check.Check();
                UpdateElements();
                check.Check();
                UpdateItem();
                check.Check();
            }
            // Returns false on both paths.
            return false;
        }
    }
}
