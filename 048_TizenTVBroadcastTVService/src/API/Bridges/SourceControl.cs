/*
 * Wraps remote calls to a source-control service interface, such as switching or previewing a
 * source, reading the current source and state, and reading or setting PBP and multi-view
 * settings, each returning an int result code. Every public method builds a fresh
 * Core.MarshalHelperProxy and reserves an out slot for the result code first. It then adds this
 * instance's profile and sub ID, pushes its own inputs and output slots, and calls Run with the
 * interface name, a method name and a FunctionCode ordinal. On a failed Run the code is forced to
 * -1 and ref parameters are left unchanged, and the helper is always destroyed before returning.
 * The connection and handle are set once in the constructor and shared by every call.
 */
using System;
using System.Collections.Generic;
using Log = Tizen.Log;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    /// <summary>
    /// For internal use only. Provides methods to interact with the TV Services SourceControl interface.
    /// </summary>
    internal class SourceControl : TVSDisposable, API.Interface.ISourceControl
    {
        /// <summary>
        /// Connection supplied by the constructor and passed to every Run call; this class stores
        /// it but does not create it.
        /// </summary>
        private TVServiceAPIConnection tvsConnection = null;
        /// <summary>
        /// Interface name passed both to WaitForCreateInterface in the constructor and as the
        /// target of every Run call, so changing it redirects all calls of this class.
        /// </summary>
        private string interfaceName = "com.quavilor.ISourceControl";
        /// <summary>
        /// Holds the profile ID and sub ID that identify this instance's context;
        /// AddInterfaceProfiling sends them with every call, and GetCurrentSourceInfo uses the
        /// handle as the cache lookup key.
        /// </summary>
        private Types.TVSHandle tvsHandle = new Types.TVSHandle();

        /// <summary>
        /// Stores the connection and the profile and sub IDs, then calls WaitForCreateInterface for
        /// this interface name before the object is handed out, logging once that call returns. The
        /// connection is dereferenced here, so a null connection throws at construction.
        /// </summary>
        internal SourceControl(TVServiceAPIConnection pTVSConnection, Types.Profile profileId, UInt16 subId)
        {
            this.tvsConnection = pTVSConnection;

            this.tvsHandle.profileId = profileId;
            this.tvsHandle.subId = subId;

            tvsConnection.WaitForCreateInterface(interfaceName);
            Logger.Debug("SourceControl -> interface ready");
        }

        /// <summary>
        /// Appends the two context values right after each method's result slot: profileId first,
        /// then subId widened from UInt16 to int. For example, subId 65535 is sent as the int
        /// 65535. Every method calls this in the same position, so the context always follows the
        /// result slot.
        /// </summary>
        private void AddInterfaceProfiling(Core.MarshalHelperProxy helper)
        {
            helper.PushIn(this.tvsHandle.profileId);
            helper.PushIn((int)this.tvsHandle.subId);
        }

        /// <summary>
        /// Members have no explicit values, so each one's code is its zero-based position. For
        /// example SetSource is 0, SetSource2 is 1, GetCurrentSourceInfo is 4, IsActive is 13 and
        /// SetPBPLayout is 26. Inserting, removing or reordering a member changes the number sent
        /// for every member after it.
        /// </summary>
        internal enum FunctionCode
        {
            SetSource,
            SetSource2,
            SetSHMSingAttribute,
            DeactivateSource,
            GetCurrentSourceInfo,
            GetPreviousSourceInfo,
            TVServiceStop,
            GetSourceState,
            CheckEXTSourcePlugged,
            SourceLockStatus,
            ResetCurrentSourceInfo,
            LiveTVShowReady,
            LiveTVShowClose,
            IsActive,
            GetAvailablSources,
            CheckSourceStatus,
            StartSourceMonitoring,
            StopSourceMonitoring,
            StartHDMIAnalysis,
            StopHDMIAnalysis,
            PrepareLFDSoundOnVideoCall,
            SetAVMode,
            EnableSignLanguageZoom,
            DisableSignLanguageZoom,
            GetWeakSignalHistory,
            GetHDMIInfoPacket,
            SetPBPLayout,
            GetPBPLayout,
            SetPBPSourceCount,
            GetPBPSourceCount,
            SetPBPSourceOrder,
            GetPBPSourceOrder,
            SetPBPFocus,
            GetPBPFocus,
            SetSourceAndsize,
            SetSourceAnd_2,
            SetSourceAndTemporarySize,
            SetSourceAndTemporarySize_2,
            SetSourceWithDefaultSize,
            SetSourceWithDefaultSize_2,
            SetSourceWithoutChangingSourceInfo,
            SetSourceWithoutChangingSourceInfo_2,
            SetPreviewSource,
            SetPreviewSource_2,
            GetCurrentSourceInfoBeforePreview,
            StopPreviewSource,
            SetMultiScreenOrder,
            GetMultiScreenOrder,
            GetResourceUserAppId
        }

        /// <summary>Change to the Source and Launch the app for the Source.</summary>
        /// <remarks>The result of Changing Source will be notified via "SourceStatus" signal</remarks>
        /// <param name="sourcetype">Source Type (please see Source definition in @link Tizen.TV.Broadcast.TVService.Types.Source)</param>
        /// <param name="appID">App ID to be launched (valid only if the sourcetype is Undefined or AnyView).</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int SetSource(Types.Source sourcetype, String appID = "NoAppId")
        {
            Logger.Info("SetSource(Source sourcetype, string appID)");

            // Starts at -1 so that the failure value is already in place if the helper never
            // writes the result slot.
            int rtn = -1;

            Core.MarshalHelperProxy helperOut = new Core.MarshalHelperProxy();
            // The helper receives the address of the stack local rtn, so the remote result is
            // written straight into it. That pointer is valid only while this method is running,
            // so Run and Destroy must both finish before the method returns.
            helperOut.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helperOut);
            helperOut.PushIn(sourcetype);
            // The appID is wrapped as a UTF-8 marshalable string and pushed in either branch. When
            // the caller leaves the default, the literal "NoAppId" is what gets sent.
            if (appID == "NoAppId")
            {
                var strParam = new Types.MarshalableStringUTF8(appID);
                helperOut.PushIn(strParam);
            }
            else
            {
                var strParam = new Types.MarshalableStringUTF8(appID);
                helperOut.PushIn(strParam);
            }

            // Run returns false when the call itself did not complete. In that case rtn is
            // overwritten with -1 whatever the slot holds. When Run returns true, rtn is whatever
            // the service wrote, which the documented contract gives as 1 for success or -1 for
            // failure.
            if (!helperOut.Run(this.tvsConnection, this.interfaceName, "SetSource", (int)FunctionCode.SetSource, false))
            {
                Logger.Error(String.Format("Fail: Run(sourceType={0}, appId={1}) rtn={2}", sourcetype, appID, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(String.Format("Run(sourceType={0}, appId={1}) rtn={2}", sourcetype, appID, rtn));
            }

            // Destroy is called on both the success and failure paths, after the log that reads
            // rtn, so the helper is released only once the result slot is no longer needed.
            helperOut.Destroy();

            return rtn;
        }

        /// <summary>
        /// Variant of SetSource that also sends a 64-bit service ID after the source type. It uses
        /// the same remote method name as the first overload, but FunctionCode.SetSource2 (value 1)
        /// instead of SetSource (value 0), so the numeric code is what tells the two calls apart.
        /// </summary>
        public unsafe int SetSource(Types.Source sourcetype, UInt64 serviceid, String appID = "NoAppId")
        {
            Logger.Info("SetSource(Source sourcetype, ulong serviceid, string appID)");

            int rtn = -1;
            Core.MarshalHelperProxy helperOpResult = new Core.MarshalHelperProxy();
            helperOpResult.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helperOpResult);
            helperOpResult.PushIn(sourcetype);
            // The serviceid goes after the source type and before the app ID string. All three
            // follow the result slot and the context values pushed by AddInterfaceProfiling.
            helperOpResult.PushIn(serviceid);

            if (appID == "NoAppId")
            {
                var appIDParam = new Types.MarshalableStringUTF8(appID);
                helperOpResult.PushIn(appIDParam);
            }
            else
            {
                var appIDParam = new Types.MarshalableStringUTF8(appID);
                helperOpResult.PushIn(appIDParam);
            }

            // Failure is handled the same way as in the first overload: the result is forced to
            // -1, and the outcome is logged with all three arguments.
            if (!helperOpResult.Run(this.tvsConnection, this.interfaceName, "SetSource", (int)FunctionCode.SetSource2, false))
            {
                Logger.Error(String.Format("Fail: Run(sourcetype={0}, serviceid={1}, appID={2}) rtn={3}", sourcetype, serviceid, appID, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(String.Format("Run(sourcetype={0}, serviceid={1}, appID={2}) returned: rtn={3}", sourcetype, serviceid, appID, rtn));
            }

            helperOpResult.Destroy();
            return rtn;
        }

        /// <summary>
        /// Gets the current source information
        /// </summary>
        /// <param name="source">current source (please see Source definition of <see cref="Types.Source"/>)</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int GetCurrentSourceInfo(ref Types.Source source)
        {
            // Set to -1 as a placeholder; it is overwritten only if the cache lookup succeeds.
            int tmpsource = -1;
            // Checks the IPC cache first, keyed by this instance's handle and the
            // current-app-source request ID. On a hit the method returns without any remote call.
            if (IPCCacheUtil.Instance().GetData(this.tvsHandle, EIPCCacheRequestId.IPCCACHE_CURRENT_APP_SOURCE_INFO, ref tmpsource))
            {
                // The cache stores the source as an int, so it is cast back to Types.Source here.
                // The cast does not check that the value is a defined enum member.
                source = (Types.Source)tmpsource;
                Logger.Info(String.Format("IPCCacheUtil returned: source={0}", source));
                // Returns the literal 1 on a cache hit, the same value the documented contract
                // gives for success. No service result code is involved on this path.
                return 1;
            }

            // Cache miss path: from here on the method follows the class's usual remote-call
            // pattern.
            int rtn = -1;

            Core.MarshalHelperProxy helperOpResult = new Core.MarshalHelperProxy();
            helperOpResult.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helperOpResult);

            Types.Source so = Types.Source.Undefined;
            // Second out slot after the context values; the service writes the current source into
            // the local so. It starts as Types.Source.Undefined, which is what remains if Run
            // succeeds without writing the slot.
            helperOpResult.PushOut(new Types.ValueWrapper(&so, so.GetType()));
            if (!helperOpResult.Run(this.tvsConnection, this.interfaceName, "GetCurrentSourceInfo", (int)FunctionCode.GetCurrentSourceInfo, false))
            {
                Logger.Error(String.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                // The caller's source is assigned only when Run succeeds. On failure the ref
                // argument keeps whatever value the caller passed in.
                source = so;
                Logger.Info(String.Format("Run() returned: source={0}, rtn={1}", source, rtn));
            }

            helperOpResult.Destroy();
            return rtn;
        }

        /// <summary>
        /// Gets the source state
        /// </summary>
        /// <param name="sourceState">current source state (please see SourceState definition of <see cref="Types.SourceState"/>)</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int GetSourceState(ref Types.SourceState sourceState)
        {
            int rtn = -1;
            Core.MarshalHelperProxy helperOut = new Core.MarshalHelperProxy();

            helperOut.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helperOut);
            // Local out slot that starts at Types.SourceState.None; the service writes the state
            // here through its address.
            Types.SourceState signalMapIndex = Types.SourceState.None;
            helperOut.PushOut(new Types.ValueWrapper(&signalMapIndex, signalMapIndex.GetType()));

            if (!helperOut.Run(this.tvsConnection, this.interfaceName, "GetSourceState", (int)FunctionCode.GetSourceState, false))
            {
                Logger.Error(String.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                // Copied to the caller only on success, so a failed call leaves sourceState as the
                // caller passed it.
                sourceState = signalMapIndex;
                Logger.Info(String.Format("Run() returned: sourceState={0}, rtn={1}", sourceState, rtn));
            }

            helperOut.Destroy();
            return rtn;
        }

        /// <summary>
        /// Gets whether the Browser, DTV and PlayMedia source ares are Active or not.
        /// </summary>
        /// <param name="result">result : active (true), inactive (false)</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int IsActive(ref bool result)
        {
            int rtn = -1;
            Core.MarshalHelperProxy helperOut = new Core.MarshalHelperProxy();

            helperOut.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helperOut);
            // Starts false; the service writes the active flag here through the pointer passed in
            // the ValueWrapper.
            bool response = false;
            helperOut.PushOut(new Types.ValueWrapper(&response, response.GetType()));

            if (!helperOut.Run(this.tvsConnection, this.interfaceName, "IsActive", (int)FunctionCode.IsActive, false))
            {
                Logger.Error(String.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                // The caller's result is updated only when Run succeeds; otherwise the value
                // passed in is kept.
                result = response;
                Logger.Info(String.Format("Run() returned: result={0}, rtn={1}", result, rtn));
            }

            helperOut.Destroy();
            return rtn;
        }

        /// <summary>
        /// Obtains all available sources list.
        /// </summary>
        /// <param name="sources">a list of Sources (please refert to <see cref="Types.Source"/> for the Source definition).</param>
        /// <param name="status">the status of given sources of list <see cref="Types.SourceStatus"/>, returned by the function CheckSourceStatus</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int CheckSourceStatus(List<Types.Source> sources, ref global::System.Collections.Generic.SortedDictionary<Types.Source, Types.SourceStatus> status)
        {
            // Reads sources.Count before anything else, so a null sources list throws a
            // NullReferenceException here, before any helper is created.
            Logger.Info(String.Format("sources.Count={0}", sources.Count));

            int rtn = -1;
            Core.MarshalHelperProxy helperOut = new Core.MarshalHelperProxy();
            helperOut.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helperOut);
            // The whole list is pushed as one input after the context values.
            helperOut.PushIn(sources);
            // The caller's dictionary object itself is pushed as the output target rather than a
            // new local. Any results the helper writes therefore land in that same dictionary, and
            // the ref parameter is never reassigned by this method.
            helperOut.PushOut(status);

            if (!helperOut.Run(this.tvsConnection, this.interfaceName, "CheckSourceStatus", (int)FunctionCode.CheckSourceStatus, false))
            {
                Logger.Error(String.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                // Only the result code is logged on success. Whatever the dictionary now holds is
                // left in place for the caller.
                Logger.Info(String.Format("Run() returned: rtn={0}", rtn));
            }

            helperOut.Destroy();
            return rtn;
        }

        /// <summary>
        /// Deactivate current source.
        /// </summary>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int DeactivateSource()
        {
            Logger.Info("SetSource(Source sourcetype, string appID)");

            int rtn = -1;
            Core.MarshalHelperProxy helper = new Core.MarshalHelperProxy();

            // Sends only the result slot and the context values; the call has no other arguments,
            // so it acts on the context identified by the profile and sub IDs.
            helper.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helper);

            if (!helper.Run(this.tvsConnection, this.interfaceName, "DeactivateSource", (int)FunctionCode.DeactivateSource, false))
            {
                Logger.Error(String.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(String.Format("Run() returned: rtn={0}", rtn));
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Set PBP layout
        /// </summary>
        /// <param name="layout"> PBP layout </param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int SetPBPLayout(string layout)
        {
            Logger.Info("SetPBPLayout(string layout)");

            int rtn = -1;
            Core.MarshalHelperProxy helper = new Core.MarshalHelperProxy();

            helper.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helper);

            // The layout text is converted to a UTF-8 marshalable string before it is pushed,
            // since the helper is given wrapper objects rather than plain strings.
            Types.MarshalableStringUTF8 layoutNmae = new Types.MarshalableStringUTF8(layout);
            helper.PushIn(layoutNmae);

            if (!helper.Run(this.tvsConnection, this.interfaceName, "SetPBPLayout", (int)FunctionCode.SetPBPLayout, false))
            {
                Logger.Error(String.Format("Fail: Run(layout={0}) returned: rtn={1}", layout, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(String.Format("Run(layout={0}) returned: rtn={1}", layout, rtn));
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Gets PBP layout
        /// </summary>
        /// <param name="layout"> PBP layout </param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int GetPBPLayout(ref string layout)
        {
            Logger.Info("GetPBPLayout(string layout)");

            int rtn = -1;
            Core.MarshalHelperProxy helper = new Core.MarshalHelperProxy();

            helper.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helper);

            // Empty UTF-8 wrapper used as an out slot; its Str property is read after Run to
            // obtain the layout text.
            Types.MarshalableStringUTF8 layoutName = new Types.MarshalableStringUTF8();
            helper.PushOut(layoutName);

            if (!helper.Run(this.tvsConnection, this.interfaceName, "GetPBPLayout", (int)FunctionCode.GetPBPLayout, false))
            {
                Logger.Error(String.Format("Fail: Run() returned: layout={0}, rtn={1}", layout, rtn));
                rtn = -1;
            }
            else
            {
                // layout is assigned only on success. The failure log prints the caller's original
                // layout value, not anything returned by the service.
                layout = layoutName.Str;
                Logger.Info(String.Format("Run() returned: layout={0}, rtn={1}", layout, rtn));
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Set PBP source count
        /// </summary>
        /// <param name="sourceCount">PBP source count</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int SetPBPSourceCount(uint sourceCount)
        {
            Logger.Info("SetPBPSourceCount(uint sourceCount)");
            int rtn = -1;
            Core.MarshalHelperProxy helper = new Core.MarshalHelperProxy();

            helper.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helper);
            // The unsigned count is pushed as is, after the context values; this method does no
            // range checking.
            helper.PushIn(sourceCount);

            if (!helper.Run(this.tvsConnection, this.interfaceName, "SetPBPSourceCount", (int)FunctionCode.SetPBPSourceCount, false))
            {
                Logger.Error(String.Format("Fail: Run(sourceCount={0}) returned: rtn={1}", sourceCount, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(String.Format("Run(sourceCount={0}) returned: rtn={1}", sourceCount, rtn));
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Gets PBP source count
        /// </summary>
        /// <param name="sourceCount">PBP Source Count</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int GetPBPSourceCount(ref uint sourceCount)
        {
            Logger.Info("GetPBPSourceCount(ref uint sourceCount)");

            int rtn = -1;
            Core.MarshalHelperProxy helper = new Core.MarshalHelperProxy();

            helper.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helper);

            // Zero-initialised out slot for the count; it is copied to the caller only if Run
            // succeeds.
            uint responseSourceCont = 0;
            helper.PushOut(new Types.ValueWrapper(&responseSourceCont, responseSourceCont.GetType()));

            if (!helper.Run(this.tvsConnection, this.interfaceName, "GetPBPSourceCount", (int)FunctionCode.GetPBPSourceCount, false))
            {
                Logger.Error(String.Format("Fail: Run() returned: sourceCount={0}, rtn={1}", sourceCount, rtn));
                rtn = -1;
            }
            else
            {
                // On success the caller gets the value the service wrote, which stays 0 if the
                // service wrote nothing into the slot.
                sourceCount = responseSourceCont;
                Logger.Info(String.Format("Run() returned: sourceCount={0}, rtn={1}", sourceCount, rtn));
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Set PBP source order
        /// </summary>
        /// <param name="sourceOrder">PBP source order</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int SetPBPSourceOrder(uint sourceOrder)
        {
            Logger.Info("SetPBPSourceOrder(uint  sourceOrder)");

            int rtn = -1;
            Core.MarshalHelperProxy helper = new Core.MarshalHelperProxy();

            helper.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helper);
            // The unsigned order value is pushed as the only input after the context values.
            helper.PushIn(sourceOrder);

            if (!helper.Run(this.tvsConnection, this.interfaceName, "SetPBPSourceOrder", (int)FunctionCode.SetPBPSourceOrder, false))
            {
                Logger.Error(String.Format("Fail: Run(sourceOrder={0}) returned: rtn={1}", sourceOrder, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(String.Format("Run(sourceOrder={0}) returned: rtn={1}", sourceOrder, rtn));
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Gets PBP source order
        /// </summary>
        /// <param name="sourceOrder">PBP source order</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure </returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int GetPBPSourceOrder(ref uint sourceOrder)
        {
            Logger.Info("GetPBPSourceOrder(ref uint sourceOrder)");

            int rtn = -1;
            Core.MarshalHelperProxy helper = new Core.MarshalHelperProxy();

            helper.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helper);
            // Zero-initialised out slot; the service writes the order here through its address.
            uint responseSourceOrder = 0;
            helper.PushOut(new Types.ValueWrapper(&responseSourceOrder, responseSourceOrder.GetType()));

            if (!helper.Run(this.tvsConnection, this.interfaceName, "GetPBPSourceOrder", (int)FunctionCode.GetPBPSourceOrder, false))
            {
                Logger.Error(String.Format("Run() returned: sourceOrder={0}, rtn={1}", sourceOrder, rtn));
                rtn = -1;
            }
            else
            {
                // Copied to the caller only when Run succeeds. The error branch above logs the
                // caller's unchanged value.
                sourceOrder = responseSourceOrder;
                Logger.Info(String.Format("Run() returned: sourceOrder={0}, rtn={1}", sourceOrder, rtn));
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Setup PBP focus.
        /// </summary>
        /// <param name="focus">PBP focus.</param>
        /// <param name="focusType">PBP focus type.</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int SetPBPFocus(uint focus, Types.FocusType focusType)
        {
            Logger.Info("SetPBPFocus(uint focus)");
            int rtn = -1;
            Core.MarshalHelperProxy helper = new Core.MarshalHelperProxy();

            helper.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helper);
            // Input order is focus first, then focusType, both after the context values.
            helper.PushIn(focus);
            helper.PushIn(focusType);

            if (!helper.Run(this.tvsConnection, this.interfaceName, "SetPBPFocus", (int)FunctionCode.SetPBPFocus, false))
            {
                Logger.Error(String.Format("Run(focus={0}, focusType={1}) returned: rtn={2}", focus, focusType, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(String.Format("Run(focus={0}, focusType={1}) returned: rtn={2}", focus, focusType, rtn));
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Gets PBP focus.
        /// </summary>
        /// <param name="focus">PBP focus.</param>
        /// <param name="focusType">PBP focus type.</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int GetPBPFocus(ref uint focus, Types.FocusType focusType)
        {
            Logger.Info("GetPBPFocus(ref uint focus)");

            int rtn = -1;
            Core.MarshalHelperProxy helper = new Core.MarshalHelperProxy();

            helper.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helper);
            // The out slot for the focus value is pushed before the focusType input. Here an
            // output comes ahead of an input in the sequence the helper sends.
            uint responseFocus = 0;
            helper.PushOut(new Types.ValueWrapper(&responseFocus, responseFocus.GetType()));

            // focusType is sent as an input that selects which focus value to read. It is passed
            // by value, so this method cannot change it for the caller.
            helper.PushIn(focusType);

            if (!helper.Run(this.tvsConnection, this.interfaceName, "GetPBPFocus", (int)FunctionCode.GetPBPFocus, false))
            {
                Logger.Error(String.Format("Fail: Run(focusType={0}) returned: focus={1}, rtn={2}", focusType, focus, rtn));
                rtn = -1;
            }
            else
            {
                // Only focus is written back, and only after a successful Run.
                focus = responseFocus;
                Logger.Info(String.Format("Run(focusType={0}) returned: focus={1}, rtn={2}", focusType, focus, rtn));
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Start to preview the source.
        /// </summary>
        /// <param name="sourceType">starting previewing source (please see Source definition in <see cref="Types.Source"/>)</param>
        /// <param name="appID">App ID to be launched (valid only if the sourcetype is Undefined or AnyView).</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int SetPreviewSource(Types.Source sourceType, String appID = "NoAppId")
        {
            int rtn = -1;
            Core.MarshalHelperProxy helperOut = new Core.MarshalHelperProxy();
            helperOut.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helperOut);
            helperOut.PushIn(sourceType);
            // As in SetSource, the appID is sent as a UTF-8 string on either branch, so the
            // default value "NoAppId" is sent when the caller omits it.
            if (appID == "NoAppId")
            {
                var strParam = new Types.MarshalableStringUTF8(appID);
                helperOut.PushIn(strParam);
            }
            else
            {
                var strParam = new Types.MarshalableStringUTF8(appID);
                helperOut.PushIn(strParam);
            }

            // Uses FunctionCode.SetPreviewSource with the method name "SetPreviewSource"; a failed
            // Run forces the result to -1.
            if (!helperOut.Run(this.tvsConnection, this.interfaceName, "SetPreviewSource", (int)FunctionCode.SetPreviewSource, false))
            {
                Logger.Error(String.Format("Fail: Run(sourcetype={0}, appID={1}) rtn={2}", sourceType, appID, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(String.Format("Run(sourcetype={0}, appID={1}) returned: rtn={2}", sourceType, appID, rtn));
            }
            helperOut.Destroy();
            return rtn;
        }

        /// <summary>
        /// Start to preview the source.
        /// </summary>
        /// <param name="sourceType">starting previewing source (please see Source definition in <see cref="Types.Source"/>)</param>
        /// <param name="serviceId">service id to be launched</param>
        /// <param name="appID">App ID to be launched (valid only if the sourcetype is Undefined or AnyView).</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int SetPreviewSource(Types.Source sourceType, UInt64 serviceId, String appID = "NoAppId")
        {
            Logger.Info("SetSource(Source sourcetype, ulong serviceid, string appID)");

            int rtn = -1;
            Core.MarshalHelperProxy helperOpResult = new Core.MarshalHelperProxy();
            helperOpResult.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helperOpResult);

            helperOpResult.PushIn(sourceType);
            // The service ID is pushed between the source type and the app ID, matching the
            // argument layout of the SetSource overload that takes a service ID.
            helperOpResult.PushIn(serviceId);

            if (appID == "NoAppId")
            {
                var appIDParam = new Types.MarshalableStringUTF8(appID);
                helperOpResult.PushIn(appIDParam);
            }
            else
            {
                var appIDParam = new Types.MarshalableStringUTF8(appID);
                helperOpResult.PushIn(appIDParam);
            }

            // This overload sends the method name "SetPreviewSource_2" together with
            // FunctionCode.SetPreviewSource_2.
            if (!helperOpResult.Run(this.tvsConnection, this.interfaceName, "SetPreviewSource_2", (int)FunctionCode.SetPreviewSource_2, false))
            {
                Logger.Error(String.Format("Fail: Run(sourcetype={0}, serviceid={1}, appID={2}) rtn={3}", sourceType, serviceId, appID, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(String.Format("Run(sourcetype={0}, serviceid={1}, appID={2}) returned: rtn={3}", sourceType, serviceId, appID, rtn));
            }

            helperOpResult.Destroy();
            return rtn;
        }

        /// <summary>
        /// Gets the current source information before set preview source.
        /// </summary>
        /// <param name="source">current source (please see Source definition of <see cref="Types.Source"/>)</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int GetCurrentSourceInfoBeforePreview(ref Types.Source source)
        {
            int rtn = -1;
            Core.MarshalHelperProxy helperOpResult = new Core.MarshalHelperProxy();
            helperOpResult.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helperOpResult);

            // Out slot that starts as Types.Source.Undefined. Unlike GetCurrentSourceInfo, this
            // method does not consult the IPC cache and always makes the remote call.
            var so = Types.Source.Undefined;
            helperOpResult.PushOut(new Types.ValueWrapper(&so, so.GetType()));

            if (!helperOpResult.Run(this.tvsConnection, this.interfaceName, "GetCurrentSourceInfoBeforePreview", (int)FunctionCode.GetCurrentSourceInfoBeforePreview, false))
            {
                Logger.Error(String.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                // source is updated only on success; on failure the caller's value is kept and -1
                // is returned.
                source = so;
                Logger.Info(String.Format("Run() returned: source={0}, rtn={1}", source, rtn));
            }

            helperOpResult.Destroy();
            return rtn;
        }

        /// <summary>
        /// Stop to preview the source.
        /// </summary>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int StopPreviewSource()
        {
            Logger.Info("StopPreviewSource()");

            int rtn = -1;
            Core.MarshalHelperProxy helper = new Core.MarshalHelperProxy();

            helper.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helper);

            // Like DeactivateSource, this call carries only the result slot and the context
            // values.
            if (!helper.Run(this.tvsConnection, this.interfaceName, "StopPreviewSource", (int)FunctionCode.StopPreviewSource, false))
            {
                Logger.Error(String.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(String.Format("Run() returned: rtn={0}", rtn));
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Set Multi-view screen order
        /// </summary>
        /// <param name="order">Screen order of multi-view. index is separated by ","</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int SetMultiScreenOrder(string order)
        {
            int rtn = -1;
            Core.MarshalHelperProxy helper = new Core.MarshalHelperProxy();

            helper.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helper);

            // The order string is wrapped as UTF-8 and sent unchanged; this method does no parsing
            // or validation of the comma-separated indexes.
            Types.MarshalableStringUTF8 stringParam = new Types.MarshalableStringUTF8(order);
            helper.PushIn(stringParam);

            if (!helper.Run(this.tvsConnection, this.interfaceName, "SetMultiScreenOrder", (int)FunctionCode.SetMultiScreenOrder, false))
            {
                Logger.Error(String.Format("Fail: Run(order={0}) rtn={1}", order, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(String.Format("Run(order={0}) returned: rtn={1}", order, rtn));
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Get Multi-view screen order
        /// </summary>
        /// <param name="order">Screen order of multi-view. index is separated by ","</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int GetMultiScreenOrder(ref string order)
        {
            int rtn = -1;
            Core.MarshalHelperProxy helper = new Core.MarshalHelperProxy();

            helper.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helper);
            // Empty UTF-8 wrapper used as an out slot; the service fills it and Str is read after
            // a successful Run.
            Types.MarshalableStringUTF8 stringOrder = new Types.MarshalableStringUTF8();
            helper.PushOut(stringOrder);

            if (!helper.Run(this.tvsConnection, this.interfaceName, "GetMultiScreenOrder", (int)FunctionCode.GetMultiScreenOrder, false))
            {
                Logger.Error(String.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                // The caller's order is replaced only on success. The returned text is passed
                // through without being split.
                order = stringOrder.Str;
                Logger.Info(String.Format("Run() returned: order={0}, rtn={1}", order, rtn));
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Gets the tv source's weak signal history
        /// </summary>
        /// <param name="signalHistory">list of tv source's weak signal history</param>
        /// <returns><c>1</c> Success, <c>-1</c> Failure</returns>
        /// <privilege>http://tizen.org/privilege/tv.avsource</privilege> | Implicit/Internal
        public unsafe int GetWeakSignalHistory(ref List<string> signalHistory)
        {
            int rtn = -1;
            Core.MarshalHelperProxy helper = new Core.MarshalHelperProxy();
            helper.PushOut(new Types.ValueWrapper(&rtn, rtn.GetType()));
            this.AddInterfaceProfiling(helper);
            // A new list is used as the output target instead of the caller's list, so a failed
            // call never partly changes the caller's data.
            List<string> signalHistoryList = new List<string>();
            helper.PushOut(signalHistoryList);

            if (!helper.Run(this.tvsConnection, this.interfaceName, "GetWeakSignalHistory", (int)FunctionCode.GetWeakSignalHistory, false))
            {
                Logger.Error(String.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                // On success the caller's variable is pointed at the new list, replacing whatever
                // list it referenced before. The caller's old list is not modified.
                signalHistory = signalHistoryList;
                Logger.Info(String.Format("Run() returned: signalHistory.Count={0}, rtn={1}", signalHistory.Count, rtn));
            }

            // The helper is destroyed after the list has been handed to the caller, which matches
            // the order used by the other getters in this class.
            helper.Destroy();
            return rtn;
        }
    }
}
