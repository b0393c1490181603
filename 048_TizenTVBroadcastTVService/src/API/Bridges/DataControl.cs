/*
 * Bridges caption, teletext and hybrid subtitle requests from managed code to a native service
 * over an IPC connection. Each public method follows the same steps. It builds a
 * MarshalHelperProxy and registers the int result slot first. It then adds the profile and sub id
 * through _AddInterfaceProfiling, followed by its own inputs and output slots. It calls Run with a
 * FunctionCode name and number, copies outputs to the caller only when Run succeeds, and destroys
 * the helper. The connection and handle are set once in the constructor and shared by every call.
 */
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    /// <summary>
    /// Implementation of the IDataControl interface.
    /// </summary>
    /// <since_tizen> 5.0 </since_tizen>
    internal class DataControl : TVSDisposable, IDataControl
    {
        private TVServiceAPIConnection tvsConnection = null;
        private string interfaceName = "com.quavilor.IDataControl";
        /// <summary>
        /// Holds the profile and sub id given to the constructor; every request carries them as its
        /// first inputs after the result slot.
        /// </summary>
        private TVSHandle tvsHandle = new TVSHandle();

        /// <summary>
        /// Functions code enumeration.
        /// Not to be changed @ Native Code!
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        internal enum FunctionCode : int
        {
            /// <summary>
            /// Run receives both the member name (through nameof) and its integer value, so
            /// renaming a member changes the name sent and renumbering one changes the code.
            /// </summary>
            GetCaptionDataMode = 0,
            GetDefaultCaptionService = 1,
            GetCaptionLanguage = 2,
            SetCurrentTTX = 3,
            GetCurrentTTX = 4,
            SetCurrentHybridSBT = 5,
            GetCurrentHybridSBT = 6,
            GetPreferredTTXSubtitle = 7,
            GetPreferredHybridSBT = 8,
            SetCurrentISDBText = 9,
            SetCurrentISDBTextService = 10,
            GetSTCCount = 11,
            GetCurrentISDBText = 12,
            SetCurrentCaption = 13,
            GetCurrentCaption = 14,
            GetPreferredCaption = 15,
            SetSubtitleSystem = 16,
            CheckCaptionExists = 17,
        }

        /// <summary>
        /// Constructs an instance of the DataControl.
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        internal DataControl(TVServiceAPIConnection pTVSConnection, Profile profileId, ushort subId)
        {
            tvsConnection = pTVSConnection;

            tvsHandle.profileId = profileId;
            tvsHandle.subId = subId;

            // The interface is waited for here, before the ready log, so no method can be reached
            // until construction has returned with the interface requested.
            tvsConnection.WaitForCreateInterface(interfaceName);

            Logger.Debug("DataControl -> interface ready");
        }

        /// <summary>
        /// Appends the profile id and then the sub id, widening the ushort to int (a sub id of 3 is
        /// sent as int 3). Callers push the result slot before this and their own arguments after
        /// it, so every request is ordered result, profile, sub id, arguments.
        /// </summary>
        private void _AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            helper.PushIn(tvsHandle.profileId);
            helper.PushIn((int)tvsHandle.subId);
        }

        /// <summary>
        /// Retrieves caption data mode.
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        public unsafe int GetCaptionDataMode(ref CaptionDataMode mode)
        {
            int rtn = -1;

            MarshalHelperProxy helper = new MarshalHelperProxy();
            // The slot holds the address of the local rtn, which Run writes into; if the reply
            // never sets it, rtn stays at its starting -1.
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            _AddInterfaceProfiling(helper);
            // The output goes into a local first, so the caller's mode is left unchanged when Run
            // fails.
            CaptionDataMode _mode = CaptionDataMode.Invalid;
            helper.PushOut(new ValueWrapper(&_mode, _mode.GetType()));
            if (helper.Run(tvsConnection, interfaceName, nameof(FunctionCode.GetCaptionDataMode), (int)FunctionCode.GetCaptionDataMode, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + rtn);
                // A failed Run forces -1 even if the reply had already written another value into
                // rtn.
                rtn = -1;
            }
            else
            {
                mode = _mode;
                Logger.Info("Run() returned: mode=" + mode + ", rtn=" + rtn);
            }
            // Destroy runs on both paths, after the last use of the stack addresses handed to
            // ValueWrapper.
            helper.Destroy();

            return rtn;
        }

        /// <summary>
        /// Sets the language of the hybrid SBT subtitle as current index.
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        public unsafe int SetCurrentHybridSBT(uint index)
        {
            int rtn = -1;

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            _AddInterfaceProfiling(helper);
            // The index is the only argument after the profile fields; rtn is the only value read
            // back.
            helper.PushIn(index);
            if (helper.Run(tvsConnection, interfaceName, nameof(FunctionCode.SetCurrentHybridSBT), (int)FunctionCode.SetCurrentHybridSBT, false) == false)
            {
                Logger.Error("Fail: Run(index=" + index + ") rtn=" + rtn);
                rtn = -1;
            }
            else
            {
                Logger.Info("Run(index=" + index + ") returned: rtn=" + rtn);
            }
            helper.Destroy();

            return rtn;
        }


        /// <summary>
        /// Retrieves the language of the currently displayed hybrid SBT subtitle.
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        public unsafe int GetCurrentHybridSBT(ref LanguageCode language, ref uint index)
        {
            int rtn = -1;

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            _AddInterfaceProfiling(helper);
            LanguageCode _language = LanguageCode.Unknown;
            // Both outputs start from defaults (Unknown and 0) but reach the caller only on
            // success; on failure the caller's language and index keep their old values.
            uint _index = 0;
            helper.PushOut(new ValueWrapper(&_language, _language.GetType()));
            helper.PushOut(new ValueWrapper(&_index, _index.GetType()));
            if (helper.Run(tvsConnection, interfaceName, nameof(FunctionCode.GetCurrentHybridSBT), (int)FunctionCode.GetCurrentHybridSBT, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + rtn);
                rtn = -1;
            }
            else
            {
                language = _language;
                index = _index;
                Logger.Info("Run() returned: language=" + language + ", index=" + index + ", rtn=" + rtn);
            }
            helper.Destroy();

            return rtn;
        }


        /// <summary>
        /// Checks if the caption exists for the current channel.
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        public unsafe int CheckCaptionExist(ref bool exist)
        {
            int rtn = -1;

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));

            _AddInterfaceProfiling(helper);
            bool _exist = false;
            helper.PushOut(new ValueWrapper(&_exist, _exist.GetType()));
            // The method is named CheckCaptionExist, but the code sent is CheckCaptionExists, and
            // nameof yields that member's name.
            if (helper.Run(tvsConnection, interfaceName, nameof(FunctionCode.CheckCaptionExists), (int)FunctionCode.CheckCaptionExists, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + rtn);
                rtn = -1;
            }
            else
            {
                exist = _exist;
                Logger.Info("Run() returned: exist=" + exist + ", rtn=" + rtn);
            }
            helper.Destroy();

            return rtn;
        }
    }
}
