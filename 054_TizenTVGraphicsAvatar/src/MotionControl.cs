using System.Collections.Generic;
using System;
using Tizen.NUI;
using Tizen.NUI.Scene3D;

namespace Tizen.TV.Graphics.Avatar
{
    /// <summary>
    /// MotionControl: wrap a dictionary which contains MotionPlayers, to provide a simple interface to play motion, stop motion, pause motion, resume motion, set idle motion.
    /// </summary>
    internal class MotionControl : IDisposable
    {
        /// <summary>
        /// One player per motion format; PlayMotion and SetIdleMotion index by motion.Type, so a
        /// type without an entry throws KeyNotFoundException rather than being skipped.
        /// </summary>
        private global::System.Collections.Generic.Dictionary<MotionTypes, MotionPlayer> playerManager;

        private uint id = 0;
        private bool isNeedLoadIdleMotion = false;

        // The waiting list of the idle motion that need to load.
        private List<AvatarMotion> idleMotionWaitingLoad = null;

        /// <summary>
        /// initialize playerManager
        /// </summary>
        /// <param name="model"></param>
        /// <param name="id"></param>
        public void Initialize(Model model, uint id)
        {
            this.id = id;
            // Both players share the same model, so playing one format while the other's idle
            // loops drives the same model from two animations.
            playerManager = new Dictionary<MotionTypes, MotionPlayer>()
            {
                { MotionTypes.Bvh, new MotionPlayer(model, id) },
                { MotionTypes.Json, new MotionPlayer(model, id) },
            };

            idleMotionWaitingLoad = new List<AvatarMotion>();

            Log.I($"Avatar [{id}] - init motion control");
        }

        /// <summary>
        /// release resources
        /// </summary>
        public void Deinitialize()
        {
            // Players are disposed but the MotionLoaded subscriptions are kept: a motion that loads
            // later finds no player in OnMotionLoaded and is not set.
            foreach (var player in playerManager.Values)
            {
                player?.Dispose();
            }

            // After Clear, every call that indexes playerManager throws until Initialize runs
            // again.
            playerManager.Clear();

            Log.I($"Avatar [{id}] - deinit motion control");
        }

        /// <summary>
        /// Play the given non-idle motion.
        /// </summary>
        /// <param name="motion">The motion to play</param>
        /// <param name="mode">How many times will the motion be played</param>
        public void PlayMotion(AvatarMotion motion, MotionLoopModes mode = MotionLoopModes.Once)
        {
            // Play throws when no animation can be generated; the exception passes through here
            // uncaught.
            playerManager[motion.Type]?.Play(motion, mode);
            Log.I($"Avatar [{id}] - play motion: [{motion.Type}] [{motion.FileName}]");
        }

        /// <summary>
        /// Stop the current motion and the idle animation.
        /// </summary>
        public void StopMotion()
        {
            foreach (var player in playerManager.Values)
            {
                player?.Stop();
            }

            Log.I($"Avatar [{id}] - stop motion");
        }

        /// <summary>
        /// Pause all the motions and their corresponding animations.
        /// </summary>
        public void PauseMotion()
        {
            foreach (var player in playerManager.Values)
            {
                player?.Pause();
            }

            Log.I($"Avatar [{id}] - pause motion");
        }

        /// <summary>
        /// Resume all the paused motions and their corresponding animations.
        /// </summary>
        public void ResumeMotion()
        {
            foreach (var player in playerManager.Values)
            {
                player?.Resume();
            }

            Log.I($"Avatar [{id}] - resume motion");
        }

        /// <summary>
        /// Set the idle motion as the idle animation.
        /// </summary>
        /// <param name="motion">The motion to set as idle motion</param>
        public void SetIdleMotion(AvatarMotion motion)
        {
            playerManager[motion.Type]?.SetIdle(motion);
            Log.I($"Avatar [{id}] - idle motion: [{motion.Type}] [{motion.FileName}]");
        }

        /// <summary>
        /// Add idle motion to waiting list to load.
        /// </summary>
        /// <param name="motion">The idle motion to be add to the waiting list.</param>
        public void AddIdleWaitingLoad(AvatarMotion motion)
        {
            // Contains uses the motion's equality, so the same motion queued twice is ignored and
            // subscribes to MotionLoaded only once.
            if (idleMotionWaitingLoad.Contains(motion))
            {
                Log.I($"Avatar [{id}] - already added to waiting load");
                return;
            }

            idleMotionWaitingLoad.Add(motion);
            isNeedLoadIdleMotion = true;
            Log.I($"Avatar [{id}] - add to waiting load [{motion.FileName}]");
        }

        /// <summary>
        /// Set the idle motion to idle animation for the idle motion in idleMotionWaitingLoad.
        /// </summary>
        public void ProcessWaitingLoad()
        {
            if (!isNeedLoadIdleMotion)
            {
                Log.I($"Avatar [{id}] - no motions in waiting load");
                return;
            }

            // Motions already loaded are set now, in list order; each SetIdle replaces the
            // previous idle of the same type, so the last loaded motion of a type wins.
            foreach (var idleMotion in idleMotionWaitingLoad)
            {
                // If the idle motion has not finished loading yet, register it to finished loading event
                if (!idleMotion.IsMotionLoaded)
                {

                    // The handler is never removed, so each later MotionLoaded raise sets the idle
                    // again; SetIdle skips the repeat only while that motion is still the current
                    // idle.
                    idleMotion.MotionLoaded += OnMotionLoaded;
                    Log.I($"Avatar [{id}] - register callback set idle motion when {idleMotion.FileName} loaded");
                    continue;
                }

                SetIdleMotion(idleMotion);
            }

            // The list is cleared even for motions still loading; their callback is what applies
            // them later.
            isNeedLoadIdleMotion = false;
            idleMotionWaitingLoad.Clear();
            Log.I($"Avatar [{id}] - idle loading done");
        }

        private void OnMotionLoaded(object sender, EventArgs e)
        {
            // A sender that is not an AvatarMotion gives null, and SetIdleMotion then throws
            // reading motion.Type.
            var idleMotion = sender as AvatarMotion;
            if (playerManager.Count == 0)
            {
                Log.I($"Avatar [{id}] - closed, idle motion {idleMotion?.FileName} not set");
                return;
            }
            Log.E($"Avatar [{id}] - set idle motion {idleMotion?.FileName}");
            SetIdleMotion(idleMotion);
        }

        /// <summary>
        /// release all resources
        /// </summary>
        public void Dispose()
        {
            Deinitialize();

            Log.I($"Avatar [{id}] - dispose motion control");
        }
    }
}
