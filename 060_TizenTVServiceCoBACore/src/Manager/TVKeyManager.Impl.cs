/*
 * Builds the TV key profile cache from the installed operator profiles, and reacts both to cache
 * updates and to platform signals. BuildCache reads operator profiles from the CA API and keeps
 * those with a slot id of 10 or more. It marks each kept profile enabled only when
 * TVServiceManager reports services for its TV mode, and it reads the LiveTV show/hide setting
 * from Vdb. OnTVKeyCacheUpdated seeds that setting when it is absent and hands an installed flag
 * to Notify, which calls each live registered listener. RegisterTVKeyStatusEvent subscribes
 * OnTVKeySignalCallback to operator TV and app update signals, and each signal asks the cache to
 * update.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Security.CA;
using Tizen.TV.Security.CA.OperatorApplications;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public sealed partial class TVKeyManager
    {
        /// <summary>
        /// Does not let exceptions escape: a failed step yields a TVKeyCacheData with an empty
        /// profile list, and the finally block prints the result on every path.
        /// </summary>
        private TVKeyCacheData BuildCache()
        {
            using (var timer = new CheckTime())
            {
                TVKeyCacheData data = new TVKeyCacheData();

                try
                {
                    OperatorProfile op = API.GetOperatorProfile();
                    // A null profile object or a failed listing returns the fresh, still empty
                    // data instead of throwing.
                    if (op == null)
                    {
                        FSLogger.Error("GetOperatorProfile FAILED.");
                        return data;
                    }

                    if (!op.GetInstalledOperatorProfiles(out List<OperatorProfile.OperatorProfileData> profileList) || profileList == null)
                    {
                        return data;
                    }

                    FSLogger.Error("GetInstalledOperatorProfiles profiles count %d1", profileList.Count);

                    foreach (var profile in profileList)
                    {
                        // Profiles with a slot id below 10 are left out of the cache entirely, not
                        // just marked disabled.
                        if (profile.slotId < 10)
                        {
                            continue;
                        }

                        var info = new TVKeyProfileInfo();
                        info.uuid = profile.m_uuid;
                        info.name = CovertProfileName(profile.name);
                        info.tvMode = new Broadcast.TVService.Types.TvMode((UInt32)profile.tvMode);
                        info.launcherPosition = profile.launcher_position;
                        info.launcherLogoPath = profile.launcher_logo_path;
                        info.sourceLogoPath = profile.source_logo_path;

                        int svcCnt = 0;
                        // A TV mode with a service count of zero or less is still cached, but with
                        // enabled false, so IsinstalledOperatorExist and the installed flag in
                        // OnTVKeyCacheUpdated ignore it.
                        Singleton<TVServiceManager>.Instance.GetServiceCountWithTVMode(info.tvMode, ref svcCnt);
                        if (svcCnt <= 0)
                        {
                            FSLogger.Error("%s1 has no channels", profile.name);
                            info.enabled = false;
                        }
                        else
                        {
                            info.enabled = true;
                        }

                        FSLogger.Error("Add Profile %s1 (uuid: %s2, enabled: %s3)", info.name, info.uuid, (info.enabled ? "T" : "F"));
                        data.profiles.Add(info);
                    }

                    // LiveTVEnable is read only when at least one profile was kept. A stored value
                    // other than show or hide, or no value, leaves it at the TVKeyCacheData
                    // default.
                    if (data.profiles.Count > 0)
                    {
                        string enable = Vdb.Instance.DataCustomKey(LIVETV_ENABLE)?.ToString();
                        FSLogger.Debug("LiveTVEnable state: %s1", enable);
                        if (enable == "show")
                        {
                            data.LiveTVEnable = true;
                        }
                        else if (enable == "hide")
                        {
                            data.LiveTVEnable = false;
                        }
                    }
                }
                catch (DllNotFoundException e)
                {
                    // A missing native library is logged as info, and any profiles added so far
                    // are discarded so callers see an empty list.
                    FSLogger.Info("TVKey is NOT Supported. %s1", e.Message);
                    data.profiles.Clear();
                }
                catch (Exception e)
                {
                    // Any other exception also discards the profiles collected so far, so a
                    // partial list is not returned.
                    FSLogger.Error("Can't build cache %s1", e.Message);
                    FSLogger.Error(e);
                    data.profiles.Clear();
                }
                finally
                {
                    data.Print("BuildCache");
                }

                return data;
            }
        }

        /// <summary>
        /// Shifts every UTF-16 code unit right by ONE_BYTE (8) bits, keeping only its high byte;
        /// for example, 0x4100 becomes 0x0041, which is 'A'.
        /// </summary>
        private string CovertProfileName(string unicodeName)
        {
            char[] charArray = unicodeName.ToCharArray();
            for (int index = 0; index < charArray.Length; index++)
                charArray[index] >>= ONE_BYTE;
            return new string(charArray);
        }

        private void OnTVKeyCacheUpdated(TVKeyCacheData data)
        {
            data.Print("OnTVKeyCacheUpdated");

            // Writes the Vdb key only when no value is stored yet, so a value already saved
            // through SetTVKeyOption is not overwritten from the cache.
            if (Vdb.Instance.DataCustomKey(LIVETV_ENABLE) == null)
            {
                Vdb.Instance.SetCustomKey(LIVETV_ENABLE, data.LiveTVEnable ? "show" : "hide");
            }

            bool tvkeyInstalled = false;

            // The flag sent to listeners is true when at least one profile is enabled; an empty
            // list gives false.
            foreach (var prof in data.profiles)
            {
                tvkeyInstalled |= prof.enabled;
            }

            FSEventManager.Send(Notify, new FSEventManager.Object(tvkeyInstalled));
        }

        /// <summary>
        /// Collects live targets while holding the lock, then calls them after releasing it, so
        /// listener callbacks run outside the lock. Collected entries are skipped here, not
        /// removed.
        /// </summary>
        private void Notify(FSEventManager.Object obj)
        {
            var tvkeyInstalled = (bool)obj.userdata;
            List<ITVKeyStatusListener> listeners = new List<ITVKeyStatusListener>();

            lock (listNotify)
            {
                foreach (var item in listNotify)
                {
                    item.TryGetTarget(out var listener);

                    if (listener != null)
                        listeners.Add(listener);
                }
            }

            using (new CheckTime("Notifying TVKeyStatusChanged"))
            {
                foreach (var listener in listeners)
                {
                    listener.OnTVKeyStatusChanged(tvkeyInstalled);
                }
            }
        }

        /// <summary>
        /// Runs as a lazy job queued by the constructor, and the subscriber is kept in a field. A
        /// missing native library or any other exception is only logged, which leaves no
        /// subscription and so no signal-driven updates.
        /// </summary>
        private void RegisterTVKeyStatusEvent(object obj)
        {
            using (new CheckTime())
            {
                try
                {
                    tvkeySignalSubscriber = Security.CA.API.GetSignalSubscriber(OnTVKeySignalCallback);
                    if (tvkeySignalSubscriber == null)
                    {
                        FSLogger.Error("GetSignalSubscriber FAILED.");
                        return;
                    }
                    tvkeySignalSubscriber.Subscribe(SignalSubscriber.SignalType.OP_TV, IntPtr.Zero, Broadcast.TVService.Types.Profile.Main, 0);
                    tvkeySignalSubscriber.Subscribe(SignalSubscriber.SignalType.OP_APP_UPDATE, IntPtr.Zero, Broadcast.TVService.Types.Profile.Main, 0);
                }
                catch (DllNotFoundException e)
                {
                    FSLogger.Info("TVKey is NOT Supported. %s1", e.Message);
                }
                catch (Exception e)
                {
                    FSLogger.Error("Can't subscribe event %s1", e.Message);
                }
            }
        }

        /// <summary>
        /// Every signal, whatever its type, profile or screen, just requests a cache update through
        /// UpdateCacheAsync, or does nothing if the cache is null. Always returns 0.
        /// </summary>
        private int OnTVKeySignalCallback(Tizen.TV.Security.CA.SignalSubscriber.SignalType signal_type, Tizen.TV.Broadcast.TVService.Types.Profile profile, ushort screenId, Tizen.TV.Broadcast.TVService.Types.SignalData signal_data, IntPtr user_data)
        {
            FSLogger.Error("%s1, %s2, %d1", FSLogger.GetEnumName(signal_type), FSLogger.GetEnumName(profile), screenId);
            using (new CheckTime($"TVKeySignalCallback [{signal_type}]"))
            {
                cache?.UpdateCacheAsync();
            }

            return 0;
        }
    }
}
