/*
 * Exposes the UI thread and its TaskScheduler, so work can be queued onto that thread or checked
 * against it.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Tizen.TV.Service.Flux.SAF
{
    public interface IUITaskSchedulerService
    {
        TaskScheduler GetUITaskScheduler();

        Thread GetUIThread();

        bool IsOnUIThread();
    }
}
