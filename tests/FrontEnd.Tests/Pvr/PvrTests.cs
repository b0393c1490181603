/*
 * Drives the PVR service's control, register and device APIs. Each test reserves a handle, starts
 * a recording or a playback on it, reads the state back through ref parameters, then stops and
 * releases. It checks both the 0 return codes and the values read. Most checks come after
 * ReleaseHandle, so a failing one still leaves the handle released.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Tizen.TV.Broadcast.Pvr;
using Tizen.TV.Broadcast.Pvr.Types;
using Xunit;

namespace FrontEnd.Tests.Pvr
{
    public class PvrTests
    {
        [Fact]
        public void RecordingAServiceIsSeenByTheRecordingChecksUntilStopped()
        {
            ControlAPI control = PvrService.GetControlAPIInstance();
            int handle = -1;
            // 0 means success; the reserved handle comes back through the ref.
            Assert.Equal(0, control.ReserveHandle(ref handle));

            Assert.Equal(0, control.RecordStart(handle, 1001UL, default(PsRecordType)));
            // Each flag starts opposite to its expected value, so the checks prove the calls wrote
            // them: false, true and false must become true, false and true.
            bool recording = false, otherChannel = true, sameChannel = false;
            control.IsRecording(1001UL, ref recording);
            // While 1001 is recording, a change to 2002 is refused but staying on 1001 is allowed.
            control.IsChChangeAvailableOnRecording(2002UL, ref otherChannel);
            control.IsChChangeAvailableOnRecording(1001UL, ref sameChannel);
            var ids = new ulong[8];
            int count = 0;
            // The list call fills ids and sets count, and only the first count entries are
            // searched.
            control.GetRecordingServiceidList(ids, ref count);
            // The buffer has room for 256 characters of the inf path, which must end in
            // "1001.inf".
            var inf = new StringBuilder(256);
            control.GetInfUri(handle, inf);
            Assert.Equal(0, control.RecordStop(handle));
            // Starts true, so the false checked below shows the recording ended with RecordStop.
            bool afterStop = true;
            control.IsRecording(1001UL, ref afterStop);
            control.ReleaseHandle(handle);

            Assert.True(recording);
            Assert.False(otherChannel);
            Assert.True(sameChannel);
            Assert.Contains(1001UL, new List<ulong>(ids).GetRange(0, count));
            Assert.EndsWith("1001.inf", inf.ToString());
            Assert.False(afterStop);
        }

        [Fact]
        public void PlaybackRunsOnAReservedHandleOnly()
        {
            ControlAPI control = PvrService.GetControlAPIInstance();
            int handle = -1;
            control.ReserveHandle(ref handle);

            Assert.Equal(0, control.PlayStart(handle, "pvr/7.srf", 0));
            bool playing = false;
            control.IsPlayingNow(ref playing);
            Assert.Equal(0, control.PlayPause(handle));
            Assert.Equal(0, control.PlayStop(handle));
            control.ReleaseHandle(handle);

            Assert.True(playing);
            // Once the handle is released, pause and start on it both return a nonzero code.
            Assert.NotEqual(0, control.PlayPause(handle));
            Assert.NotEqual(0, control.PlayStart(handle, "pvr/7.srf", 0));
        }

        [Fact]
        public void RecordingForAnotherAppIsToldToTheOtherAppCallbacksUntilUnregistered()
        {
            PvrService.GetRegisterAPIInstance();
            ControlAPI control = PvrService.GetControlAPIInstance();
            var told = new List<PvrResultThirdPart>();
            // The delegate is kept in a local so the same instance can be unregistered later.
            PvrResultThirdPartCb callback = (result, userData) => told.Add(result);

            RegisterAPI.RegisterToOtherAppCb(callback, IntPtr.Zero);
            // Only 3003 is reported, as a schedule start, because the callback is unregistered
            // before 3004 starts; hence Single.
            Assert.Equal(0, control.StartRecordingEx(3003UL, default(PsShowE), "org.example.app", 0UL));
            PsRecordStateE state = PsRecordStateE.PsRecordStateNone;
            bool timeshift = true;
            control.GetRecordStateByServiceId(3003UL, ref state, ref timeshift);
            // StopReocrdingSync takes a signed service id, hence 3003L.
            Assert.Equal(0, control.StopReocrdingSync(3003L, "org.example.app"));
            RegisterAPI.UnRegisterToOtherAppCb(callback);
            control.StartRecordingEx(3004UL, default(PsShowE), "org.example.app", 0UL);
            control.StopReocrdingSync(3004L, "org.example.app");

            Assert.Single(told);
            Assert.Equal(PsMethodThird.PsmSchedule, told[0].method);
            Assert.Equal(PsCMD.PsCmdStart, told[0].cmd);
            Assert.Equal(3003UL, told[0].serviceId);
            Assert.NotEqual(PsRecordStateE.PsRecordStateNone, state);
            Assert.False(timeshift);
        }

        [Fact]
        public void NoRecordingMeansNoRecordStateAndNothingToStop()
        {
            ControlAPI control = PvrService.GetControlAPIInstance();
            // Starts at PastRecording, so reading back None proves the call reset it for a service
            // that never recorded.
            PsRecordStateE state = PsRecordStateE.PsRecordStatePastRecording;
            bool timeshift = true;

            Assert.Equal(0, control.GetRecordStateByServiceId(4004UL, ref state, ref timeshift));
            Assert.Equal(PsRecordStateE.PsRecordStateNone, state);
            Assert.NotEqual(0, control.StopReocrdingSync(4004L, "org.example.app"));
            Assert.NotEqual(0, control.RecordStop(-1));
        }

        [Fact]
        public void DefaultRecordingDeviceIsKeptAndNoDeviceIsAttached()
        {
            DeviceAPI device = PvrService.GetDeviceAPIInstance();
            int handle = -1, count = -1;

            // The default device 3 is read back unchanged, while the device list comes back with a
            // count of 0.
            Assert.Equal(0, device.SetDefaultRecDevice(3));
            Assert.Equal(0, device.GetDefaultRecDevice(ref handle));
            Assert.Equal(0, device.GetDeviceList(new int[4], ref count));
            Assert.Equal(3, handle);
            Assert.Equal(0, count);
            Assert.NotNull(PvrService.GetUtilAPIInstance());
        }
    }
}
