/*
 * Sets the name of the calling thread through the platform thread utility after the privilege
 * check. If the platform call fails, it logs the name and the error message instead of throwing.
 */
using System;
using System.Collections.Concurrent;

#pragma warning disable 1591

namespace Tizen.TV.Service.CoBA.Common
{
    public class FSThread
    {
        public static void SetName(string name) 
        {
            FSPrivilegeUtil.PrivilegeChecker();
            // Failures do not reach the caller, so it cannot tell whether the name was applied.
            try {
                Tizen.TV.Application.ThreadUtil.SetName(name);
            }
            catch(Exception e) {
                FSLogger.ErrorC("failed to SetName %s1 : %s2", Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, Tizen.TV.Service.CoBA.Common.FSLogAttr.LOG_ATTR_TODO, name, e.Message);
            }
        }
    }
}
#pragma warning restore 1591
