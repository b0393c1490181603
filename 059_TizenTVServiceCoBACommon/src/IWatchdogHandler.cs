namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Told when a block guarded by CheckDeadlock runs longer than the seconds set with CheckDeadlock.SetWatchdogEvent.
    /// </summary>
    public interface IWatchdogHandler
    {
        void OnDeadlock();
    }
}
