
/*
 * Builds the two OnNowSetupView previews that prompt the user to act. Each one has an empty title,
 * a localized message as its subtitle and a localized button label in ExtSetupPreview.btn_text,
 * and is serialized with ToJson.
 */
namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class ExtSetupPreview
    {
        public string btn_text { get; set; } = null;
    }

    public static class ResourceSetupPreview
    {
        public static string GenerateServiceProviderSetupPreview()
        {
            UIJson<ExtSetupPreview> json = new UIJson<ExtSetupPreview>("OnNowSetupView");
            json.title = "";
            json.subtitle = ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_HOME_CBAUG_SETUP_BREADCAST_LIVE_CH_HOME_SCREEN);
            json.extension.btn_text = ResourceLiveTV.Text(ResourceLiveTV.TextType.COM_STR_SETUP);
            return json.ToJson();
        }

        public static string GenerateTVPlusEnablePreview()
        {
            UIJson<ExtSetupPreview> json = new UIJson<ExtSetupPreview>("OnNowSetupView");
            json.title = "";
            json.subtitle = ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_HOME_CDNOV_QUAVILOR_TV_PLUS_HAS_BEEN_DISABLED_RESTORE_IT_TO_CONTINUE_ENJOYING_THE_FREE_STREAMING_TV_SERVICE);
            json.extension.btn_text = ResourceLiveTV.Text(ResourceLiveTV.TextType.TV_SID_BCW_CCNOV_RESTORE);
            // Only this preview sets select_loading_time explicitly to 0. The service provider
            // preview keeps the UIJson default.
            json.select_loading_time = 0;
            return json.ToJson();
        }
    }
}
