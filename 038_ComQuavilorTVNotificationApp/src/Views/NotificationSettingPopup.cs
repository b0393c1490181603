using Com.Quavilor.TV.NotificationApp.Models;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Com.Quavilor.TV.NotificationApp.Views
{
    /// <summary>
    /// The notification settings popup: its title and the service to focus first (a service's name); Back, Exit and
    /// its close button close it.
    /// </summary>
    internal class NotificationSettingPopup : NotificationView
    {
        private Layout popupLayout;
        private TextBox serviceText;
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
                if (serviceText != null)
                {
                    serviceText.Text = value ?? string.Empty;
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
            serviceText = new TextBox("C_TextBoxSingleLine_01") { Name = "SettingService", Text = serviceNameToFocus ?? string.Empty, UnitSize = new UnitSize(52, 6) };
            popupLayout.Add(serviceText);
            closeButton = new ButtonBasicText("C_ButtonBasicText_01") { Name = "SettingClose", Text = NotificationAppTextResources.Resources.COM_SID_CLOSE, UnitSize = new UnitSize(20, 7) };
            closeButton.Execute += (s, e) => Destroy();
            popupLayout.Add(closeButton);
            NotificationApp.Instance.RootView.Add(popupLayout);
            NotificationApp.Instance.RootView.UpdateLayout();
            ViewManager.Instance.RegisterUsedKeys();
        }

        protected override void OnDestroy(object hint = null)
        {
            popupLayout?.UnparentAndDispose();
            popupLayout = null;
            serviceText = null;
            closeButton = null;
            // With no view left under it the app goes back to waiting for its exit.
            if (ViewManager.Instance.ViewCount <= 1)
            {
                ViewManager.Instance.UnregisterUsedKeys();
                AppStatus.CurrentStatus = AppStatus.StatusValue.None;
                AppStatus.TryExitAfter(3);
            }
        }

        protected override void OnUpdate() { }

        protected override void OnFocusGained()
        {
            AppStatus.CurrentStatus = AppStatus.StatusValue.Setting;
            if (closeButton != null)
            {
                FocusManager.Instance.SetCurrentFocusView(closeButton);
            }
        }
    }
}
