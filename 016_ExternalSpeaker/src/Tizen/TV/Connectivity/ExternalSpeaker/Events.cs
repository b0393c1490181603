using System;

namespace Tizen.TV.Connectivity.ExternalSpeaker
{
    /// <summary>
    /// The data of <see cref="SSCBridgeAPI.SoundmodeChanged"/>: the soundbar's new sound mode.
    /// </summary>
    public class SoundmodeEventArgs : EventArgs
    {
        public SoundmodeEventArgs(SoundmodeType soundmode, IntPtr userData)
        {
            Soundmode = soundmode;
            UserData = userData;
        }

        public SoundmodeType Soundmode { get; }
        public IntPtr UserData { get; }
    }

    /// <summary>
    /// The data of <see cref="SSCBridgeAPI.SSCServiceNotify"/>: the service's event number and its data, valid only
    /// inside the handler.
    /// </summary>
    public class SSCServiceEvent : EventArgs
    {
        public uint EventType { get; internal set; }
        public IntPtr DataPtr { get; internal set; }
        public uint DataLen { get; internal set; }
    }
}
