/*
 * Voice interaction handler that always reports its app state as CONTINUABLE and is reached
 * through one lazily created static instance.
 */
using System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.VoiceInteraction;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class FSVoiceInteraction : VoiceInteractionHandler
    {
        private static FSVoiceInteraction instance;

        public FSVoiceInteraction()
        {
        }

        ~FSVoiceInteraction()
        {
        }

        protected override VoiceApplicationState AppState()
        {
            return VoiceApplicationState.CONTINUABLE;
        }

        /// <summary>
        /// Creation has no lock. If the constructor throws, the error is logged, null is returned,
        /// and the next call tries again.
        /// </summary>
        public static FSVoiceInteraction Instance()
        {
            if(instance == null)
            {
                try {
                    instance = new FSVoiceInteraction();
                } catch(Exception e) {
                    FSLogger.Error(e);
                }
            }

            return instance;
        }
    }
}
