/*
 * Client-side bridge for assorted TV settings, where every method follows one sequence. It pushes
 * a pointer to a return code initialised to -1, then its inputs, then pointers to local output
 * holders. It runs the helper with the interface name, a method-name string and a numeric function
 * code, then destroys the helper. A failed run always yields -1; out parameters are filled on both
 * paths, while ref parameters are filled only after success.
 */
using System.Diagnostics;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    class Util : TVSDisposable, IUtil
    {
        /// <summary>
        /// Codes come from member positions starting at 0: GetPreferredLanguage is 8 and
        /// SetMultiHdmiMode is 29, so inserting or reordering members shifts the code of every
        /// later member.
        /// </summary>
        internal enum FunctionCode
        {
            SetDualTVAVOff = 0,
            SelectMasterAudio,
            GetMasterAudio,
            SetTVSystemTime,
            GetTimeZoneOffSet,
            GetAutoClockType,
            CheckRCNEditable,
            SetRCNEditable,
            GetPreferredLanguage,
            GetServiceDB,
            ReplaceServiceDB,
            Backup,
            Restore,
            SaveHistoryTrace,
            ClearHistoryTrace,
            CheckServiceDeleteSupport,
            BackupISSDB,
            RestoreISSDB,
            GetSOVersion,
            ResetSOVersion,
            SetSOMode,
            GetSOMode,
            GetSOServiceList,
            GetSOUserTransponders,
            SetSOUserTransponders,
            IsServiceOperatorInCertificationMode,
            UpdateTVSConfigurationFile,
            GetSOMessage,
            IsSOVersionChanged,
            SetMultiHdmiMode,
            GetMultiHdmiMode
        }

        private TVServiceAPIConnection tvsConnection = null;
        private string interfaceName = "com.quavilor.IUtil";

        /// <summary>
        /// Unlike the tuner bridge, the connection is held per instance, and no profile or sub id
        /// is pushed ahead of the arguments.
        /// </summary>
        internal Util(TVServiceAPIConnection pTVSConnection)
        {
            tvsConnection = pTVSConnection;
            tvsConnection.WaitForCreateInterface(interfaceName);
            Logger.Debug("Util -> interface ready");
        }

        /// <summary>
        /// Sends the code of SetDualTVAVOff (0) together with the string "SetDualTvAvOff"; the two
        /// are passed to Run independently, so renaming one does not change the other.
        /// </summary>
        public int SetDualTvAvOff(bool onOff)
        {
            int ret = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                // Pointer to the local return value, through which Run fills ret. This is why the
                // block is unsafe and why ret must be initialised before the push.
                int* rtn = &ret;
                helper.PushOut(new ValueWrapper(rtn, ret.GetType()));
                helper.PushIn(onOff);

                if (false == helper.Run(tvsConnection, interfaceName, "SetDualTvAvOff", (int)FunctionCode.SetDualTVAVOff))
                {
                    Logger.Error("Fail: Run(onOff=" + onOff + ") rtn=" + ret);
                    // Whatever Run left in ret is replaced, so callers see -1 for any failed run
                    // regardless of what status was written.
                    ret = -1;
                }
                else
                {
                    Logger.Info("Run(onOff=" + onOff + ") returned: rtn=" + ret);
                }

                // Destroy runs on both paths, and always before the locals whose addresses were
                // pushed go out of scope.
                helper.Destroy();
            }

            return ret;
        }

        /// <summary>
        /// Pushes profileId and then screenId after the return slot, with code 1.
        /// </summary>
        public int SelectMasterAudio(Profile profileId, int screenId)
        {
            int ret = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                int* rtn = &ret;
                helper.PushOut(new ValueWrapper(rtn, ret.GetType()));
                helper.PushIn(profileId);
                helper.PushIn(screenId);

                if (false == helper.Run(tvsConnection, interfaceName, "SelectMasterAudio", (int)FunctionCode.SelectMasterAudio))
                {
                    Logger.Error("Fail: Run(profileId=" + profileId + ", screenId=" + screenId + ") rtn=" + ret);
                    ret = -1;
                }
                else
                {
                    Logger.Info("Run(profileId=" + profileId + ", screenId=" + screenId + ") returned: rtn=" + ret);
                }

                helper.Destroy();
            }

            return ret;
        }

        public int GetMasterAudio(ref Profile profileId, ref int screenId)
        {
            int ret = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                int* rtn = &ret;
                helper.PushOut(new ValueWrapper(rtn, ret.GetType()));

                // Local holders start as Main and 0, and their addresses are pushed instead of the
                // ref parameters. The caller's values are therefore overwritten only after a
                // successful run and stay untouched on failure.
                Profile profile = Profile.Main;
                int screen = 0;
                helper.PushOut(new ValueWrapper(&profile, profile.GetType()));
                helper.PushOut(new ValueWrapper(&screen, screen.GetType()));

                if (false == helper.Run(tvsConnection, interfaceName, "GetMasterAudio", (int)FunctionCode.GetMasterAudio))
                {
                    Logger.Error("Fail: Run() rtn=" + ret);
                    ret = -1;
                }
                else
                {
                    profileId = profile;
                    screenId = screen;
                    Logger.Info("Run() returned: profileId=" + profileId + ", screenId=" + screenId + ", ret=" + ret);
                }

                helper.Destroy();
            }

            return ret;
        }

        /// <summary>
        /// The C# name differs in spelling from the string "SetMultiHdmiMode" that is sent, whose
        /// code is 29.
        /// </summary>
        public int SetMultiHDMIMode(bool flag)
        {
            int ret = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                int* rtn = &ret;
                helper.PushOut(new ValueWrapper(rtn, ret.GetType()));
                helper.PushIn(flag);

                if (false == helper.Run(tvsConnection, interfaceName, "SetMultiHdmiMode", (int)FunctionCode.SetMultiHdmiMode))
                {
                    Logger.Error("Fail: Run(MultiHDMIMode=" + flag + ") rtn=" + ret);
                    ret = -1;
                }
                else
                {
                    Logger.Info("Run(MultiHDMIMode=" + flag + ") returned: rtn=" + ret);
                }

                helper.Destroy();
            }

            return ret;
        }

        public int CheckRCNEditable(TvMode tvMode, out bool editable)
        {
            Logger.Debug("tvMode=" + tvMode);

            int ret = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                int* rtn = &ret;
                helper.PushOut(new ValueWrapper(rtn, ret.GetType()));
                helper.PushIn(tvMode);

                // Starts false, so editable reports false whenever Run did not write the holder.
                bool tmpEditable = false;
                helper.PushOut(new ValueWrapper(&tmpEditable, tmpEditable.GetType()));

                if (false == helper.Run(tvsConnection, interfaceName, "CheckRCNEditable", (int)FunctionCode.CheckRCNEditable))
                {
                    Logger.Error("Fail: Run(tvMode=" + tvMode + ") rtn=" + ret);
                    ret = -1;
                }
                else
                {
                    Logger.Info("Run(tvMode=" + tvMode + ") rtn=" + ret + ", tmpEditable=" + tmpEditable);
                }

                // Assigned even after a failure, so callers must check for -1 before trusting the
                // flag.
                editable = tmpEditable;

                helper.Destroy();
            }

            return ret;
        }

        public int CheckServiceDeleteSupport(TvMode tvMode, out bool deletable)
        {
            Logger.Debug("tvMode=" + tvMode);

            int ret = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                int* rtn = &ret;
                helper.PushOut(new ValueWrapper(rtn, ret.GetType()));
                helper.PushIn(tvMode);

                // Same pattern as CheckRCNEditable, with code 15: tmpDeletable defaults to false
                // and is copied out whether or not the run succeeded.
                bool tmpDeletable = false;
                helper.PushOut(new ValueWrapper(&tmpDeletable, tmpDeletable.GetType()));

                if (false == helper.Run(tvsConnection, interfaceName, "CheckServiceDeleteSupport", (int)FunctionCode.CheckServiceDeleteSupport))
                {
                    Logger.Error("Fail: Run(tvMode=" + tvMode + ") rtn=" + ret);
                    ret = -1;
                }
                else
                {
                    Logger.Info("Run(tvMode=" + tvMode + ") rtn=" + ret + ", tmpDeletable=" + tmpDeletable);
                }

                deletable = tmpDeletable;

                helper.Destroy();
            }

            return ret;
        }

        public int GetPreferredLanguage(Profile profileId, int screenId, out LanguageCode language)
        {
            Logger.Debug("profileId=" + profileId + ", screenId=" + screenId);

            int ret = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();

            unsafe
            {
                int* rtn = &ret;
                helper.PushOut(new ValueWrapper(rtn, ret.GetType()));
                helper.PushIn(profileId);
                helper.PushIn(screenId);
                // language receives Undefined unless Run wrote this holder.
                LanguageCode tmpLanguageCode = LanguageCode.Undefined;
                helper.PushOut(new ValueWrapper(&tmpLanguageCode, tmpLanguageCode.GetType()));

                if (false == helper.Run(tvsConnection, interfaceName, "GetPreferredLanguage", (int)FunctionCode.GetPreferredLanguage))
                {
                    Logger.Error("Fail: Run(profileId=" + profileId + ", screenId=" + screenId + ") rtn=" + ret);
                    ret = -1;
                }
                else
                {
                    Logger.Info("Run(profileId=" + profileId + ", screenId=" + screenId
                        + ") rtn=" + ret + ", tmpLanguageCode=" + tmpLanguageCode);
                }

                // Copied on both paths, so the value is meaningful only when the return code is
                // not -1.
                language = tmpLanguageCode;

                helper.Destroy();
            }

            return ret;
        }
    }
}
