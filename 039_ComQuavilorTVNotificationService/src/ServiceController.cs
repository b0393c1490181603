using Tizen.Applications;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// Registers the services that may send notifications: a service is an installed app, named by its app id.
    /// </summary>
    static class ServiceController
    {
        /// <summary>
        /// After the user agreed to the disclaimer: the service ids listed before (service_list) without settings
        /// yet get them, with their app's name and icon.
        /// </summary>
        public static void RegisterServiceByDisclaimerAgree()
        {
            var serviceIds = ServiceDB.Instance.GetServiceIdList();
            if (serviceIds == null)
            {
                return;
            }

            foreach (string serviceId in serviceIds)
            {
                if (!ServiceManager.IsExistService(serviceId))
                {
                    RegisterServiceByWas(serviceId);
                }
            }
        }

        /// <summary>Removes the services whose app is no longer installed.</summary>
        public static void VerifyService()
        {
            var services = ServiceManager.GetServicesList();
            if (services == null)
            {
                return;
            }

            foreach (ServiceInfo service in services)
            {
                if (ApplicationManager.GetInstalledApplication(service.service_id) == null)
                {
                    ComUtil.LOGI("not installed:" + service.service_id);
                    ServiceManager.DeleteService(service.service_id);
                }
            }
        }

        /// <summary>Registers the installed app (from the app store, WAS) as a service; an app not installed is not.</summary>
        public static void RegisterServiceByWas(string appId)
        {
            ApplicationInfo app = ApplicationManager.GetInstalledApplication(appId);
            if (app == null)
            {
                ComUtil.LOGE("not installed:" + appId);
                return;
            }

            ServiceManager.AddService(new ServiceInfo()
            {
                service_id = appId,
                service_name = app.Label,
                service_icon = app.IconPath,
            });
        }
    }
}
