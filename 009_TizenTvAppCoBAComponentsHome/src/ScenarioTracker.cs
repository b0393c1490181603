/*
 * Reports the start of a multiview launch to the scenario tracking service, logging failures
 * instead of throwing.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.DeviceTracker;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class ScenarioTracker
    {
        public static void MultiViewLaunchStartCall()
        {
            try
            {
                // A nonzero return code counts as failure; it and any exception are only logged,
                // so callers carry on.
                int ret = STApi.StartCall("MULTI_VIEW_SELECTED");
                if (ret != 0)
                {
                    FSLogger.ErrorC($"Fail to call MVLaunchStart operation. ret:[{ret}]");
                }
            }
            catch (Exception e)
            {
                FSLogger.ErrorC($"Fail to call MVLaunchStart operation. error:[{e.Message}]");
            }
        }
    }
}
