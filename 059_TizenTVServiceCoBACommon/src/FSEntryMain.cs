/*
 * Start bumps a counter and queues a low-priority event that copies it into maincount; IsFinish is
 * true once such a queued copy has run after the latest Start.
 */
namespace Tizen.TV.Service.CoBA.Common
{
    public class FSEntryMain
    {
        private int count = 0;
        private int maincount = 0;

        public void Start()
        {
            FSPrivilegeUtil.PrivilegeChecker();
            count++;
            // The lambda reads count when it runs, not when it is queued, so any queued copy that
            // runs after the latest Start makes the two counters equal.
            FSEventManager.Send<FSEventManager.Object>(o => maincount = count, null);
        }

        public bool IsFinish()
        {
            FSPrivilegeUtil.PrivilegeChecker();
            return count == maincount;
        }

    }
}
