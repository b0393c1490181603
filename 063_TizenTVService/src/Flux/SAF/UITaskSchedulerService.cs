/*
 * Captures the thread that first touches this type, along with a TaskScheduler bound to that
 * thread's synchronization context. Other code can then post work back to that thread and check
 * whether it is running on it.
 */
using System.Threading;
using System.Threading.Tasks;
using System;

namespace Tizen.TV.Service.Flux.SAF
{
    public class UITaskSchedulerService : IUITaskSchedulerService
    {
        private static readonly UITaskSchedulerService InstanceField = new UITaskSchedulerService();
        private static readonly TaskScheduler TaskSchedulerUI;
        private static readonly Thread GuiThread;
        static UITaskSchedulerService()
        {
            // Installs the Tizen synchronization context when none exists, so
            // FromCurrentSynchronizationContext has a context to bind to. If it still throws,
            // TaskSchedulerUI stays null.
            if (SynchronizationContext.Current == null)
            {
                Tizen.Applications.TizenSynchronizationContext.Initialize();
            }
            GuiThread = Thread.CurrentThread;
            try
            {
                TaskSchedulerUI = TaskScheduler.FromCurrentSynchronizationContext();
            }
            catch (Exception e)
            {
                SAFLogger.Log("TaskScheduler.fromCurrentSynchronizationcontext = " + e.Message);
            }
        }

        public static UITaskSchedulerService Instance
        {
            get { return InstanceField; }
        }

        public TaskScheduler GetUITaskScheduler()
        {
            return TaskSchedulerUI;
        }

        public Thread GetUIThread()
        {
            return GuiThread;
        }

        public bool IsOnUIThread()
        {
            return Object.ReferenceEquals(GuiThread, Thread.CurrentThread);
        }
    }
}
