/*
 * Holds one service's fields as public members; text defaults to empty, the default and on/off
 * flags to true, and the popup flag to false.
 */
namespace Com.Quavilor.TV.NotificationServiceApp
{
    public class ServiceInfo
    {
        public string service_name = string.Empty;
        public string service_name_sid = string.Empty;
        public string service_id = string.Empty;
        public string service_icon = string.Empty;
        public bool service_default_option = true;
        public bool service_onoff_option = true;
        public bool service_show_popup = false;
        public string service_popup_name = string.Empty;
    }
}
