/*
 * Plays audio feedback patterns on a dedicated background thread. The constructor starts m_Main,
 * which initializes the feedback system, creates the power manager and then waits on a semaphore.
 * PlayAsync appends a pattern to a shared list and releases the semaphore once per entry, so the
 * worker takes entries oldest first and passes each one to Play. Setting escape and releasing the
 * semaphore, as Finish and the finalizer do, wakes the worker so it can leave its loop.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class AudioFeedback : Singleton<AudioFeedback>
    {
        public static AudioFeedback audioFeedback;

        #region Audiofeedback
        public enum Pattern
        {
            MoveNavigation = 65,
            Select = 69,
            Home_Open = 90,
            Home_Close = 89,
        };
        #endregion

        private bool isInitialized = false;
        private bool escape = false;
        /// <summary>
        /// Starts at zero so the worker blocks until a pattern is queued; each Release adds one
        /// wake-up, with at most 100 pending.
        /// </summary>
        private Semaphore semPlayMoveNavigation = new Semaphore(0, 100);
        /// <summary>
        /// First-in, first-out queue shared by callers and the worker thread, guarded by locking
        /// the list itself.
        /// </summary>
        private List<Pattern> listAudio = new List<Pattern>();
        private FSPowerManager powerManager = null;

        private AudioFeedback() : base()
        {
            Thread thread = new Thread(new ParameterizedThreadStart(_ => m_Main()));
            thread.Start();
        }

        ~AudioFeedback()
        {
            // Wakes a worker blocked in WaitOne so it can check escape and exit.
            semPlayMoveNavigation.Release();
            escape = true;
            if (isInitialized == true)
                Tizen.TV.System.Manager.Feedback.FeedbackDeinitialize();
        }

        private void m_Main()
        {
            FSThread.SetName("AudFeedback");
            if (Tizen.TV.System.Manager.Feedback.FeedbackInitialize() == 0)
                isInitialized = true;
            powerManager = new FSPowerManager();
            while (escape == false)
            {
                semPlayMoveNavigation.WaitOne();
                // Checked after every wake-up because Finish releases the semaphore without
                // queuing a pattern.
                if (escape == true)
                {
                    FSLogger.DebugC("AudioFeedbackThread Escape");
                    break;
                }
                else
                {
                    bool hasPattern = false;
                    Pattern pattern = Pattern.MoveNavigation;
                    lock (listAudio)
                    {
                        // A wake-up with an empty list plays nothing and loops back to wait.
                        if (listAudio.Count > 0)
                        {
                            pattern = listAudio[0];
                            listAudio.RemoveAt(0);
                            hasPattern = true;
                        }
                    }
                    if (hasPattern)
                        Play(pattern);
                }
            }
            FSLogger.DebugC("AudioFeedbackThread Terminated");
        }

        public bool Play(Pattern pattern)
        {
            try
            {
                FSLogger.DebugC("pattern : %s1", FSLogger.GetEnumName(pattern));
                // Until the worker thread has created powerManager, the state counts as Off,
                // so nothing plays. Only On plays; every other state or a nonzero result
                // returns false.
                var powerState = powerManager?.PowerState() ?? FSPowerManager.State.Off;
                FSLogger.DebugC("powerState : %s1", FSLogger.GetEnumName(powerState));
                if (powerState == FSPowerManager.State.On)
                {
                    // The enum value is cast directly, so each Pattern number must match a
                    // FeedbackPattern value.
                    if (Tizen.TV.System.Manager.Feedback.FeedbackPlay((Tizen.TV.System.Manager.FeedbackPattern)pattern) == 0)
                        return true;
                }
            }
            catch (Exception ex)
            {
                FSLogger.Exception(ex);
            }
            return false;
        }

        public void PlayAsync(Pattern p)
        {
            // Patterns requested while CurrentState.Shown is false are dropped rather than queued.
            if (CurrentState.Shown == true)
            {
                using (new CheckTime(p.ToString()))
                {
                    try
                    {
                        lock (listAudio)
                        {
                            listAudio.Add(p);
                            // Releasing inside the lock keeps list entries and semaphore count
                            // paired; a release beyond 100 pending throws SemaphoreFullException,
                            // which the catch below logs.
                            semPlayMoveNavigation.Release();
                        }
                    }
                    catch (Exception ex)
                    {
                        FSLogger.Exception(ex);
                    }
                }
            }
        }

        public void Finish()
        {
            FSLogger.DebugC("Finish %s1", escape ? "T" : "F");
            // Only the first call releases the semaphore; later calls just log, so repeated Finish
            // calls add no extra wake-ups.
            if (escape == false)
            {
                escape = true;
                semPlayMoveNavigation.Release();
            }
            FSLogger.DebugC("Finish");
        }
    }
}
