/*
 * Calls the notification service's Run inside the test process with launch arguments as the OS
 * passes them, then checks the service registry and the posted notifications. The static
 * constructor sets the shared-folder variable, marks the box as reset and creates a fake installed
 * package before any test runs, because the service's databases live for the whole process. Run
 * resets the static first-boot flag and gives the main loop an empty input so it returns at once,
 * and Dispose stops the exit timer so the next main loop is not ended early.
 */
using System;
using System.IO;
using Com.Quavilor.TV.NotificationServiceApp;
using Tizen.Applications.Notifications;
using Tizen.TV.System.Information;
using Xunit;

namespace FrontEnd.Tests.NotificationService
{
    /// <summary>
    /// The notification service started as the OS starts it: Run with the launch request's extra data, the main loop
    /// reading an empty input. Its databases are process-wide, so every case is in this one class.
    /// </summary>
    [Collection("MainLoop")]
    public class NotificationServiceTests : IDisposable
    {
        static readonly string SharedDir = Path.Combine(Path.GetTempPath(), "noti-service-" + Guid.NewGuid().ToString("N"));
        static readonly string PackageDir;
        /// <summary>
        /// A new id per test process so the package folder and registry entries of an earlier run
        /// cannot match.
        /// </summary>
        static readonly string InstalledApp = "org.test.noti-sender-" + Guid.NewGuid().ToString("N");

        static NotificationServiceTests()
        {
            Environment.SetEnvironmentVariable("TZ_USER_SHARE", SharedDir);
            // The notification box was reset already: the service leaves the notifications and the settings as they are.
            SystemSettings.SetValueInt(SystemSettingsKey.NotificationBoxResetInternal, 1);
            // The OS makes this file once SMACK is ready; the service waits for it when it starts.
            if (!File.Exists("/tmp/smack_early_ready"))
            {
                File.WriteAllText("/tmp/smack_early_ready", "");
            }
            string packages = Environment.GetEnvironmentVariable("TV_PACKAGES_DIR");
            // Falls back to a tv-packages folder under the temp path when TV_PACKAGES_DIR is unset
            // or empty.
            PackageDir = Path.Combine(string.IsNullOrEmpty(packages) ? Path.Combine(Path.GetTempPath(), "tv-packages") : packages, InstalledApp);
            Directory.CreateDirectory(PackageDir);
            // Its label, Sender, is the name the first-boot test expects the service to take for
            // this app.
            File.WriteAllText(Path.Combine(PackageDir, "package.ini"), "type=tpk\nlabel=Sender\nicon=sender.png\n");
        }

        static NotificationServiceApp Run(params string[] launch)
        {
            // FirstBoot is static and a test sets it true, so it is cleared before each run.
            NotificationServiceApp.FirstBoot = false;
            var app = new NotificationServiceApp();
            // An empty input ends the main loop straight away, so Run returns once the launch
            // request is handled.
            Console.SetIn(new StringReader(""));
            app.Run(launch);
            return app;
        }

        public void Dispose()
        {
            NotificationServiceApp.FirstBoot = false;
            // Stops the service's exit timer, which would otherwise end a later main loop.
            NotificationServiceApp.ExitApp();
        }

        [Fact]
        public void FirstBootRegistersListedServicesAndDropsThoseNotInstalled()
        {
            // Listed by id only, with no settings row, while the next service has a row but no
            // installed package.
            ServiceManager.AddServiceId(InstalledApp);
            ServiceManager.AddService(new ServiceInfo { service_id = "org.test.removed-app" });

            Run("firstboot=true");

            Assert.True(NotificationServiceApp.FirstBoot);
            Assert.Equal("Sender", ServiceManager.GetService(InstalledApp).service_name);
            Assert.False(ServiceManager.IsExistService("org.test.removed-app"));
        }

        [Fact]
        public void DataControlRequestRegistersTheServiceWithItsDefaultOption()
        {
            Run("__OSP_LAUNCH_TYPE__=datacontrol",
                "__OSP_DATACONTROL_DATA__={\"service_id\":\"org.test.dc\",\"service_name\":\"It's DC\",\"service_default_option\":false}");

            ServiceInfo service = ServiceManager.GetService("org.test.dc");
            Assert.Equal("It's DC", service.service_name);
            Assert.False(service.service_onoff_option);
        }

        [Fact]
        public void OnOffUpdateSwitchesEachChangedService()
        {
            ServiceManager.AddService(new ServiceInfo { service_id = "org.test.a" });
            ServiceManager.AddService(new ServiceInfo { service_id = "org.test.b" });

            // Each changed_serviceN argument names one service, and both named services end up
            // off.
            Run("update_onoff_option=2", "changed_service0=org.test.a", "changed_service1=org.test.b");

            Assert.False(ServiceManager.GetOnOffOption("org.test.a"));
            Assert.False(ServiceManager.GetOnOffOption("org.test.b"));
        }

        [Fact]
        public void AppIdRegistersAnInstalledAppOnly()
        {
            Run("appid=" + InstalledApp);
            // Registration needs a package folder, which only InstalledApp has.
            Run("appid=org.test.not-installed");

            Assert.True(ServiceManager.IsExistService(InstalledApp));
            Assert.False(ServiceManager.IsExistService("org.test.not-installed"));
        }

        [Fact]
        public void PushMessageIsParsedAndPosted()
        {
            var app = Run();

            app.OnReceiveNotification("{\"tag\":\"push-1\",\"title\":\"Hello\",\"message\":\"From the push\",\"icon\":\"/x/icon.png\"}");

            Notification posted = NotificationManager.Load("push-1");
            Assert.Equal("Hello", posted.Title);
            Assert.Equal("From the push", posted.Content);
            Assert.Equal("/x/icon.png", posted.Icon);
        }

        [Fact]
        public void PushMessagesNotShownAreNotPosted()
        {
            var app = Run();
            ServiceManager.AddService(new ServiceInfo { service_id = "org.test.off", service_default_option = false });

            // Malformed JSON, an unknown message type, a service whose default option is off, an
            // unregistered service, and a message during first boot: none of these may be posted.
            app.OnReceiveNotification("{\"tag\":\"bad\",\"title\":");
            app.OnReceiveNotification("{\"tag\":\"unknown-type\",\"title\":\"T\",\"message_type\":\"Spam\"}");
            app.OnReceiveNotification("{\"tag\":\"service-off\",\"title\":\"T\",\"service_id\":\"org.test.off\"}");
            app.OnReceiveNotification("{\"tag\":\"service-unknown\",\"title\":\"T\",\"service_id\":\"org.test.none\"}");
            NotificationServiceApp.FirstBoot = true;
            app.OnReceiveNotification("{\"tag\":\"first-boot\",\"title\":\"T\"}");

            foreach (string tag in new[] { "bad", "unknown-type", "service-off", "service-unknown", "first-boot" })
            {
                // Loading a tag that was never posted throws ArgumentException, which is how each
                // refusal is checked.
                Assert.Throws<ArgumentException>(() => NotificationManager.Load(tag));
            }
        }

        [Fact]
        public void ImagesOfNotificationsGoneAreDeletedWhenTheServiceEnds()
        {
            var app = Run();
            string kept = Path.Combine(SharedDir, "kept.png");
            string gone = Path.Combine(SharedDir, "gone.png");
            File.WriteAllText(kept, "");
            File.WriteAllText(gone, "");
            app.OnReceiveNotification("{\"tag\":\"kept\",\"title\":\"T\",\"icon\":\"" + kept + "\"}");
            app.OnReceiveNotification("{\"tag\":\"gone\",\"title\":\"T\",\"thumbnail\":\"" + gone + "\"}");
            // Removes the notification that refers to the thumbnail, leaving only the icon's image
            // in use.
            NotificationManager.Delete(NotificationManager.Load("gone"));

            // By the time this run, which ends as soon as it starts, returns, images of
            // notifications no longer posted are deleted and those still in use stay.
            Run();

            Assert.True(File.Exists(kept));
            Assert.False(File.Exists(gone));
        }
    }
}
