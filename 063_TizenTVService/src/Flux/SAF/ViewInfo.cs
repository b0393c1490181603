namespace Tizen.TV.Service.Flux.SAF
{
    /// <summary>
    /// What a navigation carries: how to show the new view and what to keep of the current one.
    /// </summary>
    public class ViewInfo
    {
        public NavigateViewInfo navigateViewInfo = new NavigateViewInfo();

        public CurrentViewInfo currentViewInfo = new CurrentViewInfo();
    }
}
