/*
 * Describes one notification service entry: its name, id, icon, popup settings and on/off option.
 * Assigning a different value to service_onoff_option logs the change and, for two specific
 * services, writes the new state to Vconf keys; assigning the same value does nothing.
 */
using System;
using Log = Com.Quavilor.TV.NotificationApp.NotiLogger;

namespace Com.Quavilor.TV.NotificationApp.Models
{
    public class ServiceInfo
    {
        public string service_name = string.Empty;
        public string service_name_sid = string.Empty;
        public string service_id = string.Empty;
        public string service_icon = string.Empty;
        public bool service_onoff_option
        { 
            get
            {
                return this.onoff_option;
            }
            set
            {
                // Only a real change logs and notifies, so setting the current value again writes
                // nothing to Vconf.
                if (this.onoff_option != value) 
                {
                    Log.Info(string.Format("service_name:{0}, service_id:{1}, service_onoff:{2}->{3}",this.service_name, this.service_id, this.onoff_option, value));
                    this.onoff_option = value;
                    NotifyServiceItemOptionChanged();
                }
            }
        }

        /// <summary>
        /// Stored as given and, within this class, not tied to onoff_option.
        /// </summary>
        public bool service_default_option = true;
        public bool service_show_popup = false;
        public string service_popup_name = string.Empty;

        private bool onoff_option = true;
        private readonly string SmartThings = "SmartThings";
        private readonly string BudsEasySwitch = "com.quavilor.tv.buds-scanner";

        /// <summary>
        /// The first service is matched by service_name and the second by service_id, so renaming
        /// either field's source changes which entries write to Vconf.
        /// </summary>
        private void NotifyServiceItemOptionChanged()
        {
            //Add switch button watching custom policy
            if (service_name.Equals(SmartThings))
            {
                if (onoff_option)
                {
                    // Stored as an integer: 1 when on, 0 when off.
                    Tizen.TV.System.Vconf.SetInt("memory/digitalbutler/noticenter/st_status", 1);
                }
                else
                {
                    Tizen.TV.System.Vconf.SetInt("memory/digitalbutler/noticenter/st_status", 0);
                }
                Log.Info(string.Format("{0} update onoff_option to {1}", SmartThings, onoff_option));
            }

            if (service_id.Equals(BudsEasySwitch))
            {
                // The key is named "do_not_show", so it stores the opposite of onoff_option.
                Tizen.TV.System.Vconf.SetBool("db/btapp/easy_switch_do_not_show", !onoff_option);
                Log.Info(string.Format("{0} update onoff_option to {1}", BudsEasySwitch, onoff_option));
            }
        }
    }
}
