namespace Tizen.TV.Service.Flux.SAF
{
    /// <summary>
    /// A view the router makes and keeps in its history.
    /// </summary>
    public interface IBaseView
    {
    }
}
