/*
 * Keeps, for each HDMI input, three soundbar UI flags (soundbar visible, receiver title, Anynet+
 * menu) worked out from the HDMI plug status in config and from CEC and MBR queries. It caches the
 * flags and tells registered listeners which flags changed. Construction starts a parallel task
 * that fills the cache, subscribes to CEC device-status and ARC-status signals, marks the manager
 * initialized and runs a first Update. Update runs at most one background pass at a time: a
 * request made during a pass sets updateAgain, so exactly one more pass follows. Each pass copies
 * the cache under cacheLock and recomputes the copies outside the lock. It swaps the cache in and
 * notifies callbacks only when some flag changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Tizen.TV.System.Hdmicec;
using Tizen.TV.System.Mbr;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;
// using ResourceHome; (no file declares this namespace; nothing in it is used here)

namespace Tizen.Tv.App.CoBA.Components.Home
{
  public class SourceSoundbarManager
  {
    /// <summary>
    /// One bit per SoundbarState flag that changed in a pass, OR-ed per source; for example,
    /// visibility and menu both changing gives 1 | 4 = 5.
    /// </summary>
    [Flags]
    public enum SoundbarStateChanged
    {
      None =  0,
      SoundbarVisible =  (1 << 0),
      ReceiverTitleFlag =  (1 << 1),
      ShowAnynetPlusrMenu =  (1 << 2),
    };

    /// <summary>
    /// Receives only sources with at least one changed bit. Every callback of one pass gets the
    /// same dictionary object.
    /// </summary>
    public delegate void SoundbarStateChangedCallback(Dictionary<SourceType, SoundbarStateChanged> changedList);

    /// <summary>
    /// Flag snapshot for one source. The defaults (visible, no title, no menu) are also the values
    /// UpdateReceiverFlags sets for a disconnected source.
    /// </summary>
    public class SoundbarState
    {
      internal SourceType sourceType =  SourceType.Undefined;
      internal bool SoundbarVisible = true;
      internal bool ReceiverTitleFlag = false;
      internal bool ShowAnynetPlusrMenu = false;

      internal SoundbarState(SourceType sourceType)
      {
        this.sourceType = sourceType;
      }

      /// <summary>
      /// Copying lets the update pass and GetSoundbarState work on separate objects instead of the
      /// instances held in the cache.
      /// </summary>
      internal SoundbarState(SoundbarState other)
      {
        sourceType = other.sourceType;
        SoundbarVisible = other.SoundbarVisible;
        ReceiverTitleFlag = other.ReceiverTitleFlag;
        ShowAnynetPlusrMenu = other.ShowAnynetPlusrMenu;
      }

      /// <summary>
      /// A disconnected source resets to the defaults without any CEC query. A connected source
      /// takes its menu flag from the raw CEC state. Visibility and title are recomputed only when
      /// MBR is supported; otherwise they keep their previous values.
      /// </summary>
      internal void UpdateReceiverFlags()
      {
        if (!IsConnected())
        {
          SoundbarVisible = true;
          ReceiverTitleFlag = false;
          ShowAnynetPlusrMenu = false;
        }
        else
        {
          ReceiverConnectionState connectionState = GetCecIsOnlyReceiverConnected(sourceType);
          SetAnynetPlusMenuSupportedFlag(connectionState);
          if (SourceManager.GetInstance().IsMbrSupported())
          {
            // The state is passed by ref, so the log line below shows the refined state, not the
            // raw one.
            SetSoundbarVisibleFlag(sourceType, ref connectionState);
          }
          FSLogger.Error(">>> SourceType [{0}], [{1}]", FSLogger.GetEnumName(sourceType), FSLogger.GetEnumName(connectionState));
        }
      }

      /// <summary>
      /// Only the eight listed source types read a plug key. Any other type keeps DISCONNECTED and
      /// so counts as not connected.
      /// </summary>
      public bool IsConnected()
      {
        int value = (int)PlugStatus.DISCONNECTED;
        switch (sourceType)
        {
          case SourceType.HDMI1:
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HOME_HDMI1_PLUG, out value);
            break;
          case SourceType.HDMI2:
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HOME_HDMI2_PLUG, out value);
            break;
          case SourceType.HDMI3:
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HOME_HDMI3_PLUG, out value);
            break;
          case SourceType.HDMI4:
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HOME_HDMI4_PLUG, out value);
            break;
          case SourceType.HDMI1_PC:
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HOME_HDMI1PC_PLUG, out value);
            break;
          case SourceType.HDMI2_PC:
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.HOME_HDMI2PC_PLUG, out value);
            break;
          case SourceType.WIDGIT_MULTIVIEW:
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.WDG_MULTIVIEW_1, out value);
            break;
          case SourceType.WIDGIT_APPLET:
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.WDG_APPLET_1, out value);
            break;
        }
        return value != (int)PlugStatus.DISCONNECTED ? true : false;
      }

      /// <summary>
      /// The CEC query runs through FSTimeoutCall with a 5000 ms limit. On timeout the result is
      /// forced to -1, and Enum.ToObject turns it into a ReceiverConnectionState with that numeric
      /// value even if no named member matches.
      /// </summary>
      private ReceiverConnectionState GetCecIsOnlyReceiverConnected(SourceType sourceType)
      {
        int result = -1;
        try
        {
          int hdmiPort = SourceTypeConverter.GetHdmiPortIndex(sourceType);
          if (!FSTimeoutCall.Run<object>((object o) =>
            {
              result = HdmiCec.CecIsOnlyReceiverConnected(hdmiPort);
            }, null, 5000, "GetCecIsOnlyReceiverConnected"))
          {
            FSLogger.Error("Timeout - HdmiCec.CecIsOnlyReceiverConnected");
            result = -1;
          }
        }
        catch (Exception e)
        {
          FSLogger.Exception(e, "GetCecIsOnlyReceiverConnected");
        }
        ReceiverConnectionState connectionState = (ReceiverConnectionState)Enum.ToObject(typeof(ReceiverConnectionState), result);
        FSLogger.Error("GetCecIsOnlyReceiverConnected : SourceType [{0}], [{1}]", FSLogger.GetEnumName(sourceType), FSLogger.GetEnumName(connectionState));
        return connectionState;
      }

      /// <summary>
      /// Uses the raw CEC state, before SetSoundbarVisibleFlag can refine it. Only Detected2nd and
      /// HTS1st show the menu.
      /// </summary>
      private void SetAnynetPlusMenuSupportedFlag(ReceiverConnectionState connectionState)
      {
        if ((connectionState == ReceiverConnectionState.Detected2nd) ||
            (connectionState == ReceiverConnectionState.HTS1st))
        {
          ShowAnynetPlusrMenu = true;
        }
        else
        {
          ShowAnynetPlusrMenu = false;
        }
      }

      private void SetSoundbarVisibleFlag(SourceType sourceType, ref ReceiverConnectionState connectionState)
      {
        try
        {
          // States ordered after HTS1st are narrowed by the second-depth check: detected becomes
          // Detected2nd, anything else becomes Receiver. For example, a raw state above HTS1st
          // with second depth detected and MBR mode PIP gives Detected2nd, visible true, and title
          // false because IsMbrSetted returns true.
          if (connectionState > ReceiverConnectionState.HTS1st)
          {
            int secondDepthStatus = HdmiCec.CecCheckIsSecondDepthAvailable();
            if(secondDepthStatus == (int)CecSecondDepthPicture.CECSECONDDEPTH_TYPE_DETECTED)
            {
              FSLogger.Info("{0} update connectionState {1} -> Detected2nd, (CecCheckIsSecondDepthAvailable: {2})",
                 FSLogger.GetEnumName(sourceType),
                 FSLogger.GetEnumName(connectionState),
                 secondDepthStatus);
              connectionState = ReceiverConnectionState.Detected2nd;
            }
            else
            {
              FSLogger.Info("{0} update connectionState {1} -> Receiver, (CecCheckIsSecondDepthAvailable: {2})",
                 FSLogger.GetEnumName(sourceType),
                 FSLogger.GetEnumName(connectionState),
                 secondDepthStatus);
              connectionState = ReceiverConnectionState.Receiver;
            }
          }
          FSLogger.Info("SourceType [{0}], connectionState [{1}]", FSLogger.GetEnumName(sourceType), FSLogger.GetEnumName(connectionState));
          // Receiver hides the soundbar. Detected2nd shows it, and shows the receiver title only
          // when MBR reports no matching activity for the source. Every other value shows the
          // soundbar without a title.
          switch (connectionState)
          {
            case ReceiverConnectionState.Receiver:
              SoundbarVisible = false;
              ReceiverTitleFlag = false;
              break;
            case ReceiverConnectionState.Detected2nd:
              SoundbarVisible = true;
              ReceiverTitleFlag = IsMbrSetted(sourceType) ? false : true;
              break;
            case ReceiverConnectionState.HTS1st:
            default:
              SoundbarVisible = true;
              ReceiverTitleFlag = false;
              break;
          }
        }
        catch (Exception e)
        {
          FSLogger.Exception(e, "SetSoundbarVisibleFlag");
        }
      }

      /// <summary>
      /// Returns true only when MBR is supported, the query returns a non-null unit within 5000 ms,
      /// and its mode is one of the eight listed. A NullReferenceException is logged and counts as
      /// false. Other exceptions reach the catch in SetSoundbarVisibleFlag.
      /// </summary>
      private bool IsMbrSetted(SourceType sourceType)
      {
        if (!SourceManager.GetInstance().IsMbrSupported())
        {
          return false;
        }

        try
        {
          ActivityInfoUnit activityInfoUnit = null;
          if (!FSTimeoutCall.Run<object>((object o) =>
          {
            // MBR identifies the source by the integer value of the SourceType enum member.
            Mbr.GetActivityInfoBySource(Convert.ToInt32(sourceType), out activityInfoUnit);
          }, null, 5000, "IsMbrSetted") || activityInfoUnit == null)
          {
            FSLogger.Error("Failed to get activityInfoUnit from GetActivityInfoBySource => source: {0}", FSLogger.GetEnumName(sourceType));
            return false;
          }

          switch (activityInfoUnit.activityMode)
          {
            case MbrActivityMode.FULLSCREEN_IN:
            case MbrActivityMode.FULLSCREENIN_BUT_LIMITED_NORMAL:
            case MbrActivityMode.PIP:
            case MbrActivityMode.ANYNET_POPUP:
            case MbrActivityMode.NORMAL_SCREENPOP:
            case MbrActivityMode.ALWAYS_NORMAL_SCREENPOP:
            case MbrActivityMode.MULTIVIEW:
            case MbrActivityMode.APPLET:
              return true;
            default:
              return false;
          }
        }
        catch (NullReferenceException e)
        {
          FSLogger.Debug("Mbr return null: {0}", e.Message);
        }
        return false;
      }
    }

    /// <summary>
    /// Created on first registration. Notify treats null as having no listeners.
    /// </summary>
    private static List<SoundbarStateChangedCallback>? callbackList = null;
    private static SourceSoundbarManager? instance = null;
    /// <summary>
    /// The first call creates the instance and starts its asynchronous initialization. Update calls
    /// made before that finishes are rejected.
    /// </summary>
    internal static SourceSoundbarManager GetInstance()
    {
      if (instance == null)
      {
        instance = new SourceSoundbarManager();
      }
      return instance;
    }

    /// <summary>
    /// Guards both the cache reference and its contents.
    /// </summary>
    private object cacheLock = new object();
    private Dictionary<SourceType, SoundbarState> cache = new Dictionary<SourceType, SoundbarState>();

    /// <summary>
    /// Guards cacheUpdateThread and updateAgain. A non-null thread means a pass is running.
    /// </summary>
    private object threadLock = new object();
    private Thread? cacheUpdateThread = null;
    private bool updateAgain = false;

    /// <summary>
    /// Null before the init task runs, false while the cache is being filled, and true once the CEC
    /// subscriptions are made.
    /// </summary>
    private Boolean? initialized = null;
    /// <summary>
    /// Keeps a reference to the delegate handed to CecSubscribeSignal, so it stays reachable for
    /// the manager's lifetime.
    /// </summary>
    private cec_signal_handler_cb? cecCallback = null;


    /// <summary>
    /// Ports 1 to numberOfHdmi map to source types. With a count of 0 the cache stays empty and
    /// every pass changes nothing.
    /// </summary>
    private SourceSoundbarManager()
    {
      FSParallelThread.Task((object o) =>
      {
        initialized = false;
        int numberOfHdmi;
        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.SYSTEM_HDMI_NUMBER_OF_PORT, out numberOfHdmi);
        FSLogger.Debug("numberOfHdmi: {0}", numberOfHdmi);
        lock (cacheLock)
        {
          for (int i = 1; i <= numberOfHdmi; i++)
          {
            var sourceType = SourceTypeConverter.GetHdmiSourceType(i);

            cache.Add(sourceType, new SoundbarState(sourceType));
          }
        }
        FSLogger.Info("Subscribe CEC Callback");
        HdmiCec.CecInitProxy();
        cecCallback = OnCecCallback;
        HdmiCec.CecSubscribeSignal((int)CecSignalType.DEVICE_STATUS_CHANGED, cecCallback, IntPtr.Zero);
        HdmiCec.CecSubscribeSignal((int)CecSignalType.ARC_STATUS_CHANGED, cecCallback, IntPtr.Zero);

        // initialized is set before the first fill, so this call passes the guard in Update.
        initialized = true;
        Update();

        return null;
      }, null, false, 5000);
    }

    /// <summary>
    /// Undoes the constructor's setup: it unsubscribes both signals and closes the CEC proxy.
    /// </summary>
    ~SourceSoundbarManager()
    {
      FSLogger.Info("Unsubscribe CEC Callback");
      HdmiCec.CecUnsubscribeSignal((int)CecSignalType.DEVICE_STATUS_CHANGED);
      HdmiCec.CecUnsubscribeSignal((int)CecSignalType.ARC_STATUS_CHANGED);

      HdmiCec.CecCloseProxy();

      cecCallback = null;
    }

    /// <summary>
    /// Duplicates are kept, so a callback registered twice runs twice for each change.
    /// </summary>
    public void RegisterCallback(SoundbarStateChangedCallback callback)
    {
      FSLogger.Debug("");
      if (callback == null)
      {
        FSLogger.Error("callback is null!");
        return;
      }
      if (callbackList == null)
      {
        callbackList = new List<SoundbarStateChangedCallback>();
      }
      callbackList.Add(callback);
    }

    /// <summary>
    /// List.Remove drops only the first matching registration.
    /// </summary>
    public void UnregisterCallback(SoundbarStateChangedCallback callback)
    {
      FSLogger.Debug("");
      if (callback == null || callbackList == null)
      {
        FSLogger.Error("callback or callbackList is null!");
        return;
      }
      callbackList.Remove(callback);
    }

    /// <summary>
    /// Returns true and a copy of the cached state, or false and a fresh default state. Either way
    /// the caller gets a non-null object it can use freely.
    /// </summary>
    public bool GetSoundbarState(SourceType sourceType, out SoundbarState state)
    {
      bool result = false;
      lock (cacheLock)
      {
        result = cache.ContainsKey(sourceType);
        state = result ? new SoundbarState(cache[sourceType]) : new SoundbarState(sourceType);
      }
      return result;
    }

    public void Update()
    {
      if (initialized == null || initialized != true)
      {
        FSLogger.Error("SourceSoundbarManager is not initialized.");
        return;
      }
      // Coalesces requests. For example, if three CEC signals arrive during a pass, the first
      // starts the thread and the other two only set updateAgain, so a single extra pass runs
      // afterwards.
      lock (threadLock)
      {
        if (cacheUpdateThread != null)
        {
          updateAgain = true;
          return;
        }

        cacheUpdateThread = new Thread(() =>
        {
          UpdateCache();
        });

        // A background thread does not keep the process alive.
        cacheUpdateThread.IsBackground = true;
        cacheUpdateThread.Start();
      }
    }

    /// <summary>
    /// The CEC and MBR queries can each take up to 5000 ms. They run on copies outside cacheLock,
    /// so GetSoundbarState is not blocked while a pass runs.
    /// </summary>
    private void UpdateCache()
    {
      Dictionary<SourceType, SoundbarState> newCache = new Dictionary<SourceType, SoundbarState>();
      lock (cacheLock)
      {
        foreach (var pair in cache)
        {
          newCache.Add(pair.Key, new SoundbarState(pair.Value));
        }
      }

      Dictionary<SourceType, SoundbarStateChanged> changedList = new Dictionary<SourceType, SoundbarStateChanged>();

      UpdateSoundbarState(newCache, changedList);

      if (changedList.Count > 0)
      {
        FSLogger.Error("Updated");
        lock (cacheLock)
        {
          // Replaces the whole dictionary only when some flag changed; an unchanged pass leaves
          // the cache object as it was.
          cache = new Dictionary<SourceType, SoundbarState>(newCache);
        }
        Notify(changedList);
      }

      bool update = false;
      // The thread field is cleared before Update is called again. Otherwise the new request would
      // only set updateAgain and no further pass would start.
      lock (threadLock)
      {
        update = updateAgain;
        updateAgain = false;
        cacheUpdateThread = null;
      }
      if (update)
      {
        FSLogger.Info("Update Again");
        Update();
      }
    }

    /// <summary>
    /// Runs on a parallel task. Each callback is handed to FSEventManager.Send at Mid priority
    /// instead of being called on the update thread.
    /// </summary>
    private void Notify(Dictionary<SourceType, SoundbarStateChanged> changedList)
    {
      FSParallelThread.Task((object o) =>
      {
        if (callbackList == null)
        {
          return null;
        }
        foreach (var callback in callbackList)
        {
          FSEventManager.Send<FSEventManager.Object>((obj) => { callback(changedList); }, new FSEventManager.Object(null), FSEventManager.Priority.Mid);
        }
        return null;
      }, null, false, 5000);
    }


    /// <summary>
    /// Records each source's old flags, recomputes them, and sets a bit for every difference. For
    /// example, old (visible T, title F, menu F) and new (F, F, T) give SoundbarVisible |
    /// ShowAnynetPlusrMenu. Sources with no difference are left out of changedList.
    /// </summary>
    private void UpdateSoundbarState(Dictionary<SourceType, SoundbarState> newCache, Dictionary<SourceType, SoundbarStateChanged> changedList)
    {
      foreach (var pair in newCache)
      {
        bool lastSoundbarVisible = pair.Value.SoundbarVisible;
        bool lastReceiverTitleFlag = pair.Value.ReceiverTitleFlag;
        bool lastShowAnynetPlusrMenu = pair.Value.ShowAnynetPlusrMenu;

        pair.Value.UpdateReceiverFlags();

        bool changedLastSoundbarVisible = lastSoundbarVisible != pair.Value.SoundbarVisible;
        bool changedLastReceiverTitleFlag = lastReceiverTitleFlag != pair.Value.ReceiverTitleFlag;
        bool changedLastShowAnynetPlusrMenu = lastShowAnynetPlusrMenu != pair.Value.ShowAnynetPlusrMenu;


        // Logs transitions only for connected sources, although disconnected ones still contribute
        // changes.
        if (pair.Value.IsConnected())
        {
          FSLogger.Debug("[{0}] SoundbarVisible [{1} -> {2}]", FSLogger.GetEnumName(pair.Key), lastSoundbarVisible ? "T" : "F", pair.Value.SoundbarVisible ? "T" : "F");
          FSLogger.Debug("[{0}] IsShowReceiverTitle [{1} -> {2}]", FSLogger.GetEnumName(pair.Key), lastReceiverTitleFlag ? "T" : "F", pair.Value.ReceiverTitleFlag ? "T" : "F");
          FSLogger.Debug("[{0}] isShowAnynetPlusrMenu [{1} -> {2}]", FSLogger.GetEnumName(pair.Key), lastShowAnynetPlusrMenu ? "T" : "F", pair.Value.ShowAnynetPlusrMenu ? "T" : "F");
        }

        SoundbarStateChanged changedStateBit = SoundbarStateChanged.None;
        if (changedLastSoundbarVisible)
        {
          changedStateBit |= SoundbarStateChanged.SoundbarVisible;
        }

        if (changedLastReceiverTitleFlag)
        {
          changedStateBit |= SoundbarStateChanged.ReceiverTitleFlag;
        }

        if (changedLastShowAnynetPlusrMenu)
        {
          changedStateBit |= SoundbarStateChanged.ShowAnynetPlusrMenu;
        }

        if (changedStateBit != SoundbarStateChanged.None)
        {
          changedList.Add(pair.Key, changedStateBit);
        }
      }
    }

    /// <summary>
    /// Either subscribed signal, device status or ARC status, triggers a full recompute of every
    /// source. The signal message is not read.
    /// </summary>
    private void OnCecCallback(IntPtr signal_message, IntPtr user_data)
    {
      FSLogger.Info("OnCecCallback");
      Update();
    }

  }
}
