namespace VirtualRemoteControl.Core.Infrastructures
{
    /// <summary>
    /// Sound cues for the remote pads, split so moving focus and selecting a key can sound
    /// different.
    /// </summary>
    public interface IAudioFeedbackManager
    {
        /// <summary>
        /// Play sound for each Remote UI key pad
        /// </summary>
        void PlaySoundForNavigation();

        /// <summary>
        /// Play sound for key select
        /// </summary>
        void PlaySoundForSelect();
    }
}
