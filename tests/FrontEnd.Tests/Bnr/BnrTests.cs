using System;
using System.Collections.Generic;
using Tizen.TV.Service.Bnr;
using Xunit;
using Service = Tizen.TV.Service.Bnr.Bnr;

namespace FrontEnd.Tests.Bnr
{
    public class BnrTests
    {
        // The privilege inspector asks Cynara for the platform privilege, which the test host holds (cynara.policy),
        // so a backup reaches the service: the subscribed trigger and response callbacks hear it with its path.
        [Fact]
        public void BackupOfAPrivilegedCallerReachesTheService()
        {
            var heard = new List<string>();
            int responseHandler = 0, triggerHandler = 0;
            Assert.Equal(Service.ErrorCode.BNR_ERROR_SUCCESS, Service.Initialize("cid", "app"));
            Service.SubscribeResponse("cid", (Service.ResponseCode r, ref Service.ResponseData d, IntPtr u) => heard.Add(r + " " + d.filepath), IntPtr.Zero, ref responseHandler);
            Service.SubscribeTrigger("cid", t => heard.Add(t.ToString()), IntPtr.Zero, ref triggerHandler);

            Assert.Equal(Service.ErrorCode.BNR_ERROR_SUCCESS, Service.Backup("cid", "{}", "/tmp/tv-bnr-backup"));
            Service.UnsubscribeResponse(responseHandler);
            Service.UnsubscribeTrigger(triggerHandler);

            Assert.Equal(new List<string> { "BNR_TRG_BACKUP", "BNR_RSP_DONE_BACKUP /tmp/tv-bnr-backup" }, heard);
        }
    }
}
