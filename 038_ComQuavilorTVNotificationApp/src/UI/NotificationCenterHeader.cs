using System;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    /// <summary>
    /// The notification center's header: its title with the count of notifications, the delete-all icon and the
    /// settings icon (each executed raises its event).
    /// </summary>
    public class NotificationCenterHeader : Layout
    {
        public event Action DeleteIconClick;
        public event Action SettingIconClick;

        public ButtonBasicIcon deleteAllIcon;
        public ButtonBasicIcon settingIcon;
        private readonly TextBox title;
        private int notificationCount;

        public NotificationCenterHeader() : base(LayoutTypes.Linear)
        {
            Name = "NotificationCenterHeader";
            title = new TextBox("C_TextBoxSingleLine_01")
            {
                Name = "HeaderTitle",
                UnitSize = new UnitSize(40, 6),
                PointSize = Constant.T24,
            };
            Add(title);

            deleteAllIcon = new ButtonBasicIcon() { Name = "DeleteAllIcon", UnitSize = new UnitSize(6, 6) };
            deleteAllIcon.Execute += (s, e) => DeleteIconClick?.Invoke();
            Add(deleteAllIcon);

            settingIcon = new ButtonBasicIcon() { Name = "SettingIcon", UnitSize = new UnitSize(6, 6) };
            settingIcon.Execute += (s, e) => SettingIconClick?.Invoke();
            Add(settingIcon);

            NotificationCount = 0;
        }

        /// <summary>The count shown in the title (the notifications in the center).</summary>
        public int NotificationCount
        {
            get => notificationCount;
            set
            {
                notificationCount = value;
                title.Text = NotificationAppTextResources.Resources.COM_SID_VOICE_NOTIFICATION + " (" + value + ")";
            }
        }
    }
}
