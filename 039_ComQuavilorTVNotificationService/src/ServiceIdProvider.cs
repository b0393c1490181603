using System.Text.Json;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    /// <summary>
    /// The service information that other apps hand to the service (data control) or change (the settings' on/off
    /// options).
    /// </summary>
    class ServiceIdProvider
    {
        public static ServiceIdProvider Instance { get; } = new ServiceIdProvider();

        /// <summary>
        /// A service's information from a data-control request: the JSON object of <see cref="ServiceInfo"/>'s fields
        /// (the service_info columns); the service is registered.
        /// </summary>
        public void AddServiceInfoProvider(string data)
        {
            ServiceInfo service;
            try
            {
                service = JsonSerializer.Deserialize<ServiceInfo>(data, new JsonSerializerOptions { IncludeFields = true });
            }
            catch (JsonException e)
            {
                ComUtil.LOGE("failed to parse service info: " + e.Message);
                return;
            }

            if (service == null || string.IsNullOrEmpty(service.service_id))
            {
                ComUtil.LOGE("no service id");
                return;
            }

            ServiceManager.AddService(service);
        }

        /// <summary>Launched for a data-control request: the service database is opened, its tables ready.</summary>
        public void LoadServiceInfoProvider()
        {
            var services = ServiceManager.GetServicesList();
            ComUtil.LOGI("services:" + (services == null ? "none" : services.Count.ToString()));
        }

        /// <summary>The on/off option of the service was switched in the settings: it is switched here too.</summary>
        public void UpdateServiceInfoProvider(string serviceId)
        {
            if (!ServiceManager.IsExistService(serviceId))
            {
                ComUtil.LOGE("not registered:" + serviceId);
                return;
            }

            bool option = !ServiceManager.GetOnOffOption(serviceId);
            ServiceManager.UpdateItem(serviceId, "service_onoff_option", ServiceManager.BooleanToString(option));
        }
    }
}
