using Tizen.Applications;
using Tizen.Applications.Notifications;

namespace Com.Quavilor.TV.NotificationApp.Tests
{
    /// <summary>The app's test requests (app controls <c>testtest</c>, <c>tomato</c>, <c>view=banner</c>): they post notifications.</summary>
    internal class Test
    {
        private static Test instance;

        public static Test Instance => instance ??= new Test();

        private int count;

        private void Post(string tag, string title, string content, string checkBox = null)
        {
            count++;
            NotificationManager.Post(new Notification
            {
                Tag = tag + count,
                Title = title,
                Content = content,
                CheckBox = checkBox != null,
                CheckedValue = checkBox == "true",
            });
        }

        public void SendDummyNotification()
        {
            Post("dummy", "Test notification " + (count + 1), "This is a test notification.");
        }

        public void TestVideoNotification()
        {
            Post("video", "Video notification " + (count + 1), "This notification carries no video here.");
        }

        public void TomatoTest()
        {
            Post("tomato", "Tomato", "Tomato test notification.");
        }

        /// <summary>Posts a notification with the request's "title" and "message" (defaults when absent) and, given
        /// "checkbox", a "don't show again" check box, checked when it is "true".</summary>
        public void SendBannerViewTestNotification(ReceivedAppControl appControl)
        {
            string title = null;
            string message = null;
            string checkBox = null;
            appControl?.ExtraData?.TryGet("title", out title);
            appControl?.ExtraData?.TryGet("message", out message);
            appControl?.ExtraData?.TryGet("checkbox", out checkBox);
            Post("banner", title ?? "Banner test", message ?? "Banner view type check.", checkBox);
        }
    }
}
