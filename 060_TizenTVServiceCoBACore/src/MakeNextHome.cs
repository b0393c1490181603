/*
 * Passes the Smart Hub layout request to the base class only when the disclaimer is agreed and the
 * network is connected, and lazily reads one custom boolean system setting.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;


namespace Tizen.TV.Service.CoBA.Core
{
    public class MakeNextHome : MakeYourSmarthub
    {
        /// <summary>
        /// Returns a new empty list on every call.
        /// </summary>
        public List<string> GetCategoryCache()
        {
            return new List<string>();
        }

        public override void RequestMakeYourSmartHub(ISmartHubListener listener)
        {
            // Either failed check returns without calling the base, so the listener receives
            // nothing.
            if (!Singleton<Disclaimer>.GetInstance().IsDisclaimerAgreeDefault())
                return;

            if (!FSNetworkUtil.FlagNetworkConnected())
                return;

            FSLogger.DebugC("");

            //request data
            base.RequestMakeYourSmartHub(listener);
        }

        private bool? isEdenForceDisableUG = null;
        /// <summary>
        /// Reads the setting once and caches it; on an exception it returns false without caching,
        /// so the next read tries again.
        /// </summary>
        private bool IsEdenForceDisableUG
        {
            get
            {
                try
                {
                    if (isEdenForceDisableUG == null)
                    {
                        isEdenForceDisableUG = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/eden.force_disable_ug");
                        FSLogger.InfoC("IsEdenForceDisableUG: " + (isEdenForceDisableUG == true ? "T" : "F"));
                    }
                    return (bool)isEdenForceDisableUG;
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    return false;
                }
            }
        }
    }
}
