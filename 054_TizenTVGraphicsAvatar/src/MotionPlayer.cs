using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Scene3D;

namespace Tizen.TV.Graphics.Avatar
{
    /// <summary>
    /// Control motion with animation.
    /// It provides play/pause/stop/resume/set idle.
    /// </summary>
    internal class MotionPlayer : IDisposable
    {
        //The model that applied with the motion data
        protected Model model = null;

        //The id of the Avatar associated to the current motion,
        //for logging purpose
        protected uint id = 0;

        /// <summary>
        /// currentMotion and currentAnimation change together in Play; disposeCurrentMotion reads
        /// currentMotion to unhook the handler it added.
        /// </summary>
        protected AvatarMotion currentMotion = null;

        protected Animation currentAnimation = null;

        protected AvatarMotion idleMotion = null;

        protected Animation idleAnimation = null;

        public MotionPlayer(Model model, uint id)
        {
            this.model = model;
            this.id = id;
        }

        /// <summary>
        /// Play the motion in the form of animation.
        /// </summary>
        /// <param name="motion"></param>
        /// <param name="mode"></param>
        /// <exception cref="Exception">Generate animation failed.</exception>
        public void Play(AvatarMotion motion, MotionLoopModes mode)
        {
            // Delete current motion if there is, because we can only play one motion at the same time
            disposeCurrentMotion();

            // stop() the idle animation
            idleAnimation?.Stop();

            // The previous current animation is already disposed and the idle stopped, so on
            // failure nothing plays until the next SetIdle or Play.
            currentAnimation = generateAnimationFromMotion(motion);
            if (currentAnimation == null)
            {
                throw new Exception($"Avatar [{id}] - failed to generate animation");
            }

            // register finish callback to separated handlers
            currentAnimation.Finished += motion.OnMotionFinished;
            // This handler restarts the looping idle whenever a non-looping motion ends.
            currentAnimation.Finished += OnMotionFinished;

            // With Loop the motion never finishes, so the idle only comes back through another
            // Play or SetIdle.
            currentAnimation.Looping = (mode == MotionLoopModes.Loop);
            currentAnimation.Play();

            currentMotion = motion;
            Log.I($"Avatar [{id}] - play: motion [{currentMotion?.FileName}], animation [{currentAnimation?.Id}]");
        }

        /// <summary>
        /// Stop the current animation associated to the current motion.
        /// </summary>
        public void Stop()
        {
            // Stop leaves currentAnimation alive; whether Finished then fires and restarts the
            // idle depends on the animation library.
            currentAnimation?.Stop();

            Log.I($"Avatar [{id}] - stop: motion [{currentMotion?.FileName}], animation [{currentAnimation?.Id}]");
        }

        /// <summary>
        /// Pause the animation associated to the current motion.
        /// </summary>
        public void Pause()
        {
            currentAnimation?.Pause();

            Log.I($"Avatar [{id}] - pause: motion [{currentMotion?.FileName}], animation [{currentAnimation?.Id}]");
        }

        /// <summary>
        /// Resume the animation associated to the current motion from pause state.
        /// </summary>
        public void Resume()
        {
            // Only a paused animation is restarted, so Resume never starts one that is stopped or
            // still playing.
            if (currentAnimation?.State == Animation.States.Paused)
            {
                currentAnimation.Play();
            }

            Log.I($"Avatar [{id}] - resume: motion [{currentMotion?.FileName}], animation [{currentAnimation?.Id}]");
        }

        /// <summary>
        /// Set the given motion as the idle animation.
        /// </summary>
        /// <param name="motion">The motion to be set as idle animation.</param>
        public void SetIdle(AvatarMotion motion)
        {
            // Skip re-generated with the same motion
            if (ReferenceEquals(motion, idleMotion))
            {
                Log.I($"Avatar [{id}] - same idle motion");
                return;
            }

            // Delete the previous exist idle animation
            disposeIdleMotion();

            // A failed generation leaves no idle, because the old one was disposed just before.
            idleAnimation = generateAnimationFromMotion(motion);
            if (idleAnimation == null)
            {
                Log.E($"Avatar [{id}] - failed to generate animation");
                return;
            }

            // register finish callback to idle motion's callback
            idleAnimation.Finished += motion.OnMotionFinished;
            // Looping means the idle never raises Finished, so motion.OnMotionFinished only runs
            // if it is stopped.
            idleAnimation.Looping = true;
            idleMotion = motion;

            // if currentAnimation has no animation or it stopped yet, play the idle animation.
            // otherwise, when currentAnimation stop, it will also play idle animation in its callback.
            if ((currentAnimation == null) ||
                (currentAnimation.State == Animation.States.Stopped))
            {
                Log.I($"Avatar [{id}] - play idle motion [{motion.FileName}]");
                idleAnimation.Play();
            }

            Log.I($"Avatar [{id}] - set idle motion {motion.Type} done");
        }

        /// <summary>
        /// dispose all added motions
        /// </summary>
        public void Dispose()
        {
            disposeCurrentMotion();
            disposeIdleMotion();

            Log.I($"Avatar [{id}] - disposed added motions");
        }

        /// <summary>
        /// Play the idle motion when the animation stopped.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMotionFinished(object sender, EventArgs e)
        {
            // idleAnimation may be null when no idle has been set; then the model stays on the
            // motion's last pose.
            idleAnimation?.Play();

            Log.I($"Avatar [{id}] - [{currentAnimation?.Id}] stopped, play idle [{idleMotion?.FileName}]");
        }

        /// <summary>
        /// Generate animation from the given motion
        /// </summary>
        /// <param name="motion"> The motion to generate from.</param>
        /// <returns>The generated animation.</returns>
        private Animation generateAnimationFromMotion(AvatarMotion motion)
        {
            Animation animation = null;

            try
            {
                Log.I($"Avatar [{id}] - generate animation from [{motion.FileName}]");
                // Any exception from the model is logged and turned into a null return, so callers
                // only check for null.
                animation = model.GenerateMotionDataAnimation(motion.MotionData);
            }
            catch (Exception e)
            {
                Log.E("Exception: " + e.ToString());
            }

            return animation;
        }

        private void disposeCurrentMotion()
        {
            if (this.currentAnimation != null)
            {
                currentAnimation.Stop();
                // Handlers are removed before Dispose so a Finished event from the stopped
                // animation cannot restart the idle.
                currentAnimation.Finished -= currentMotion.OnMotionFinished;
                currentAnimation.Finished -= OnMotionFinished;
                currentAnimation.Dispose();
                currentAnimation = null;
                Log.I($"Avatar [{id}] - disposed current animation");
            }
        }

        private void disposeIdleMotion()
        {

            if (this.idleAnimation != null)
            {
                idleAnimation.Stop();
                idleAnimation.Finished -= idleMotion.OnMotionFinished;
                idleAnimation.Dispose();
                idleAnimation = null;
                Log.I($"Avatar [{id}] - disposed exist idle animation");
            }
        }
    }
}
