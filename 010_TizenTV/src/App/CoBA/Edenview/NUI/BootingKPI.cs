/*
 * Records boot-time milestones for the first boot into one shared BootingInfo object through the
 * Singleton<BootingKPI> instance, then reports it once. Each setter stamps its field only while
 * firstboot is true. SendBootingInfo clears the flag and hands the collected object to KPIManager
 * through FSParallelThread.Task, after which every setter and every later send call returns
 * without effect.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// BootingKPI
    /// </summary>
    class BootingKPI : Singleton<BootingKPI>
    {
        /// <summary>
        /// first_boot_flag
        /// </summary>
        internal bool firstboot = true;

        /// <summary>
        /// Booting information
        /// </summary>
        private KPIManager.BootingInfo bootingInfo = new KPIManager.BootingInfo();

        /// <summary>
        ///  SetMainStart
        /// </summary>
        internal void SetMainStart()
        {
            if (!firstboot) return;
            // The cast applies before the division, so the raw time is truncated to int and then
            // integer-divided: a reading of 12345678 stores 12345.
            bootingInfo.MainStart = (int)FSLogger.CurrentTime()/1000;
        }

        /// <summary>
        /// SetMainEnd
        /// </summary>

        internal void SetMainEnd()
        {
            if (!firstboot) return;
            bootingInfo.MainEnd = (int)FSLogger.CurrentTime()/1000;
        }

        /// <summary>
        /// SetCreateStart
        /// </summary>

        internal void SetCreateStart()
        {
            if (!firstboot) return;
            bootingInfo.CreateStart = (int)FSLogger.CurrentTime()/1000;
        }

        /// <summary>
        /// SetCreateEnd
        /// </summary>

        internal void SetCreateEnd()
        {
            if (!firstboot) return;
            bootingInfo.CreateEnd = (int)FSLogger.CurrentTime()/1000;
        }
        /// <summary>
        /// SetReady
        /// </summary>

        internal void SetReady()
        {
            if (!firstboot) return;
            bootingInfo.Ready = 0;
        }

        /// <summary>
        /// SetShow
        /// </summary>

        internal void SetShow()
        {
            if (!firstboot) return;
            bootingInfo.Show = (int)FSLogger.CurrentTime()/1000;
        }

        /// <summary>
        /// SetExtra
        /// </summary>

        internal void SetExtra()
        {
            if (!firstboot) return;
            bootingInfo.Extra = "";
        }

        /// <summary>
        /// SendBootingInfo 
        /// </summary>
        internal void SendBootingInfo()
        {
            FSLogger.ErrorC("");
            if(!firstboot)return;
            // Cleared before the task is queued, so a second call returns at the check above and
            // the info is reported only once.
            firstboot = false;
            FSParallelThread.Task(
                   (o) => {
                       // The lambda captures the same bootingInfo instance that the setters write
                       // to, and they can no longer change it because firstboot is already false.
                       KPIManager.SendBootingInfo(bootingInfo);
                       return null;
                   }, null, false, 5000);
        }
    }
}
