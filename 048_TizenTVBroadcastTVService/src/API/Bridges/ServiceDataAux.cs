/*
 * Forwards queries about a broadcast service's audio, hybrid subtitle, teletext, hard-of-hearing
 * subtitle and audio-description data to a remote interface over a TVServiceAPIConnection. The
 * constructor stores the connection and a profile and sub id, then waits on the interface before
 * it returns. Each query builds a MarshalHelperProxy and pushes things in a fixed order: first an
 * out slot for the integer result, then the profile and sub id, then its own inputs and out slots.
 * It then calls Run with a method name and FunctionCode. A failed Run forces the result to -1 and
 * leaves ref parameters untouched, and the helper is destroyed on both paths.
 */
using System;
using System.Diagnostics;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API.Interface;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    internal class ServiceDataAux : TVSDisposable, IServiceDataAux
    {
        /// <summary>
        /// Values are implicit, 0 to 24 in declaration order as the comments show. Each method
        /// sends its member cast to int to Run, so inserting or reordering a member changes the
        /// code sent for every later member.
        /// </summary>
        internal enum FunctionCode
        {
            /*     0 */ SizeOfAudio,
            /*     1 */ GetAudio,
            /*     2 */ SizeOfAudioDescription,
            /*     3 */ GetAudioDescription,
            /*     4 */ SizeOfTTX,
            /*     5 */ GetTTX,
            /*     6 */ SizeOfHybridSBT,
            /*     7 */ GetHybridSBT,
            /*     8 */ GetComponentByPID,
            /*     9 */ GetComponentByTag,
            /*    10 */ GetAllComponents,
            /*    11 */ CheckHardOfHearingSBT,
            /*    12 */ GetPreferredAudio,
            /*    13 */ SizeOfISDBText,
            /*    14 */ GetISDBText,
            /*    15 */ GetPreferredHybridSBT,
            /*    16 */ ReturnChannelAccessAllowed,
            /*    17 */ InteractiveServiceAllowed,
            /*    18 */ CheckAudioDescription,
            /*    19 */ SizeOfCaption,
            /*    20 */ GetPreferredCaption,
            /*    21 */ GetCaption,
            /*    22 */ CheckSpokenSubtitles,
            /*    23 */ SizeOfSpokenSubtitles,
            /*    24 */ GetSpokenSubtitles,
        }

        TVServiceAPIConnection tvsConnection = null;

        /// <summary>
        /// The same name is used to wait for the interface in the constructor and to address every
        /// Run call.
        /// </summary>
        private string interfaceName = "com.quavilor.IServiceDataAux";
        /// <summary>
        /// Holds the profile id and sub id given to the constructor. _AddInterfaceProfiling pushes
        /// both ahead of each method's own arguments.
        /// </summary>
        private TVSHandle tvsHandle = new TVSHandle();

        internal ServiceDataAux(TVServiceAPIConnection pTVSConnection, Profile profileId, ushort subId)
        {
            this.tvsConnection = pTVSConnection;
            this.tvsHandle.profileId = profileId;
            this.tvsHandle.subId = subId;

            // Called before the constructor returns, so no query can be issued on this object
            // until this call returns.
            this.tvsConnection.WaitForCreateInterface(this.interfaceName);

            Logger.Debug("ServiceDataAux -> interface ready");
        }

        /// <summary>
        /// Pushes the profile id and then the sub id, widened from ushort to int. Every caller in
        /// this class invokes it right after the result slot, so these two values come second and
        /// third.
        /// </summary>
        private void _AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            helper.PushIn(this.tvsHandle.profileId);
            helper.PushIn((int)this.tvsHandle.subId);
        }

        public unsafe int SizeOfAudio (ulong serviceId, ref UInt32 size)
        {
            // Starts at -1. If Run succeeds, rtn holds whatever the remote side wrote through the
            // pointer pushed below; otherwise it is reset to -1.
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            // The out slot is a raw pointer to the stack local rtn, which is why the method is
            // unsafe. The local stays in scope through Run and Destroy.
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            this._AddInterfaceProfiling(helper);
            helper.PushIn(serviceId);

            // Temporary out target. Its value reaches the caller's size only on success, so on
            // failure the ref argument keeps whatever the caller passed in.
            UInt32 _size = 0;
            helper.PushOut(new ValueWrapper(&_size, _size.GetType()));

            // Run's boolean result, not rtn, picks the branch. A remote result of -1 with a
            // successful Run still takes the success path and copies size.
            if (!helper.Run(this.tvsConnection, this.interfaceName, "SizeOfAudio", (int)FunctionCode.SizeOfAudio, false))
            {
                Logger.Error($"Fail: Run(serviceId={serviceId}) rtn={rtn}");
                rtn = -1;
            }
            else
            {
                size = _size;
                Logger.Info($"Run(serviceId={serviceId}) returned: size={size}, rtn={rtn}");
            }

            helper.Destroy();
            return rtn;
        }

        public unsafe int GetAudio (ulong serviceId, UInt32 index, AudioInformation audio)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            this._AddInterfaceProfiling(helper);
            helper.PushIn(serviceId);
            helper.PushIn(index);

            // The caller's AudioInformation instance is itself the out target, so it is filled in
            // place rather than returned through a ref.
            helper.PushOut(audio);

            if (!helper.Run(this.tvsConnection, this.interfaceName, "GetAudio", (int)FunctionCode.GetAudio, false))
            {
                Logger.Error($"Fail: Run(serviceId={serviceId}, index={index}) rtn={rtn}");
                rtn = -1;
            }
            else
            {
                Logger.Info($"Run(serviceId={serviceId} index={index}) returned: audio={audio}, rtn={rtn}");
            }

            helper.Destroy();
            return rtn;
        }

        public unsafe int SizeOfHybridSBT (ulong serviceId, ref UInt32 size)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            this._AddInterfaceProfiling(helper);
            helper.PushIn(serviceId);

            UInt32 _size = 0;
            helper.PushOut(new ValueWrapper(&_size, _size.GetType()));

            if (!helper.Run(this.tvsConnection, this.interfaceName, "SizeOfHybridSBT", (int)FunctionCode.SizeOfHybridSBT, false))
            {
                Logger.Error($"Fail: Run(serviceId={serviceId}) rtn={rtn}");
                rtn = -1;
            }
            else
            {
                size = _size;
                Logger.Info($"Run(serviceId={serviceId}) returned: size={size}, rtn={rtn}");
            }

            helper.Destroy();
            return rtn;
        }

        public unsafe int GetHybridSBT(ulong serviceId, UInt32 index, ref LanguageCode language, HybridSBT hybridSbt)
        {
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            this._AddInterfaceProfiling(helper);
            helper.PushIn(serviceId);
            helper.PushIn(index);

            // Defaults to Undefined but is copied to language only on success, so a failed call
            // leaves the caller's language value unchanged.
            LanguageCode _language = LanguageCode.Undefined;
            helper.PushOut(new ValueWrapper(&_language, _language.GetType()));

            helper.PushOut(hybridSbt);

            if (!helper.Run(this.tvsConnection, this.interfaceName, "GetHybridSBT", (int)FunctionCode.GetHybridSBT, false))
            {
                Logger.Error($"Fail: Run(serviceId={serviceId}, index={index}) rtn={rtn}");
                rtn = -1;
            }
            else
            {
                language = _language;
                Logger.Info($"Run(serviceId={serviceId}, index={index}) returned: language={language}, rtn={rtn}");
            }

            helper.Destroy();
            return rtn;
        }

        public unsafe int GetTTX (ulong serviceId, UInt32 index, ref TTX ttx)
        {
            Logger.Error($"serviceId={serviceId} index={index}");
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            this._AddInterfaceProfiling(helper);
            helper.PushIn(serviceId);
            helper.PushIn(index);

            // A fresh TTX receives the output and replaces the caller's reference only on success.
            // On failure, ttx still refers to the object the caller passed.
            TTX _ttx = new TTX();
            helper.PushOut(_ttx);

            Logger.Debug("run");
            if (!helper.Run(this.tvsConnection, this.interfaceName, "GetTTX", (int)FunctionCode.GetTTX, false))
            {
                Logger.Error($"Fail: Run(serviceId={serviceId}, index={index}) rtn={rtn}");
                rtn = -1;
            }
            else
            {
                ttx = _ttx;
                Logger.Info($"Run(serviceId={serviceId}, index={index}) returned: rtn={rtn}");
            }

            helper.Destroy();
            return rtn;
        }

        public unsafe int CheckHardOfHearingSBT(ulong serviceId, ref bool exist)
        {
            Logger.Debug($"serviceId={serviceId}");
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            this._AddInterfaceProfiling(helper);
            helper.PushIn(serviceId);

            // Starts false, but exist is assigned only after a successful Run. A failed call
            // leaves the caller's flag as it was, so rtn has to be checked before exist means
            // anything.
            bool _exist = false;
            helper.PushOut(new ValueWrapper(&_exist, _exist.GetType()));

            if (!helper.Run(this.tvsConnection, this.interfaceName, "CheckHardOfHearingSBT", (int)FunctionCode.CheckHardOfHearingSBT, false))
            {
                Logger.Error($"Fail: Run(serviceId={serviceId}) rtn={rtn}");
                rtn = -1;
            }
            else
            {
                exist = _exist;
                Logger.Info($"Run(serviceId={serviceId}) returned: rtn={rtn}");
            }

            helper.Destroy();
            return rtn;
        }

        /// <summary>
        /// Same flow as CheckHardOfHearingSBT, differing only in the method name and FunctionCode
        /// sent.
        /// </summary>
        public unsafe int CheckAudioDescription(ulong serviceId, ref bool exist)
        {
            Logger.Debug($"serviceId={serviceId}");
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            this._AddInterfaceProfiling(helper);
            helper.PushIn(serviceId);

            bool _exist = false;
            helper.PushOut(new ValueWrapper(&_exist, _exist.GetType()));

            if (!helper.Run(this.tvsConnection, this.interfaceName, "CheckAudioDescription", (int)FunctionCode.CheckAudioDescription, false))
            {
                Logger.Error($"Fail: Run(serviceId={serviceId}) rtn={rtn}");
                rtn = -1;
            }
            else
            {
                exist = _exist;
                Logger.Info($"Run(serviceId={serviceId}) returned: rtn={rtn}");
            }

            helper.Destroy();
            return rtn;
        }
    }
}
