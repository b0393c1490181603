/*
 * Forwards service-navigation calls (TV mode, current and start service, service lists and counts,
 * tuning) to a remote interface over a TVServiceAPIConnection. Each public method builds a fresh
 * MarshalHelperProxy and pushes its arguments in a fixed order: first the return-value slot, then
 * the profile and sub id from the shared handle, then the call's own in and out arguments. It then
 * runs the call by name and FunctionCode and destroys the helper. The constructor waits until the
 * remote interface exists, so calls start only after that point. GetTvMode alone may answer from
 * IPCCacheUtil without any remote call.
 */
namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
  using global::System.Collections.Generic;

  using Tizen.TV.Broadcast.TVService.API.Interface;
  using Tizen.TV.Broadcast.TVService.Core;
  using Tizen.TV.Broadcast.TVService.Types;

  internal class ServiceNavigation
          : TVSDisposable
          , IServiceNavigation
  {
    /// <summary>
    /// Connection used by every Run call; the constructor sets it and never replaces it.
    /// </summary>
    private TVServiceAPIConnection tvsConnection = null;
    /// <summary>
    /// Interface name passed to WaitForCreateInterface and to every Run call, so both refer to the
    /// same remote interface.
    /// </summary>
    private string interfaceName = "com.quavilor.IServiceNavigation";
    /// <summary>
    /// Holds the profile and sub id that _AddInterfaceProfiling sends with every call. GetTvMode
    /// also uses it as the lookup key for IPCCacheUtil.
    /// </summary>
    private TVSHandle tvsHandle = new TVSHandle();

    /// <summary>
    /// Members take implicit values starting at 0, and the int cast of a member is what Run sends.
    /// Inserting or reordering members therefore shifts the codes of every later member.
    /// </summary>
    internal enum FunctionCode
    {
      SetService,
      SetQuietService,
      TuneAlone,
      TuneForFeedingSI,
      GetTVMode2,
      SetTVMode,
      SetTVModeInfo,
      ResetCurrentTVModeInfo,
      ResetCurrentServiceInfo,
      ResetPreviousServiceInfo,
      ResetServiceInfo,
      GetCurrentServiceInfo,
      SetPreviousServiceInfo,
      GetPreviousServiceInfo,
      CheckService,
      SetServiceWithoutChangingServiceInfo,
      SetServiceWithoutChangingPreviousServiceInfo,
      GetNextService2,
      GetPreviousService3,
      GetOptimumService,
      GetDefaultServiceInfo,
      SetServiceNonDestructive,
      SetDTVMode,
      SetVideoPID,
      SetAudioPID,
      StartSatelliteSetting,
      StopSatelliteSetting,
      GetDynamicSIState,
      SetDynamicSIState,
      SetQuietServiceNonDestructive,
      GetStartService,
      GetServiceList,
      GetQuietServiceInfo,
      GetServiceCount,
      SetCurrentServiceInfo,
      NonDestructiveTuneAllowed,
      GetCurrentServiceInfo2,
      TuneBarkerChannel,
      SetNextService,
      SetPreviousService,
      SetOptimumService,
      SetNextService2,
      SetPreviousService3,
      SetOptimumService2,
      GetAvailableTVModes,
      GetLatestTVPlusService,
      SetDynamicLinkageService,
      GetLatestTVPlusService2,
      SetLatestTVPlusService,
      GetLatestRFService,
      SetServiceBG,
      GetDRMErrorCode,
      NotifyTVPlusTuneCompleted,
      ResetLatestTVPlusService,
      SetTVMode2,
      SetServiceWithoutChangingServiceInfo2,
      SetServiceWithoutChangingPreviousServiceInfo2,
    }

    /// <summary>
    /// Stores the profile and sub id before any call can be made, then blocks in
    /// WaitForCreateInterface until the named interface is ready.
    /// </summary>
    internal ServiceNavigation(TVServiceAPIConnection pTVSConnection,
                                  Profile profileId, ushort subId)
    {
      this.tvsHandle.profileId = profileId;
      this.tvsHandle.subId = subId;

      this.tvsConnection = pTVSConnection;

      this.tvsConnection.WaitForCreateInterface(this.interfaceName);
      Logger.Debug("ServiceNavigation -> interface ready");
    }

    /// <summary>
    /// Called right after the return-value slot in every method, so the profile and sub id always
    /// follow that slot. subId is a ushort and is widened to int before it is pushed.
    /// </summary>
    private void _AddInterfaceProfiling(MarshalHelperProxy helper)
    {
      helper.PushIn(this.tvsHandle.profileId);
      helper.PushIn((int)this.tvsHandle.subId);
    }

    #region IServiceNavigation Interface
    /// <summary>
    /// Returns 1 straight from the cache on a hit. Otherwise it asks the remote side and fills
    /// tvMode only when Run succeeds.
    /// </summary>
    public unsafe int GetTvMode(TvMode tvMode)
    {
      if (IPCCacheUtil.Instance().GetData(this.tvsHandle, tvMode))
      {
        Logger.Info(string.Format("IPCCacheUtil returned: tvMode=({0},{1})", tvMode.antennaMode, tvMode.serviceMode));
        return 1;
      }

      MarshalHelperProxy helper = new MarshalHelperProxy();

      int rtnVal = -1;

      // The wrapper holds the address of the local rtnVal, so the remote result lands in it during
      // Run. That address is only valid until this method returns, which is why Destroy runs
      // before the return.
      helper.PushOut(new ValueWrapper(&rtnVal, rtnVal.GetType()));
      _AddInterfaceProfiling(helper);

      // Air and ATSC are only initial values for the out slots. They reach tvMode only through the
      // success branch, so on failure the caller's tvMode keeps its previous contents.
      AntennaMode antennaMode = AntennaMode.Air;
      ServiceMode serviceMode = ServiceMode.ATSC;

      helper.PushOut(new ValueWrapper(&antennaMode, antennaMode.GetType()));
      helper.PushOut(new ValueWrapper(&serviceMode, serviceMode.GetType()));

      // The call is sent with the GetTVMode2 code under the name "GetTvMode".
      if (!helper.Run(this.tvsConnection, this.interfaceName,
                          "GetTvMode", (int)FunctionCode.GetTVMode2))
      {
        Logger.Error(string.Format("Fail: Run() rtn={0}", rtnVal));
        // A failed Run overrides whatever the remote side may have written, so callers see -1 for
        // every transport failure.
        rtnVal = -1;
      }
      else
      {
        tvMode.antennaMode = antennaMode;
        tvMode.serviceMode = serviceMode;
        Logger.Info(string.Format("Run() returned: tvMode=({0},{1}), rtn={2}", tvMode.antennaMode, tvMode.serviceMode, rtnVal));
      }

      helper.Destroy();
      return rtnVal;
    }

    /// <summary>
    /// Sends antenna mode, service mode and an app id, in that order, after the profile pair. If
    /// the caller omits appID, the default text is what gets sent.
    /// </summary>
    public unsafe int SetTvMode(TvMode tvMode, string appID = "NoAppId")
    {
      int rtnVal = -1;

      MarshalHelperProxy helper = new MarshalHelperProxy();
      helper.PushOut(new ValueWrapper(&rtnVal, rtnVal.GetType()));
      _AddInterfaceProfiling(helper);

      helper.PushIn(tvMode.antennaMode);
      helper.PushIn(tvMode.serviceMode);

      // Both branches push a UTF-8 marshalable copy of the app id; the first uses the literal
      // default text.
      if (appID == "NoAppId")
      {
        MarshalableStringUTF8 msAppID = new MarshalableStringUTF8("NoAppId");
        helper.PushIn(msAppID);
      }
      else
      {
        MarshalableStringUTF8 msAppID = new MarshalableStringUTF8(appID);
        helper.PushIn(msAppID);
      }

      if (!helper.Run (this.tvsConnection, this.interfaceName,
                        "SetTvMode", (int)FunctionCode.SetTVMode))
      {
        Logger.Error(string.Format("Fail: Run(tvMode=({0},{1}), appId={2}) rtn={3}", tvMode.antennaMode, tvMode.serviceMode, appID, rtnVal));
        rtnVal = -1;
      }
      else
      {
        Logger.Info(string.Format("Run(tvMode=({0},{1}), appId={2}) rtn={3}", tvMode.antennaMode, tvMode.serviceMode, appID, rtnVal));
      }

      helper.Destroy();
      return rtnVal;
    }

    /// <summary>
    /// Sends the service id between the service mode and the app id. It uses the name of SetTVMode
    /// together with the SetTVMode2 code.
    /// </summary>
    public unsafe int SetTvMode(TvMode tvMode, ulong serviceId, string appID)
    {
      int rtnVal = -1;

      MarshalHelperProxy helper = new MarshalHelperProxy();
      helper.PushOut(new ValueWrapper(&rtnVal, rtnVal.GetType()));
      _AddInterfaceProfiling(helper);

      helper.PushIn(tvMode.antennaMode);
      helper.PushIn(tvMode.serviceMode);
      helper.PushIn(serviceId);
      MarshalableStringUTF8 msAppID = new MarshalableStringUTF8(appID);
      helper.PushIn(msAppID);

      if (!helper.Run (this.tvsConnection, this.interfaceName,
                        FunctionCode.SetTVMode.ToString (), (int)FunctionCode.SetTVMode2))
      {
        Logger.Error(string.Format("Fail: Run(tvMode=({0},{1}), serviceId={2}, appId={3}) rtn={4}", tvMode.antennaMode, tvMode.serviceMode, serviceId, appID, rtnVal));
        rtnVal = -1;
      }
      else
      {
        Logger.Info(string.Format("Run(tvMode=({0},{1}), serviceId={2}, appId={3}) rtn={4}", tvMode.antennaMode, tvMode.serviceMode, serviceId, appID, rtnVal));
      }

      helper.Destroy();
      return rtnVal;
    }

    /// <summary>
    /// cacheOnly is pushed as the last argument after the two mode fields. The method returns the
    /// remote result, or -1 if Run fails.
    /// </summary>
    public unsafe int SetTvModeInfo(TvMode tvMode, bool cacheOnly)
    {
      int rtnVal = -1;

      MarshalHelperProxy helper = new MarshalHelperProxy();
      helper.PushOut(new ValueWrapper(&rtnVal, rtnVal.GetType()));
      _AddInterfaceProfiling(helper);

      helper.PushIn(tvMode.antennaMode);
      helper.PushIn(tvMode.serviceMode);
      helper.PushIn(cacheOnly);

      if (!helper.Run (this.tvsConnection, this.interfaceName,
                        "SetTvModeInfo", (int)FunctionCode.SetTVModeInfo))
      {
        Logger.Error(string.Format("Fail: Run(tvMode=({0},{1}), cacheOnly={2}) rtn={3}", tvMode.antennaMode, tvMode.serviceMode, cacheOnly, rtnVal));
        rtnVal = -1;
      }
      else
      {
        Logger.Info(string.Format("Run(tvMode=({0},{1}), cacheOnly={2}) returned: rtn={3}", tvMode.antennaMode, tvMode.serviceMode, cacheOnly, rtnVal));
      }

      helper.Destroy();
      return rtnVal;
    }

    /// <summary>
    /// fetchCriteria goes in and service is an out argument that the call fills. The two mode
    /// fields are pushed before them, which sets this overload apart from the criteria-only one.
    /// </summary>
    public unsafe int GetCurrentServiceInfo(TvMode tvMode, CriteriaHelper fetchCriteria, ServiceData service)
    {
      int rtnVal = -1;

      MarshalHelperProxy helper = new MarshalHelperProxy();
      helper.PushOut(new ValueWrapper(&rtnVal, rtnVal.GetType()));
      _AddInterfaceProfiling(helper);

      helper.PushIn (tvMode.antennaMode);
      helper.PushIn (tvMode.serviceMode);
      helper.PushIn(fetchCriteria);
      helper.PushOut(service);

      if (!helper.Run(this.tvsConnection, this.interfaceName,
                          FunctionCode.GetCurrentServiceInfo.ToString(), (int)FunctionCode.GetCurrentServiceInfo))
      {
        Logger.Error(string.Format("Fail: Run(tvMode=({0},{1})) rtn={2}", tvMode.antennaMode, tvMode.serviceMode, rtnVal));
        rtnVal = -1;
      }

      // This Info line runs on both paths, so a failure is logged twice: once as an error and once
      // with rtn=-1.
      Logger.Info(string.Format("Run(tvMode=({0},{1})) returned: rtn={2}", tvMode.antennaMode, tvMode.serviceMode, rtnVal));
      helper.Destroy();
      return rtnVal;
    }

    /// <summary>
    /// Uses the name of GetCurrentServiceInfo with the GetCurrentServiceInfo2 code and sends no TV
    /// mode.
    /// </summary>
    public unsafe int GetCurrentServiceInfo(CriteriaHelper fetchCriteria, ServiceData service)
    {
      int rtnVal = -1;

      MarshalHelperProxy helper = new MarshalHelperProxy();
      helper.PushOut(new ValueWrapper(&rtnVal, rtnVal.GetType()));
      _AddInterfaceProfiling(helper);

      helper.PushIn(fetchCriteria);
      helper.PushOut(service);

      if (!helper.Run(this.tvsConnection, this.interfaceName,
                          FunctionCode.GetCurrentServiceInfo.ToString(), (int)FunctionCode.GetCurrentServiceInfo2))
      {
        Logger.Error(string.Format("Fail: Run() rtn={0}", rtnVal));
        rtnVal = -1;
      }
      else
      {
        Logger.Info(string.Format("Run() returned: rtn={0}", rtnVal));
      }

      helper.Destroy();
      return rtnVal;
    }

    /// <summary>
    /// services is pushed as an out argument directly after the criteria and ahead of the mode
    /// fields. The list type and the includeDefaultCurrent flag come last.
    /// </summary>
    public unsafe int GetServiceList(CriteriaHelper criteria, List<ServiceData> services,
                                     TvMode tvMode, ServiceListType serviceListType, bool includeDefaultCurrent)
    {
      int rtnVal = -1;

      MarshalHelperProxy helper = new MarshalHelperProxy();
      helper.PushOut(new ValueWrapper(&rtnVal, rtnVal.GetType()));
      _AddInterfaceProfiling(helper);

      helper.PushIn(criteria);
      helper.PushOut(services);
      helper.PushIn(tvMode.antennaMode);
      helper.PushIn(tvMode.serviceMode);
      helper.PushIn(serviceListType);
      helper.PushIn(includeDefaultCurrent);

      if (!helper.Run(this.tvsConnection, this.interfaceName,
                          FunctionCode.GetServiceList.ToString(), (int)FunctionCode.GetServiceList))
      {
        Logger.Error(string.Format("Fail: Run(tvMode=({0},{1}), serviceListType={2}, includeDefaultCurrent={3}) rtn={4}",
            tvMode.antennaMode, tvMode.serviceMode, serviceListType, includeDefaultCurrent, rtnVal));
        rtnVal = -1;
      }
      else
      {
        Logger.Info(string.Format("Run(tvMode=({0},{1}) serviceListType={2}, includeDefaultCurrent={3}) returned: rtn={4}",
            tvMode.antennaMode, tvMode.serviceMode, serviceListType, includeDefaultCurrent, rtnVal));
      }

      helper.Destroy();
      return rtnVal;
    }

    /// <summary>
    /// Defaults to a newly constructed TvMode, the Displayable list type and no default current
    /// service.
    /// </summary>
    public int GetServiceList(CriteriaHelper criteria, List<ServiceData> services)
    {
      return this.GetServiceList(criteria, services, new TvMode(), ServiceListType.Displayable, false);
    }

    /// <summary>
    /// Unlike GetServiceList, pushes the whole tvMode object rather than its two fields. The count
    /// is received into a local first.
    /// </summary>
    public unsafe int GetServiceCount(CriteriaHelper criteria, ref int count, TvMode tvMode, ServiceListType serviceListType)
    {
      int rtnVal = -1;

      MarshalHelperProxy helper = new MarshalHelperProxy();
      helper.PushOut(new ValueWrapper(&rtnVal, rtnVal.GetType()));
      _AddInterfaceProfiling(helper);

      helper.PushIn(criteria);

      // The local receives the remote count. Copying it into the caller's ref only on success
      // leaves count untouched when Run fails; for example, count stays 7 if it was 7 before the
      // failed call.
      int num = 0;
      helper.PushOut(new ValueWrapper(&num, num.GetType()));
      helper.PushIn(tvMode);
      helper.PushIn(serviceListType);

      if (!helper.Run(this.tvsConnection, this.interfaceName,
                        FunctionCode.GetServiceCount.ToString(), (int)FunctionCode.GetServiceCount))
      {
        Logger.Error(string.Format("Fail: Run(tvMode=({0},{1})) rtn={2}", tvMode.antennaMode, tvMode.serviceMode, rtnVal));
        rtnVal = -1;
      }
      else
      {
        count = num;
        Logger.Info(string.Format("Run(tvMode=({0},{1}) returned: count={2}, rtn={3}", tvMode.antennaMode, tvMode.serviceMode, count, rtnVal));
      }

      helper.Destroy();
      return rtnVal;
    }

    /// <summary>
    /// Uses the same defaults as the short GetServiceList: a new TvMode and the Displayable list
    /// type.
    /// </summary>
    public int GetServiceCount(CriteriaHelper criteria, ref int count)
    {
      return this.GetServiceCount(criteria, ref count, new TvMode(), ServiceListType.Displayable);
    }

    /// <summary>
    /// Receives the id into a local and copies it to serviceId only when Run succeeds, so on
    /// failure the caller's value is kept.
    /// </summary>
    public unsafe int GetLatestRFService(ref ulong serviceId, TvMode tvMode)
    {
      int rtnVal = -1;

      MarshalHelperProxy helper = new MarshalHelperProxy();
      helper.PushOut(new ValueWrapper(&rtnVal, rtnVal.GetType()));
      _AddInterfaceProfiling(helper);

      ulong id = 0;
      helper.PushOut(new ValueWrapper(&id, id.GetType()));
      helper.PushIn(tvMode);

      if (!helper.Run(this.tvsConnection, this.interfaceName,
                        FunctionCode.GetLatestRFService.ToString(), (int)FunctionCode.GetLatestRFService))
      {
        Logger.Error(string.Format("Fail: Run(tvMode=({0},{1})) rtn={2}", tvMode.antennaMode, tvMode.serviceMode, rtnVal));
        rtnVal = -1;
      }
      else
      {
        serviceId = id;
        Logger.Info(string.Format("Run(tvMode=({0},{1})) returned: serviceId={2}, rtn={3}", tvMode.antennaMode, tvMode.serviceMode, serviceId, rtnVal));
      }

      helper.Destroy();
      return rtnVal;
    }

    /// <summary>
    /// Same layout as GetLatestRFService: an id out slot, then the tvMode. It uses the
    /// GetLatestTVPlusService2 code under the name "GetLatestTvPlusService".
    /// </summary>
    public unsafe int GetLatestTvPlusService(ref ulong serviceId, TvMode tvMode)
    {
      int rtnVal = -1;

      MarshalHelperProxy helper = new MarshalHelperProxy();
      helper.PushOut(new ValueWrapper(&rtnVal, rtnVal.GetType()));
      _AddInterfaceProfiling(helper);

      ulong id = 0;
      helper.PushOut(new ValueWrapper(&id, id.GetType()));
      helper.PushIn(tvMode);

      if (!helper.Run(this.tvsConnection, this.interfaceName,
                         "GetLatestTvPlusService", (int)FunctionCode.GetLatestTVPlusService2))
      {
        Logger.Error(string.Format("Fail: Run(tvMode=({0},{1})) rtn={2}", tvMode.antennaMode, tvMode.serviceMode, rtnVal));
        rtnVal = -1;
      }
      else
      {
        serviceId = id;
        Logger.Info(string.Format("Run(tvMode=({0},{1})) returned: serviceId={2}, rtn={3}", tvMode.antennaMode, tvMode.serviceMode, serviceId, rtnVal));
      }

      helper.Destroy();
      return rtnVal;
    }

    /// <summary>
    /// Pushes the service id, change direction, cacheOnly flag and app id in that order. With every
    /// default taken, it sends direction None, cacheOnly false and the default app id text.
    /// </summary>
    public unsafe int SetService(ulong serviceId, ServiceChangeDirection changeDirection = ServiceChangeDirection.None, bool cacheOnly = false, string appID = "NoAppId")
    {
      int rtnVal = -1;

      MarshalHelperProxy helper = new MarshalHelperProxy();
      helper.PushOut(new ValueWrapper(&rtnVal, rtnVal.GetType()));
      _AddInterfaceProfiling(helper);

      helper.PushIn(serviceId);
      helper.PushIn(changeDirection);
      helper.PushIn(cacheOnly);
      if (appID == "NoAppId")
      {
        MarshalableStringUTF8 msAppID = new MarshalableStringUTF8("NoAppId");
        helper.PushIn(msAppID);
      }
      else
      {
        MarshalableStringUTF8 msAppID = new MarshalableStringUTF8(appID);
        helper.PushIn(msAppID);
      }

      if (!helper.Run(this.tvsConnection, this.interfaceName,
                        FunctionCode.SetService.ToString(), (int)FunctionCode.SetService))
      {
        Logger.Error(string.Format("Fail: Run(serviceId={0}, changeDirection={1}, cacheOnly={2}, appID={3}) rtn={4}", serviceId, changeDirection, cacheOnly, appID, rtnVal));
        rtnVal = -1;
      }
      else
      {
        Logger.Info(string.Format("Run(serviceId={0}, changeDirection={1}, cacheOnly={2}, appID={3}) returned: rtn={4}", serviceId, changeDirection, cacheOnly, appID, rtnVal));
      }

      helper.Destroy();
      return rtnVal;
    }

    /// <summary>
    /// Sends the service id and the retainUnlocked flag using the
    /// SetServiceWithoutChangingServiceInfo2 code under the base name.
    /// </summary>
    public unsafe int SetServiceWithoutChangingServiceInfo(ulong serviceId, bool retainUnlocked)
    {
      int rtnVal = -1;

      MarshalHelperProxy helper = new MarshalHelperProxy();
      helper.PushOut(new ValueWrapper(&rtnVal, rtnVal.GetType()));
      _AddInterfaceProfiling(helper);

      helper.PushIn(serviceId);
      helper.PushIn(retainUnlocked);

      if (!helper.Run(this.tvsConnection, this.interfaceName,
                         FunctionCode.SetServiceWithoutChangingServiceInfo.ToString(), (int)FunctionCode.SetServiceWithoutChangingServiceInfo2))
      {
        Logger.Error(string.Format("Fail: Run(serviceId={0}, retainUnlocked={1}) rtn={2}", serviceId, retainUnlocked, rtnVal));
        rtnVal = -1;
      }
      else
      {
        Logger.Info(string.Format("Run(serviceId={0}, retainUnlocked={1}) returned: rtn={2}", serviceId, retainUnlocked, rtnVal));
      }

      helper.Destroy();
      return rtnVal;
    }

    /// <summary>
    /// Reads the start service id and its Source into locals, which start at 0 and Undefined. Both
    /// ref parameters change only on success.
    /// </summary>
    public unsafe int GetStartService(ref ulong serviceId, ref Source source)
    {
      int rtnVal = -1;

      MarshalHelperProxy helper = new MarshalHelperProxy();
      helper.PushOut(new ValueWrapper(&rtnVal, rtnVal.GetType()));
      _AddInterfaceProfiling(helper);

      ulong id = 0;
      Source src = Source.Undefined;
      helper.PushOut(new ValueWrapper(&id, id.GetType()));
      helper.PushOut(new ValueWrapper(&src, src.GetType()));

      if (!helper.Run(this.tvsConnection, this.interfaceName,
                          FunctionCode.GetStartService.ToString(), (int)FunctionCode.GetStartService))
      {
        // On failure this logs the untouched local values, normally 0 and Undefined unless the
        // remote side wrote into them before failing.
        Logger.Error(string.Format("Fail: Run() returned: serviceId={0}, srouce={1}, rtn={2}", id, src, rtnVal));
        rtnVal = -1;
      }
      else
      {
        Logger.Info(string.Format("Run() returned: serviceId={0}, srouce={1}, rtn={2}", id, src, rtnVal));
        serviceId = id;
        source = src;
      }

      helper.Destroy();

      return rtnVal;
    }
    #endregion IServiceNavigation Interface
  }
}
