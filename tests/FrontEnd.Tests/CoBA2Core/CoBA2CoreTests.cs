/*
 * Checks that CancelManager matches a stored cancel by request id, consumes it on the first match,
 * and never cancels a synchronous call.
 */
using Tizen.TV.Service.CoBA2.Core;
using Xunit;

namespace FrontEnd.Tests.CoBA2Core
{
    public class CancelManagerTests
    {
        private sealed class TestRequest : Request
        {
        }

        [Fact]
        public void CancelMatchesItsRequestOnceAndNeverASyncCall()
        {
            var manager = new CancelManager();
            manager.AddCancel(new TestRequest { id = "s/media.category" });

            // A sync call (last argument true) is not cancelled and leaves the pending cancel in
            // place, as the later async check shows.
            Assert.False(manager.CheckCancel("s/media.category", null, true));
            Assert.False(manager.CheckCancel("s/other", null, false));
            Assert.True(manager.CheckCancel("s/media.category", null, false));
            Assert.False(manager.CheckCancel("s/media.category", null, false));
        }
    }
}
