/*
 * Provides client-side audio and video control by forwarding each call to a remote interface over
 * a TVServiceAPIConnection. Every public method follows the same sequence: it builds a
 * MarshalHelperProxy, pushes a slot for the integer result, pushes the profile and sub-ID pair
 * through _AddInterfaceProfiling, pushes its own arguments, calls Run with a method name and a
 * FunctionCode value, and then calls Destroy. Output values are written into local temporaries and
 * copied to the caller's ref parameters only when Run succeeds. A failed Run always makes the
 * method return -1. The constructor blocks until the interface exists and records the process
 * identity, which the single-argument mute calls send along.
 */
using System;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Core;


namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    /// <summary>
    /// Each instance is bound to one connection and one profile and sub-ID pair, fixed at
    /// construction. Every request made through it is tagged with that pair.
    /// </summary>
    internal class AVControl : TVSDisposable, IAVControl, IDisposable
    {
        /// <summary>
        /// Name of the current process, captured once in the constructor. Only the single-argument
        /// MuteVideo and MuteAudio send it, as a UTF-8 string.
        /// </summary>
        private string processName;
        /// <summary>
        /// Process ID captured alongside processName. The single-argument mute calls send it right
        /// after the on/off flag.
        /// </summary>
        private int processId;
        private TVServiceAPIConnection tvsConnection = null;
        /// <summary>
        /// Remote interface name passed to WaitForCreateInterface and to every Run call. Changing
        /// it changes which interface all requests are sent to.
        /// </summary>
        private string interfaceName = "com.quavilor.IAVControl";
        /// <summary>
        /// Holds the profile and sub-ID that _AddInterfaceProfiling pushes into every request.
        /// </summary>
        private TVSHandle tvsHandle = new TVSHandle();
        internal AVControl(TVServiceAPIConnection pTVSConnection, Profile profileId, ushort subId)
        {
            tvsConnection = pTVSConnection;
            tvsHandle.profileId = profileId;
            tvsHandle.subId = subId;
            // Waits for the interface to be created before the constructor finishes. Because of
            // this, every method can call Run without checking for the interface first.
            tvsConnection.WaitForCreateInterface(interfaceName);
            Logger.Debug("AVControl -> interface ready");
            // The Process object is disposed as soon as the ID and name are read. Only those two
            // values are kept.
            using (global::System.Diagnostics.Process proc = global::System.Diagnostics.Process.GetCurrentProcess())
            {
                this.processId = proc.Id;
                this.processName = proc.ProcessName;
            }
        }

        /// <summary>
        /// Pushed by every method directly after the result slot and before its own arguments, so
        /// each request begins with the same two values. The ushort sub-ID is widened to int before
        /// pushing, so a value such as 3 goes out as a 32-bit 3.
        /// </summary>
        private void _AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            helper.PushIn(tvsHandle.profileId);
            helper.PushIn((int)tvsHandle.subId);
        }

        /// <summary>
        /// Members count up from 0, and each member's position is the numeric code passed to Run.
        /// For example, GetAudioFormat is 3, GetResolution is 7, MuteVideo is 10 and MuteVideo2 is
        /// 12. Inserting or reordering a member shifts every code after it.
        /// </summary>
        internal enum FunctionCode
        {
            GetCurrentAudioInfo=0,
            SetCurrentAudioByIndex,
            SetAudioFormat,
            GetAudioFormat,
            GetPreferredAudio,
            GetAVStatus,
            FlagAudioLock,
            GetResolution,
            SetResolution,
            SetServiceLock,
            MuteVideo,
            MuteAudio,
            MuteVideo2,
            MuteAudio2,
            SetColorSystem,
            GetColorSystem,
            SetSoundSystem,
            GetSoundSystem,
            CheckAnalogmts,
            ChangeAudio,
            ChangeVideo,
            ReleaseComponent,
            ReserveComponent,
            SetAudioDescriptionOnOff,
            SetAnalogMTS,
            GetAnalogMTS,
            UnmuteByRatingPIN,
            SetAudiodescriptionVolume,
            GetRatingLockState,
            GetDigitalDualSound,
            GetDigitalDualSound2,
            GetDigitalDualSound3,
            SetDigitalDualSound,
            SetDigitalDualSound2,
            GetAnalogDualSound,
            SetAnalogDualSound,
            ControlDualview,
            GetDualTVProperty,
            SetDualTVProperty,
            SetDualViewType,
            GetAnalogMTSBySignal,
            ReapplyResolution,
            SetAnalogCleanView,
            GetDirect2TVProperty,
            SetStandByVideoMute,
            GetTVStreamProperty,
            IsPipelineTypedTV,
            IsPipelineInPlayingState,
            GetRecommendedResolution,
            MuteVideoForCI,
            MuteAudioForCI,
            CheckAudioLanguageChangeAvailable,
            GetAudioDecoderMetadataFormPEGH,
            SetAudioDecoderMetadataFormPEGH,
            RestartVideoDecoder,
            SetSpokenSubtitlesOff,
            SetDialogueEnhancementOff,
            GetSpokenSubtitlesOnOff,
            GetHDMIAudioFormat,
            CheckDolbyAtmosSupport,
            UnlockATSC3ServiceWithInvalidCert,
            GetATSC3ServiceCertWatchStatus,
            ReconnectAudioSource,
            GetATSC3CertificateIgnoreFlag,
            SetATSC3CertificateIgnoreFlag,
            GetMuteState,
            StartExclusiveAVSession,
            EndExclusiveAVSession,
            SetReluminoMode,
            GetCurrentReluminoStatus,
            GetReluminoMode
        };

        /// <summary>
        /// On success, returns the service's result and fills langCode and index. On failure,
        /// returns -1 and leaves both ref arguments unchanged.
        /// </summary>
        public unsafe int GetCurrentAudioInfo(ref LanguageCode langCode, ref int index)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            // The result slot is pushed first, as in every method here. The wrapper holds the
            // address of a stack local, so the helper must be used and destroyed before this
            // method returns.
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);
            // Starting values for the outputs. They reach the caller only if Run succeeds.
            LanguageCode tmpLangCode = LanguageCode.Unknown;
            int tmpIndex = 0;
            helper.PushOut(new ValueWrapper(&tmpLangCode, tmpLangCode.GetType()));
            helper.PushOut(new ValueWrapper(&tmpIndex, tmpIndex.GetType()));

            if (false == helper.Run(tvsConnection, interfaceName, "GetCurrentAudioInfo", (int)AVControl.FunctionCode.GetCurrentAudioInfo, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                // Whatever the result slot held is replaced, so a transport failure always shows
                // up as -1.
                rtn = -1;
            }
            else
            {
                langCode = tmpLangCode;
                index = tmpIndex;
                Logger.Info(string.Format("Run() returned: langCode={0}, index={1}, rtn={2}", langCode, index, rtn));
            }
            // Destroy runs on both the success and the failure path, after the outputs have been
            // copied out of the pointed-to locals.
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Only index is copied back through a temporary. The audio object is pushed directly, so
        /// nothing is copied into it here after Run.
        /// </summary>
        public unsafe int GetPreferredAudio(ref uint index, AudioInformation audio)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);
            uint tmpIndex = 0;
            helper.PushOut(new ValueWrapper(&tmpIndex, tmpIndex.GetType()));
            // Pushed after tmpIndex, so the order of outputs here is result, index, then audio
            // information.
            helper.PushOut(audio);

            if (false == helper.Run(tvsConnection, interfaceName, "GetPreferredAudio", (int)AVControl.FunctionCode.GetPreferredAudio, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                index = tmpIndex;
                Logger.Info(string.Format("Run() returned: index={0}, rtn={1}", index, rtn));
            }
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// The result starts at 0 here, unlike GetCurrentAudioInfo's -1, but a failed Run still
        /// forces it to -1.
        /// </summary>
        public unsafe int GetResolution(ref Resolution resolution, ResolutionInformation resolutionInformation)
        {
            int rtn = 0;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);
            // Resolution.Min is only the initial value. The caller's resolution changes only when
            // Run succeeds.
            Resolution tmpResolution = Resolution.Min;
            helper.PushOut(new ValueWrapper(&tmpResolution, tmpResolution.GetType()));
            // resolutionInformation is pushed as a third output, after the resolution temporary.
            helper.PushOut(resolutionInformation);

            if (false == helper.Run(tvsConnection, interfaceName, "GetResolution", (int)AVControl.FunctionCode.GetResolution, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                resolution = tmpResolution;
                Logger.Info(string.Format("Run() returned: resolution={0}, rtn={1}", resolution, rtn));
            }
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Sends, in this order: the on/off flag, the process ID, and the process name as UTF-8.
        /// The request carries FunctionCode.MuteVideo (10). The MuteMode overload uses the same
        /// method name with a different code.
        /// </summary>
        public unsafe int MuteVideo(int onoff)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);
            helper.PushIn(onoff);
            helper.PushIn(processId);
            // Converted on each call from the name captured in the constructor.
            MarshalableStringUTF8 nameUTF8 = new MarshalableStringUTF8(processName);
            helper.PushIn(nameUTF8);

            if (false == helper.Run(tvsConnection, interfaceName, "MuteVideo", (int)AVControl.FunctionCode.MuteVideo, false))
            {
                Logger.Error(string.Format("Fail: Run(onoff={0}, pid={1}, pname={2}) rtn={3}", onoff, processId, processName, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(string.Format("Run(onoff={0}, pid={1}, pname={2}) returned: rtn={3}", onoff, processId, processName, rtn));
            }
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Same argument layout as single-argument MuteVideo: flag, process ID, then UTF-8 process
        /// name. It is sent with FunctionCode.MuteAudio (11).
        /// </summary>
        public unsafe int MuteAudio(int onoff)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);
            helper.PushIn(onoff);
            helper.PushIn(processId);
            MarshalableStringUTF8 nameUTF8 = new MarshalableStringUTF8(processName);
            helper.PushIn(nameUTF8);

            if (false == helper.Run(tvsConnection, interfaceName, "MuteAudio", (int)AVControl.FunctionCode.MuteAudio, false))
            {
                Logger.Error(string.Format("Fail: Run(onoff={0}, pid={1}) rtn={2}", onoff, processId, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(string.Format("Run(onoff={0}, pid={1}) returned: rtn={2}", onoff, processId, rtn));
            }
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Reuses the method name "MuteVideo" but sends FunctionCode.MuteVideo2 (12), so only the
        /// code tells this overload apart from the single-argument one. It sends the mute mode in
        /// place of the process ID and name.
        /// </summary>
        public unsafe int MuteVideo(int onoff, MuteMode muteMode)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);
            helper.PushIn(onoff);
            helper.PushIn(muteMode);

            if (false == helper.Run(tvsConnection, interfaceName, "MuteVideo", (int)AVControl.FunctionCode.MuteVideo2, false))
            {
                Logger.Error(string.Format("Fail: Run(onoff={0}, muteMode={1}) rtn={2}", onoff, muteMode, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(string.Format("Run(onoff={0}, muteMode={1}) returned: rtn={2}", onoff, muteMode, rtn));
            }
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Like the MuteVideo overload with a mode: the name is "MuteAudio" and the code is
        /// MuteAudio2 (13). It sends the flag and the mode, with no process identity.
        /// </summary>
        public unsafe int MuteAudio(int onoff, MuteMode muteMode)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);
            helper.PushIn(onoff);
            helper.PushIn(muteMode);

            if (false == helper.Run(tvsConnection, interfaceName, "MuteAudio", (int)AVControl.FunctionCode.MuteAudio2, false))
            {
                Logger.Error(string.Format("Fail: Run(onoff={0}, muteMode={1}) rtn={2}", onoff, muteMode, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(string.Format("Run(onoff={0}, muteMode={1}) returned: rtn={2}", onoff, muteMode, rtn));
            }
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Sends one integer after the profile pair. The service decides whether the index is
        /// valid, and this method passes any value through unchanged.
        /// </summary>
        public unsafe int SetCurrentAudioByIndex(int index)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);
            helper.PushIn(index);

            if (false == helper.Run(tvsConnection, interfaceName, "SetCurrentAudioByIndex", (int)AVControl.FunctionCode.SetCurrentAudioByIndex, false))
            {
                Logger.Error(string.Format("Fail: Run(index={0}) rtn={1}", index, rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(string.Format("Run(index={0}) returned: rtn={1}", index, rtn));
            }
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// lockState is written only on success. On failure the method returns -1 and the caller's
        /// value is left as it was.
        /// </summary>
        public unsafe int GetRatingLockState(ref bool lockState)
        {
            int rtn = 0;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);
            bool tmpState = false;
            helper.PushOut(new ValueWrapper(&tmpState, tmpState.GetType()));

            if (false == helper.Run(tvsConnection, interfaceName, "GetRatingLockState", (int)AVControl.FunctionCode.GetRatingLockState, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                lockState = tmpState;
                Logger.Info(string.Format("Run() returned: lockState={0}, rtn={1}", lockState, rtn));
            }
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Tries the IPC cache before any remote call. A cache hit returns 1 immediately and skips
        /// the connection entirely.
        /// </summary>
        public unsafe int GetATSC3ServiceCertWatchStatus(ref bool isLocked)
        {
            // Get data from cache memory.
            bool result = IPCCacheUtil.Instance().GetData(EIPCCacheRequestId.IPCCACHE_ATSC3_SERVICE_CERT_WATCH_STATUS, ref isLocked);
            if (result == true)
            {
                Logger.Info(string.Format("IPCCacheUtil returned: isLocked={0}", isLocked));
                // Operation success. Stop here and return.
                return 1;
            }

            // Reached only on a cache miss. From here the method works like GetRatingLockState.
            int rtn = 0;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);
            bool tmpState = false;
            helper.PushOut(new ValueWrapper(&tmpState, tmpState.GetType()));

            if (false == helper.Run(tvsConnection, interfaceName, "GetATSC3ServiceCertWatchStatus", (int)AVControl.FunctionCode.GetATSC3ServiceCertWatchStatus, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                // On failure isLocked is not assigned here. Unlike the other getters, the log line
                // below runs on both paths and reports whatever isLocked holds.
                isLocked = tmpState;
            }
            Logger.Info(string.Format("Run() returned: isLocked={0}, rtn={1}", isLocked, rtn));
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Like the cache-miss path of GetATSC3ServiceCertWatchStatus, but with no cache lookup
        /// first. Every call goes through Run.
        /// </summary>
        public unsafe int GetATSC3CertificateIgnoreFlag(ref bool isIgnored)
        {
            int rtn = 0;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);
            bool tmpState = false;
            helper.PushOut(new ValueWrapper(&tmpState, tmpState.GetType()));

            if (false == helper.Run(tvsConnection, interfaceName, "GetATSC3CertificateIgnoreFlag", (int)AVControl.FunctionCode.GetATSC3CertificateIgnoreFlag, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                isIgnored = tmpState;
            }
            // Runs on both the success and the failure path. On failure it logs the caller's
            // unchanged isIgnored.
            Logger.Info(string.Format("Run() returned: isLocked={0}, rtn={1}", isIgnored, rtn));
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// AVStatus.NotAvailableService is only the initial temporary value. The caller sees it
        /// only if the service writes it back.
        /// </summary>
        public unsafe int GetAVStatus(ref AVStatus avStatus)
        {
            int rtn = 0;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);
            AVStatus tmpState = AVStatus.NotAvailableService;
            helper.PushOut(new ValueWrapper(&tmpState, tmpState.GetType()));

            if (false == helper.Run(tvsConnection, interfaceName, "GetAVStatus", (int)AVControl.FunctionCode.GetAVStatus, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                avStatus = tmpState;
                Logger.Info(string.Format("Run() returned: avStatus={0}, rtn={1}", avStatus, rtn));
            }
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Sends only the result slot and the profile pair, with no arguments of its own. The
        /// returned integer is the only feedback.
        /// </summary>
        public unsafe int ReapplyResolution()
        {
            int rtn = 0;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);

            if (false == helper.Run(tvsConnection, interfaceName, "ReapplyResolution", (int)AVControl.FunctionCode.ReapplyResolution, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(string.Format("Run() returned: rtn={0}", rtn));
            }
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Has no arguments beyond the profile pair. Nothing in this class tracks whether a session
        /// is open, so pairing it with EndExclusiveAVSession is up to the caller.
        /// </summary>
        public unsafe int StartExclusiveAVSession()
        {
            int rtn = 0;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);

            if (false == helper.Run(tvsConnection, interfaceName, "StartExclusiveAVSession", (int)AVControl.FunctionCode.StartExclusiveAVSession, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(string.Format("Run() returned: rtn={0}", rtn));
            }
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Same request layout as StartExclusiveAVSession and differs only in name and code. It
        /// keeps no local session state, so a call without a preceding start is still sent.
        /// </summary>
        public unsafe int EndExclusiveAVSession()
        {
            int rtn = 0;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);

            if (false == helper.Run(tvsConnection, interfaceName, "EndExclusiveAVSession", (int)AVControl.FunctionCode.EndExclusiveAVSession, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                Logger.Info(string.Format("Run() returned: rtn={0}", rtn));
            }
            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Get the audio encode type.
        /// </summary>
        /// <param name="encodeType">It returns the encode type of the current media content.</param>
        /// <returns>The result code from the service, or -1 if the call fails.</returns>
        public unsafe int GetAudioFormat(ref AudioEncodeType encodeType)
        {
            int rtn = 0;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            _AddInterfaceProfiling(helper);
            // AudioEncodeType.Unknown is the initial value. encodeType is assigned only after a
            // successful Run, and the success log line does not include it.
            AudioEncodeType temp = AudioEncodeType.Unknown;
            helper.PushOut(new ValueWrapper(&temp, temp.GetType()));

            if (false == helper.Run(tvsConnection, interfaceName, "GetAudioFormat", (int)AVControl.FunctionCode.GetAudioFormat, false))
            {
                Logger.Error(string.Format("Fail: Run() rtn={0}", rtn));
                rtn = -1;
            }
            else
            {
                encodeType = temp;
                Logger.Info(string.Format("Run() returned: rtn={0}", rtn));
            }
            helper.Destroy();
            return rtn;
        }
    }
}
