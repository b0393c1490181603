namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>A job FSLazyThread runs with the object it was registered with.</summary>
    public delegate void DelegateJob(object obj);

    /// <summary>A job FSParallelThread runs with its object; the result goes back to a caller that waits.</summary>
    public delegate object WorkerTask(object obj);
}
