/*
 * Plays UI sound patterns on one background thread. Play adds a pattern to a locked queue and
 * releases the semaphore. The worker thread waits on the semaphore, dequeues a pattern and hands
 * it to the platform feedback player. Stop empties the queue and stops playback, and Dispose wakes
 * the thread so it can exit.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Tizen.TV.System.Manager;

namespace Tizen.TV.FLUX.Component
{
    internal class AudioFeedback : IDisposable
    {
        private bool isInitialized = false;
        private object lockObj = new object();
        private Queue<Pattern> queue= new Queue<Pattern>();
        /// <summary>
        /// Counts patterns the worker has not yet taken. It starts at 0, so the thread blocks until
        /// Play or Dispose releases it.
        /// </summary>
        private Semaphore semaphore = new Semaphore(0, 100);
        private bool end = false;

        /// <summary>
        /// Each value is cast straight to the platform FeedbackPattern number, so these numbers
        /// must match that enum.
        /// </summary>
        public enum Pattern : int
        {
            MoveNavigation = 65,
            Select = 69,
        }
        /// <summary>
        /// Runs once for the static instance. The worker thread starts even when initialization
        /// does not return 0, and it is a background thread so it does not keep the process alive.
        /// </summary>
        private AudioFeedback()
        {
            if (Feedback.FeedbackInitialize() == 0)
            {
                isInitialized = true;
            }
            Thread thread = new Thread(AudioFeedbackPlayThreadMain);
            thread.IsBackground = true;
            thread.Start();
        }

        private static readonly AudioFeedback instance = new AudioFeedback();
        public static AudioFeedback Instance
        {
            get
            {
                return instance;
            }
        }

        public void Play(Pattern pattern)
        {
            try
            {
                // Enqueue and Release happen together under the lock, so each queued pattern gets
                // one semaphore count. If Release throws, for example when 100 counts are already
                // pending, the error is only logged.
                lock (lockObj)
                {
                    queue.Enqueue(pattern);
                    semaphore.Release();
                }
            }
            catch (Exception)
            {
                FluxLogger.ErrorP("Failed to play AudioFeedBack");
            }
        }

        public int Stop()
        {
            lock (lockObj)
            {
                // Semaphore counts for the cleared patterns remain, so the worker still wakes for
                // each of them and finds the queue empty.
                queue.Clear();
            }
            return Feedback.FeedbackStop();
        }

        public void Dispose()
        {
            end = true;
            // Wakes the worker if it is blocked in WaitOne, so it can see end and leave its loop.
            semaphore.Release();

            //if 'FeedbackInitialize' success
            if (isInitialized)
            {
                Feedback.FeedbackDeinitialize();
            }
        }

        private void AudioFeedbackPlayThreadMain()
        {
            while (!end)
            {                
                if (semaphore.WaitOne() == true)
                {
                    Pattern? pattern = null;
                    lock (lockObj)
                    {
                        // The count can be zero after Stop has cleared the queue, so a wake-up
                        // does not always mean there is a pattern.
                        if (queue.Count > 0)
                        {
                            pattern = queue.Dequeue();
                        }
                    }
                    if (pattern.HasValue)
                    {                        
                        Feedback.FeedbackPlay((FeedbackPattern)(int)pattern.Value);
                    }
                }
                if (end)
                {
                    break;
                }
            }
        }


    }
}
