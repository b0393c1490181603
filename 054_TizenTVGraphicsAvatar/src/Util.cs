/*
 * Static helpers for the avatar code: a file check that logs misses, a walk up the view tree to
 * find out whether a view is really shown, and a Cynara privilege check that throws when access is
 * not granted.
 */
using System;
using System.IO;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Graphics.Avatar
{
    internal static class Util
    {
        public static bool IsFileExist(string absFilePath)
        {
            if (!File.Exists(absFilePath))
            {
                Log.E($"{absFilePath} is not found");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the start view and every ancestor up to the root have Visibility
        /// set; any exception, such as from a null startView, is logged and reported as not
        /// visible.
        /// </summary>
        internal static bool CheckVisibilityFromViewToRoot(View startView)
        {
            try
            {
                if (!startView.Visibility)
                {
                    return false;
                }

                for (var holder = startView.GetParent(); holder != null; holder = holder.GetParent())
                {
                    if (holder is View viewHolder)
                    {
                        if (!viewHolder.Visibility)
                        {
                            return false;
                        }
                    }

                    // A parent that is a Layer gets its own Visibility check here.
                    if (holder is Layer layerHolder)
                    {
                        if (!layerHolder.Visibility)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.E(ex.Message.ToString());
                return false;
            }
        }

        public static void CheckPrivilege()
        {
           const int cynaraAccessAllowed = 2;
           string checkType = "http://tizen.org/privilege/internal/default/platform";
           int ret = -1;
           string smack;
           string uid;
           string ucolor = "";

           // Initialization must succeed before any check; the finally block calls CynaraFinish
           // after every successful initialize, even when the check throws.
           ret = Cynara.CynaraInitialize(false);
           if (ret != 0)
               throw new Exception("Cynara Initialization Fail");
           try {
               // The process's security label from procfs and the current uid are checked; any
               // result other than cynaraAccessAllowed throws MethodAccessException naming the
               // privilege.
               smack = global::System.IO.File.ReadAllText("/proc/self/attr/current");
               uid = Cynara.GetUid();
               ret = Cynara.CynaraCheck(smack, ucolor, uid, checkType);
               if (ret != cynaraAccessAllowed)
                   throw new MethodAccessException(checkType);
           } finally {
               Cynara.CynaraFinish();
           }
        }
    }
}
