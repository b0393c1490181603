using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    /// <summary>
    /// The home's video behind its tiles (one per process, <c>Singleton&lt;TVServiceController&gt;</c>): the source the
    /// preview shows, connecting it to the video (setting that source and unmuting) or leaving it muted, muting audio
    /// and video, deactivating the source, and the full-screen app shown before the home.
    /// </summary>
    public class TVServiceController
    {
        /// <summary>The source the home's video shows (Undefined until a tile sets one).</summary>
        public Source CurrentSource { get; set; } = Source.Undefined;

        /// <summary>The full-screen app the home was shown over (or the launch it asked for).</summary>
        public string PreviousFullScreenApp { get; set; }

        private TVServiceController()
        {
        }

        /// <summary>Connects the current source to the video (sets it, then unmutes) or leaves the video muted.</summary>
        public void ConnectToVideo(bool connect, bool force = false)
        {
            FSLogger.InfoC("ConnectToVideo connect:%s1 force:%s2 source:%s3", connect, force, FSLogger.GetEnumName(CurrentSource));
            if (connect == false)
            {
                MuteAV(1);
                return;
            }
            if (CurrentSource != Source.Undefined)
            {
                using (ISourceControl sourceControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main))
                {
                    sourceControl.SetSource(CurrentSource);
                }
            }
            MuteAV(0);
        }

        /// <summary>Mutes (1) or unmutes (0) audio and video.</summary>
        public void MuteAV(int onoff)
        {
            MuteVideo(onoff);
            MuteAudio(onoff);
        }

        public void MuteAudio(int onoff)
        {
            using (IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(Profile.Main))
            {
                avControl.MuteAudio(onoff);
            }
        }

        public void MuteVideo(int onoff)
        {
            using (IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(Profile.Main))
            {
                avControl.MuteVideo(onoff);
            }
        }

        public void DeactivateSource()
        {
            using (ISourceControl sourceControl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main))
            {
                sourceControl.DeactivateSource();
            }
        }
    

        /// <summary>The one instance (the same as <c>Singleton&lt;TVServiceController&gt;.GetInstance()</c>).</summary>
        public static TVServiceController GetInstance()
        {
            return Singleton<TVServiceController>.GetInstance();
        }

        /// <summary>Whether the home holds the TV service's AV session for itself.</summary>
        public bool ExclusiveAVSession { get; private set; }

        public void TvsExclusiveAVSession(bool exclusive)
        {
            FSLogger.InfoC("TvsExclusiveAVSession %s1", exclusive);
            ExclusiveAVSession = exclusive;
        }

        /// <summary>
        /// Mutes (mute: true) or unmutes the panel's video. isLocalRegister: whether the caller must raise its own panel
        /// mute (never here: the mute is set at once). Returns whether the resolution must be applied again, which it
        /// must after the video was muted.
        /// </summary>
        public bool TrySetPanelMute(out bool isLocalRegister, bool mute)
        {
            isLocalRegister = false;
            MuteVideo(mute ? 1 : 0);
            return mute;
        }

        /// <summary>The panel mute of a resume: the panel is muted until the home's video is set again.</summary>
        public bool TrySetPanelMuteOnResume()
        {
            return TrySetPanelMute(out _, true);
        }

        public void ReapplyResolution()
        {
            using (IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(Profile.Main))
            {
                avControl.ReapplyResolution();
            }
        }

        /// <summary>Stops the preview: the video is muted and no source is kept for it.</summary>
        public void StopPreviewSource()
        {
            MuteAV(1);
            CurrentSource = Source.Undefined;
        }
    }
}
