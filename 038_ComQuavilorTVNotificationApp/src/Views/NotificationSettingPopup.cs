using System.Collections.Generic;
using Com.Quavilor.TV.NotificationApp.Models;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Com.Quavilor.TV.NotificationApp.Views
{
    /// <summary>
    /// The notification settings popup: its title, a row per service of the notification service's database with its
    /// on/off switch (selecting the row switches it), the focus first on the row of the service named to focus; Back,
    /// Exit and its close button close it.
    /// </summary>
    internal class NotificationSettingPopup : NotificationView
    {
        private Layout popupLayout;
        private Layer popupLayer;
        private Layout serviceRows;
        private readonly List<ButtonBasicText> rows = new List<ButtonBasicText>();
        private readonly List<ServiceInfo> services = new List<ServiceInfo>();
        private ButtonBasicText closeButton;
        private string serviceNameToFocus;

        public NotificationSettingPopup() : base("SettingPopup", 0, false)
        {
        }

        /// <summary>The service whose row takes the focus first (null: the first row).</summary>
        public string ServiceNameToFocus
        {
            get => serviceNameToFocus;
            set
            {
                serviceNameToFocus = value;
                if (serviceRows != null)
                {
                    OnFocusGained();
                }
            }
        }

        public override View GetUIView() => popupLayout;

        public override void OnNotificationAdded(NotificationInfo info) { }
        public override void OnNotificationUpdated(NotificationInfo info) { }
        public override void OnNotificationDeleted(int uniqueID) { }

        public override void OnTimeOut()
        {
            Destroy();
        }

        public override void OnExitKeyReceived(string key)
        {
            Destroy();
        }

        protected override void OnCreate()
        {
            AppStatus.CurrentStatus = AppStatus.StatusValue.Setting;
            popupLayout = new Layout(LayoutTypes.FlexV) { Name = "SettingPopup" };
            popupLayout.Add(new TextBox("C_TextBoxSingleLine_01") { Name = "SettingTitle", Text = NotificationAppTextResources.Resources.COM_SID_VOICE_NOTIFICATION, UnitSize = new UnitSize(52, 6) });
            serviceRows = new Layout(LayoutTypes.FlexV) { Name = "SettingServices", LayoutParam = { HeightResizePolicy = ResizePolicyTypes.Wrap } };
            popupLayout.Add(serviceRows);
            AddServiceRows();
            closeButton = new ButtonBasicText("C_ButtonBasicText_01") { Name = "SettingClose", Text = NotificationAppTextResources.Resources.COM_SID_CLOSE, UnitSize = new UnitSize(20, 7) };
            closeButton.Execute += (s, e) => Destroy();
            popupLayout.Add(closeButton);
            // On a layer of its own over the app's views, so the arrows stay among its rows and buttons.
            popupLayer = new Layer();
            Window.Instance.AddLayer(popupLayer);
            popupLayer.Add(popupLayout);
            ViewManager.Instance.RegisterUsedKeys();
        }

        protected override void OnDestroy(object hint = null)
        {
            popupLayout?.UnparentAndDispose();
            popupLayout = null;
            if (popupLayer != null)
            {
                Window.Instance.RemoveLayer(popupLayer);
                popupLayer = null;
            }
            serviceRows = null;
            rows.Clear();
            services.Clear();
            closeButton = null;
            // With no view left under it the app goes back to waiting for its exit.
            if (ViewManager.Instance.ViewCount <= 1)
            {
                ViewManager.Instance.UnregisterUsedKeys();
                AppStatus.CurrentStatus = AppStatus.StatusValue.None;
                AppStatus.TryExitAfter(3);
            }
        }

        /// <summary>The services were registered or switched elsewhere: the rows are made again.</summary>
        protected override void OnUpdate()
        {
            foreach (var row in rows)
            {
                row.UnparentAndDispose();
            }
            rows.Clear();
            services.Clear();
            AddServiceRows();
            popupLayout.UpdateLayout();
            OnFocusGained();
        }

        protected override void OnFocusGained()
        {
            AppStatus.CurrentStatus = AppStatus.StatusValue.Setting;
            int index = services.FindIndex(service => service.service_name == serviceNameToFocus);
            View focus = rows.Count > 0 ? rows[index < 0 ? 0 : index] : closeButton;
            if (focus != null)
            {
                FocusManager.Instance.SetCurrentFocusView(focus);
            }
        }

        private void AddServiceRows()
        {
            foreach (ServiceInfo service in ServiceManager.GetServices())
            {
                var row = new ButtonBasicText("C_ButtonBasicText_01") { Name = "SettingService", UnitSize = new UnitSize(52, 7) };
                ShowSwitch(row, service);
                row.Execute += (s, e) =>
                {
                    bool on = !service.service_onoff_option;
                    if (ServiceManager.SetServiceOnOff(service.service_id, on))
                    {
                        service.service_onoff_option = on;
                        ShowSwitch(row, service);
                    }
                };
                rows.Add(row);
                services.Add(service);
                serviceRows.Add(row);
            }
        }

        /// <summary>The row's text: the service's name and its switch (checked: on).</summary>
        private static void ShowSwitch(ButtonBasicText row, ServiceInfo service)
        {
            row.Text = service.service_name + ": " + (service.service_onoff_option ? NotificationAppTextResources.Resources.COM_TV_SID_CHECKED : NotificationAppTextResources.Resources.COM_TV_SID_UNCHECKED_KR_UN);
        }
    }
}
