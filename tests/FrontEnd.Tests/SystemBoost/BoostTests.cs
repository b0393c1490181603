/*
 * Sends boost requests by app id, thread id and process id. Requests naming this test process are
 * granted, while a process id that cannot exist or a null app id make the call throw
 * InvalidOperationException.
 */
using System;
using Tizen.TV.System.Boost;
using Xunit;

namespace FrontEnd.Tests.SystemBoost
{
    public class BoostTests
    {
        /// <summary>
        /// xUnit builds a new test class instance for each test, so each test gets its own Boost.
        /// </summary>
        private readonly Boost boost = new Boost();

        [Fact]
        public void RequestsForThisProcessAreGranted()
        {
            var csfs = new BoostCsfsInfo();
            csfs.parent.frameworkType = BoostTypeFramework.BOOST_CSFS;
            csfs.csfsEvent = BoostCsfsEvent.BOOST_CSFS_EVENT_USER_REQUEST_START;
            csfs.boostingTimeMs = 5000;
            boost.BoostRequestByAppId("com.quavilor.tv.csfs", Environment.ProcessId, out csfs);

            var generic = new BoostGenericInfo();
            generic.parent.frameworkType = BoostTypeFramework.BOOST_GENERIC;
            generic.genericEvent = BoostGenericEvent.BOOST_GENERIC_EVENT_START;
            // The process's first thread has the process's id.
            boost.BoostRequestByTid(Environment.ProcessId, out generic);

            // The value checked is the one the call wrote back through its out argument.
            Assert.Equal(5000u, csfs.boostingTimeMs);
        }

        [Fact]
        public void RefusedRequestsThrow()
        {
            var info = new BoostCsfsInfo();
            info.parent.frameworkType = BoostTypeFramework.BOOST_CSFS;
            // Process ids never reach int.MaxValue.
            Assert.Throws<InvalidOperationException>(() => boost.BoostRequestByPid(int.MaxValue, out info));
            Assert.Throws<InvalidOperationException>(() => boost.BoostRequestByAppId(null, Environment.ProcessId, out info));
        }
    }
}
