/*
 * Requests a temporary system boost for the current process through the Tizen TV Boost API, keyed
 * either by an app id or by the process id. A lazily created singleton holds one Boost object,
 * which whichever request method runs first creates and both then reuse. Each request checks the
 * app's visibility state, fills a BoostCsfsInfo marked as a user-request start with a duration in
 * milliseconds, and hands it to the Boost object. Any exception is logged and swallowed, so
 * callers never see a failure.
 */
using System;
using System.Diagnostics;
using Tizen.Tv.App.CoBA.Edenview.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.System;
using Tizen.TV.UIFW.UIConfig;

/// <summary>
/// This class supports dynamic system boosting.
/// </summary>
public class BoostingControl
{
    private Tizen.TV.System.Boost.Boost boost = null;
    private static BoostingControl instance;

    /// <summary>
    /// Creates the single instance on the first call; later calls return that same object.
    /// </summary>
    internal static BoostingControl GetInstance()
    {
        if (instance == null)
        {
            instance = new BoostingControl();
        }
        return instance;
    }

    /// <summary>
    /// Call boosting control API by AppId
    /// </summary>
    public void BoostingRequestByAppId(string appId, bool longTimeBoost = false)
    {
        try
        {
            // During cold boot the request goes ahead even when the app is not shown; otherwise a
            // background app makes no request.
            if (!CurrentState.IsColdBoot && !CurrentState.Shown)
            {
                FSLogger.InfoC("Skip boost when bg state");
                return;
            }
            FSLogger.InfoC("BootBoostingRequestByAppId: " + appId);

            // The Boost object is built on the first request that passes the visibility check and
            // is kept for all later requests.
            if (boost == null)
            {
                boost = new Tizen.TV.System.Boost.Boost();
            }

            using (Process currentProcess = Process.GetCurrentProcess())
            {
                int pid = currentProcess.Id;

                Tizen.TV.System.Boost.BoostCsfsInfo boostCsfsInfo = new Tizen.TV.System.Boost.BoostCsfsInfo();
                boostCsfsInfo.parent.frameworkType = Tizen.TV.System.Boost.BoostTypeFramework.BOOST_CSFS;
                boostCsfsInfo.csfsEvent = Tizen.TV.System.Boost.BoostCsfsEvent.BOOST_CSFS_EVENT_USER_REQUEST_START;

                // Picks the duration: 10000 ms when ANDROID_TV_FLAG or longTimeBoost is set,
                // otherwise 5000 ms, so a default call on a device without that flag gets 5000.
                if( GUIDef.ANDROID_TV_FLAG || longTimeBoost)
                {
                    FSLogger.InfoC("Boost 10 seconds");
                    boostCsfsInfo.boostingTimeMs = 10000;
                }
                else
                {
                    boostCsfsInfo.boostingTimeMs = 5000;
                }

                // The app id and this process's pid go with the info struct, which is passed as an
                // out argument.
                boost.BoostRequestByAppId(appId, pid, out boostCsfsInfo);
            }
        }
        catch (Exception e)
        {
            FSLogger.Exception(e);
        }
    }

    /// <summary>
    /// boostingTime goes straight into boostingTimeMs, so the default of 0 sends a zero duration;
    /// force skips the shown check, and unlike the app id path there is no cold boot exception.
    /// </summary>
    public void BoostRequestByKey(uint boostingTime = 0, bool force = false)
    {
        try
        {
            if (!force && !CurrentState.Shown)
            {
                FSLogger.InfoC("Skip boost when bg state");
                return;
            }

            if (boost == null)
            {
                boost = new Tizen.TV.System.Boost.Boost();
            }

            using (Process currentProcess = Process.GetCurrentProcess())
            {
                int pid = currentProcess.Id;

                FSLogger.InfoC($"Request boosting for Pid({pid})");

                Tizen.TV.System.Boost.BoostCsfsInfo boostCsfsInfo = new Tizen.TV.System.Boost.BoostCsfsInfo();
                boostCsfsInfo.parent.frameworkType = Tizen.TV.System.Boost.BoostTypeFramework.BOOST_CSFS;
                boostCsfsInfo.csfsEvent = Tizen.TV.System.Boost.BoostCsfsEvent.BOOST_CSFS_EVENT_USER_REQUEST_START;

                FSLogger.InfoC($"Boost {boostingTime} seconds");
                boostCsfsInfo.boostingTimeMs = boostingTime;
                boost.BoostRequestByPid(pid, out boostCsfsInfo);
            }
        }
        catch (Exception ex)
        {
            // Failures are only logged, and the caller gets no result either way.
            FSLogger.Exception(ex);
        }
    }
}
