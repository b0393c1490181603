/*
 * Hands back layouts as strings in number and option pairs, nine pairs in all, one of them a
 * default pair. Most getters take no input. The TV viewer option getter depends on a SourceKind,
 * the installed-app number getter on a web-app flag, and both multi-view getters on an app string.
 */
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.Core.Infrastructures
{
    public interface ILaunchRequestLayoutManager
    {
        string GetTvViewerNumberLayout();
        string GetTvViewerOptionLayout(SourceKind sourceKind);
        string GetEpgNumberLayout();
        string GetEpgOptionLayout();
        string GetCecNumberLayout();
        string GetCecOptionLayout();
        string GetMbrNumberLayout();
        string GetMbrOptionLayout();
        string GetChannelMgrNumberLayout();
        string GetChannelMgrOptionLayout();
        string GetInstalledAppNumberLayout(bool isWebApp);
        string GetInstalledAppOptionLayout();
        string GetPVRPlayerNumberLayout();
        string GetPVRPlayerOptionLayout();
        string GetDefaultNumberLayout();
        string GetDefaultOptionLayout();
        string GetMultiViewNumberLayout(string app);
        string GetMultiViewOptionLayout(string app);
    }
}
