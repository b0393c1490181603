/*
 * Defines a sealed audio feedback class derived from Singleton, with a Pattern enum of numbered
 * feedback sounds and Start, Stop, Play and Finish entry points.
 */
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal sealed class AudioFeedback : Singleton<AudioFeedback>
    {
        public static AudioFeedback audioFeedback;
        /// <summary>
        /// Private, so code outside the class cannot create instances with new.
        /// </summary>
        private AudioFeedback()
        {
        }
        ~AudioFeedback()
        {
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public enum Pattern
        {
            /// <summary>
            /// As the first member without an initializer, this takes the value 0.
            /// </summary>
            ASSISTANT_APP_IN, // no file gives its number
            MoveNavigation = 65,
            Select = 69,
            Home_Open = 90,
            Home_Close = 89
        }

        public void Play(Pattern pattern)
        {
        }

        public void Finish() { }
    }
}
