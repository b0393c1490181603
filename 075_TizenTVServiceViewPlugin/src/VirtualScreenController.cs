using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// The app side of a recent-app tile's virtual screen: which process each virtual screen shows (kept for the
    /// process), the tile's app (its store id, lock and launch parameters), whether the live screen is shown, and
    /// launching the app when the tile is selected.
    /// </summary>
    internal class VirtualScreenController : IDisposable
    {
        private static readonly Dictionary<int, int> vsidOfPid = new Dictionary<int, int>();

        private string tileId;
        private string bpid;
        private string appStoreId;
        private bool isAppLocked;
        private bool isLockThumbnail;
        private bool isShown;
        private bool isFocused;
        private Dictionary<string, string> launchParams = new Dictionary<string, string>();

        /// <summary>The virtual screen a process is assigned to (-1 for none).</summary>
        public static int GetVSIDofPID(int pid)
        {
            return vsidOfPid.TryGetValue(pid, out int vsid) ? vsid : -1;
        }

        public static void VirtualScreenAssignPID(int pid, int vsid)
        {
            FSLogger.InfoC("assign pid:%d1 vsid:%d2", pid, vsid);
            if (pid < 0)
            {
                return;
            }
            vsidOfPid[pid] = vsid;
        }

        public static void VirtualScreenReleasePID(int pid, int vsid)
        {
            FSLogger.InfoC("release pid:%d1 vsid:%d2", pid, vsid);
            if (vsidOfPid.TryGetValue(pid, out int assigned) && assigned == vsid)
            {
                vsidOfPid.Remove(pid);
            }
        }

        public void SetAppData(string tileId, string bpid, string appStoreId, bool isAppLocked, Dictionary<string, string> launchParams)
        {
            this.tileId = tileId;
            this.bpid = bpid;
            this.appStoreId = appStoreId;
            this.isAppLocked = isAppLocked;
            this.launchParams = launchParams ?? new Dictionary<string, string>();
        }

        /// <summary>Whether the tile shows its app as locked: the app's lock, or the one given.</summary>
        public bool IsLockState(bool isLocked = false)
        {
            return isLocked || isAppLocked;
        }

        public void SetLockThumbnail(bool isLockThumbnail)
        {
            this.isLockThumbnail = isLockThumbnail;
        }

        public void UpdateCurrentShowState(bool isShown)
        {
            this.isShown = isShown;
        }

        /// <summary>Whether the screen shown must follow a rotation (shown live while the tile is focused).</summary>
        public bool IsUpdateByRotation()
        {
            return isShown && isFocused;
        }

        public void OnFocused()
        {
            isFocused = true;
        }

        public void OnUnfocused()
        {
            isFocused = false;
        }

        /// <summary>Launches the tile's app with its launch parameters.</summary>
        public void OnSelected()
        {
            FSLogger.InfoC("OnSelected tile:%s1 bpid:%s2 app:%s3 lock:%s4", tileId, bpid, appStoreId, isLockThumbnail ? "T" : "F");
            if (string.IsNullOrEmpty(appStoreId))
            {
                return;
            }
            AppLauncher.LaunchDownloadApps(appStoreId, launchParams);
        }

        /// <summary>Back to the start (instant on): nothing shown, focused or locked.</summary>
        public void InitInstantOn()
        {
            isShown = false;
            isFocused = false;
            isLockThumbnail = false;
        }

        public void Dispose()
        {
            isShown = false;
        }
    }
}
