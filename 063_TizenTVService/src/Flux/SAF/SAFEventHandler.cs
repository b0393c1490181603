namespace Tizen.TV.Service.Flux.SAF
{
    /// <summary>
    /// The handler of SAFFocusMgr's focus events: the toolkit's sender and its event arguments.
    /// </summary>
    public delegate void SAFEventHandler<T>(object sender, T e);
}
