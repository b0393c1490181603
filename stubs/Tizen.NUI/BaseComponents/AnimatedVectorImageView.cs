// Stand-in for the OS UI toolkit (Tizen.NUI): a vector animation image (its file, frames, repeat and play state kept; nothing
// is decoded or played, so it has no frames and Play raises nothing).
using System;

namespace Tizen.NUI.BaseComponents
{
    public class AnimatedVectorImageView : ImageView
    {
        public enum EndActions
        {
            Cancel,
            Discard,
            StopFinal,
        }

        public enum AnimationStates
        {
            Stopped,
            Playing,
            Paused,
        }

        /// <summary>Playing after Play, paused after Pause, stopped after Stop (no frame moves here).</summary>
        public AnimationStates AnimationState { get; private set; }

        public enum RepeatModes
        {
            Restart,
            Reverse,
        }

        /// <summary>Raised when the animation ends (never here: nothing is played).</summary>
        public event EventHandler Finished;

        public string ResourceURL
        {
            get => ResourceUrl;
            set => ResourceUrl = value;
        }

        /// <summary>The file's frame count: none, as the file is not decoded.</summary>
        public int TotalFrame => 0;

        public int CurrentFrame { get; set; }
        public int RepeatCount { get; set; }
        public RepeatModes RepeatMode { get; set; }

        internal int MinFrame { get; private set; }
        internal int MaxFrame { get; private set; }
        internal string MinMarker { get; private set; }
        internal string MaxMarker { get; private set; }

        public void SetMinAndMaxFrame(int minFrame, int maxFrame)
        {
            MinFrame = minFrame;
            MaxFrame = maxFrame;
        }

        public void SetMinMaxFrameByMarker(string marker1, string marker2 = null)
        {
            MinMarker = marker1;
            MaxMarker = marker2;
        }

        public void Play() => AnimationState = AnimationStates.Playing;

        public void Pause() => AnimationState = AnimationStates.Paused;

        public void Stop(EndActions endAction = EndActions.Cancel) => AnimationState = AnimationStates.Stopped;
    }
}
