/*
 * Thin helpers that start a thread or a Task.Factory task at once and hand back the thread or
 * task. Continuations run on the UI scheduler from UITaskSchedulerService when the flag asks for
 * it. In the generic overload they run there whenever a continuation is given. Otherwise they run
 * on the default scheduler.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Tizen.TV.Service.Flux.SAF
{
    public static class ThreadMgr
    {
        public static Thread ThreadStart(ThreadStart tm)
        {
            Thread thread = new Thread(tm);
            thread.Start();
            return thread;
        }

        public static Thread ThreadStart(ParameterizedThreadStart tm, object o)
        {
            Thread thread = new Thread(tm);
            thread.Start(o);
            return thread;
        }

        /// <summary>
        /// Returns nothing, so the caller cannot wait on either the work or its continuation.
        /// </summary>
        public static void StartNewTask(Action action, Action<Task> continuationAction, bool processInUITaskScheduler = false)
        {
            Task nextTask = Task.Factory.StartNew(action);
            if (processInUITaskScheduler)
            {
                nextTask.ContinueWith(continuationAction, UITaskSchedulerService.Instance.GetUITaskScheduler());
            }
            else
            {
                nextTask.ContinueWith(continuationAction);
            }
        }

        public static Task StartNewTask(Action action)
        {
            return Task.Factory.StartNew(action);
        }

        /// <summary>
        /// Returns the original task, not the continuation, so waiting on the result does not wait
        /// for the UI-side continuation. A null continuation is simply skipped.
        /// </summary>
        public static Task<TResult> StartNewTask<TResult>(Func<TResult> function, Action<Task<TResult>> continuationAction)
        {
            Task<TResult> nextTask = Task.Factory.StartNew<TResult>(function);
            if (continuationAction != null)
            {
                nextTask.ContinueWith(continuationAction, UITaskSchedulerService.Instance.GetUITaskScheduler());
            }
            return nextTask;
        }

        public static Task<TResult> StartNewTask<TResult>(Func<TResult> function)
        {
            return Task.Factory.StartNew<TResult>(function);
        }
    }
}
