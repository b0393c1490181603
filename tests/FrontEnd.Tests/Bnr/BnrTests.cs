using System;
using Tizen.TV.Service.Bnr;
using Xunit;

namespace FrontEnd.Tests.Bnr
{
    public class BnrTests
    {
        // This build of the backup-and-restore wrapper is the emulator one: its privilege inspector refuses
        // every call as not supported, before anything reaches the service.
        [Fact]
        public void EveryCallIsReportedNotSupported()
        {
            int handler = 0;
            var calls = new Action[]
            {
                () => Tizen.TV.Service.Bnr.Bnr.Initialize("cid", "app"),
                () => Tizen.TV.Service.Bnr.Bnr.Finalize("cid"),
                () => Tizen.TV.Service.Bnr.Bnr.Backup("cid", null, "/tmp/backup"),
                () => Tizen.TV.Service.Bnr.Bnr.Restore("cid", "/tmp/backup"),
                () => Tizen.TV.Service.Bnr.Bnr.ReportSuccess("cid"),
                () => Tizen.TV.Service.Bnr.Bnr.ReportFailure("cid"),
                () => Tizen.TV.Service.Bnr.Bnr.SubscribeResponse("cid", (Tizen.TV.Service.Bnr.Bnr.ResponseCode r, ref Tizen.TV.Service.Bnr.Bnr.ResponseData d, IntPtr u) => { }, IntPtr.Zero, ref handler),
                () => Tizen.TV.Service.Bnr.Bnr.UnsubscribeResponse(handler),
                () => Tizen.TV.Service.Bnr.Bnr.SubscribeTrigger("cid", t => { }, IntPtr.Zero, ref handler),
                () => Tizen.TV.Service.Bnr.Bnr.UnsubscribeTrigger(handler),
            };
            foreach (Action call in calls)
            {
                var e = Assert.Throws<PlatformNotSupportedException>(call);
                Assert.Equal("NOT supported on emulator", e.Message);
            }
        }
    }
}
