using System;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides function to control AV output of TV porgram.
    /// </summary>
    public interface IAVControl : IDisposable
    {
        #region Audio
        /// <summary>
        /// Gets the information of the current audio.
        /// </summary>
        /// <param name="langCode">The language code of the current audio.</param>
        /// <param name="index">The index of the current audio.</param>
        /// <returns>Success/failure</returns>
        int GetCurrentAudioInfo(ref Types.LanguageCode langCode, ref int index);

        /// <summary>
        /// Gets preferred audio index.
        /// </summary>
        /// <param name="index">The index of the preferred audio.</param>
        /// <param name="audio">Detail audio information.</param>
        /// <returns>Success/failure</returns>
        int GetPreferredAudio(ref uint index, Types.AudioInformation audio);

        /// <summary>
        /// Gets the current video resolution.
        /// </summary>
        /// <param name="resolution">The current video resolution.</param>
        /// <param name="resolutionInformation">The detail information of the current video resolution.</param>
        /// <returns>Success/failure</returns>
        int GetResolution(ref Types.Resolution resolution, Types.ResolutionInformation resolutionInformation);

        #region Mute
        /// <summary>
        /// Sets mute on/off for video.
        /// </summary>
        /// <param name="onoff">(on = 1, off = 0)</param>
        /// <returns>Success/failure</returns>
        int MuteVideo(int onoff);

        /// <summary>
        /// Sets mute on/off for audio.
        /// </summary>
        /// <param name="onoff">(on = 1, off = 0)</param>
        /// <returns>Success/failure</returns>
        int MuteAudio(int onoff);

        /// <summary>
        /// Sets mute on/off for video.
        /// </summary>
        /// <param name="onoff">(on = 1, off = 0)</param>
        /// <param name="muteMode">Mute Mode may indicate that caller can release mute automatically after some conditions met.</param>
        /// <returns>Success/failure</returns>
        int MuteVideo(int onoff, Types.MuteMode muteMode);

        /// <summary>
        /// Sets mute on/off for audio.
        /// </summary>
        /// <param name="onoff">(on = 1, off = 0)</param>
        /// <param name="muteMode">Mute Mode may indicate that caller can release mute automatically after some conditions met.</param>
        /// <returns>Success/failure</returns>
        int MuteAudio(int onoff, Types.MuteMode muteMode);
        #endregion Mute

        /// <summary>
        /// Sets audio by index.
        /// </summary>
        /// <param name="index">audio index</param>
        /// <returns>Success/failure</returns>
        int SetCurrentAudioByIndex(int index);

        /// <summary>
        /// Gets the rating lock state.
        /// </summary>
        /// <param name="lockState">(lock: true, unlock: false)</param>
        /// <returns>Success/failure</returns>
        int GetRatingLockState(ref bool lockState);

        /// <summary>
        /// Gets certificate watching status of service while playing ATSC3.0 content.
        /// </summary>
        /// <param name="isLocked">Whether the certificate was locked or not.</param>
        /// <returns>Success/failure</returns>
        int GetATSC3ServiceCertWatchStatus(ref bool isLocked);

        /// <summary>
        /// Gets certificate ignore flag.
        /// </summary>
        /// <param name="isIgnored">Whether to ignore certificate was unlock or not.</param>
        /// <returns>Success/failure</returns>
        int GetATSC3CertificateIgnoreFlag(ref bool isIgnored);

        /// <summary>
        /// Gets current AV status.
        /// </summary>
        /// <param name="avStatus">Current AV status.</param>
        /// <returns>Success/failure</returns>
        int GetAVStatus(ref Types.AVStatus avStatus);

        /// <summary>
        /// Reapplies current video resolution. It will refresh display resolution.
        /// </summary>
        /// <returns>Success/failure</returns>
        int ReapplyResolution();

        /// <summary>
        /// Starts exclusive avplay session. Only supported for TTML closed captions and ATSC 3.0 streams.
        /// Exclusive AV session is started from spawn to avplay destroy. Between start session and
        /// EndExclusiveAVSession all operations will be ignored.
        /// </summary>
        /// <returns>Success/failure</returns>
        int StartExclusiveAVSession();

        /// <summary>
        /// Ends exclusive avplay session. Only supported for TTML closed captions and ATSC 3.0 streams.
        /// If it does not call in the spawn's completion callback, please make sure it is called only for the current
        /// spawn recipient from StartExclusiveAVSession to avplay destroy. Other streaming service is not supported.
        /// </summary>
        /// <returns>Success/failure</returns>
        int EndExclusiveAVSession();

        /// <summary>
        /// Gets the current audio format value.
        /// </summary>
        /// <param name="encodeType">The current audio format.</param>
        /// <returns>Success/faiure</returns>
        int GetAudioFormat(ref Types.AudioEncodeType encodeType);

        #endregion Audio
    }
}
