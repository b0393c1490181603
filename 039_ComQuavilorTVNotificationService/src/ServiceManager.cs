/*
 * Wraps ServiceDB.Instance with existence checks and logging, so callers can add, update, read and
 * delete services without touching SQL. Adding a service writes its id to service_list and its
 * details to service_info, each only when absent. For a service that already exists, it keeps the
 * stored on/off flag and replaces the other fields. Helper methods turn stored flag text into
 * bools and back.
 */
using System.Collections.Generic;

namespace Com.Quavilor.TV.NotificationServiceApp
{
    class ServiceManager
    {
        /// <summary>
        /// Returns true only when the id was absent before the insert; an id already listed gives
        /// false and causes no write.
        /// </summary>
        public static bool AddServiceId(string serviceId)
        {
            if (!ServiceDB.Instance.IsExistServiceId(serviceId))
            {
                ServiceDB.Instance.InsertServiceId(serviceId);
                ComUtil.LOGI("add " + serviceId);
                return true;
            }

            return false;
        }

        public static void AddService(ServiceInfo service)
        {
            if (!ServiceDB.Instance.IsExistServiceId(service.service_id))
            {
                ServiceDB.Instance.InsertServiceId(service.service_id);
                ComUtil.LOGI("add " + service.service_id);
            }
            else
            {
                ComUtil.LOGI(service.service_id + " already exists");
            }

            if (!ServiceDB.Instance.IsExistService(service.service_id))
            {
                // A new service starts with its on/off flag equal to its default flag.
                service.service_onoff_option = service.service_default_option;
                ServiceDB.Instance.InsertService(service);
                ComUtil.LOGI("add " + service.service_id);
            }
            else
            {
                // For a known service the stored flag wins over the incoming one: the passed
                // object is changed to hold it before all fields are rewritten.
                service.service_onoff_option = GetOnOffOption(service.service_id);
                UpdateService(service);
                ComUtil.LOGI(service.service_id + " already exists. service has been updated");
            }
        }

        public static void DeleteService(string serviceId)
        {
            // Nothing is removed unless service_info has the id, and then both the detail row and
            // the listed id are deleted. An id present only in service_list is left in place.
            if (ServiceDB.Instance.IsExistService(serviceId))
            {
                ComUtil.LOGI("delete service id:" + serviceId);
                ServiceDB.Instance.DeleteService(serviceId);
                ServiceDB.Instance.DeleteServiceId(serviceId);
            }
        }

        public static void UpdateService(ServiceInfo service)
        {
            ServiceDB.Instance.UpdateService(service);
            ComUtil.LOGI("update " + service.service_id);
        }

        public static void UpdateItem(string serviceId, string key, string newValue)
        {
            ServiceDB.Instance.UpdateItem(serviceId, key, newValue);
            ComUtil.LOGI("update " + serviceId);
        }

        /// <summary>
        /// Reads the flag column as text: a missing row, null or empty text gives false, and
        /// otherwise StringToBoolean decides.
        /// </summary>
        public static bool GetOnOffOption(string serviceId)
        {
            string option = ServiceDB.Instance.GetItem(serviceId, "service_onoff_option");
            if (string.IsNullOrEmpty(option))
            {
                return false;
            }

            ComUtil.LOGI("option:" + option);
            return StringToBoolean(option);
        }

        public static ServiceInfo GetService(string serviceId)
        {
            ComUtil.LOGI(serviceId ?? "");
            var service = ServiceDB.Instance.GetService(serviceId);
            if (service == null)
            {
                ComUtil.LOGE("not found");
            }
            return service;
        }

        public static List<ServiceInfo> GetServicesList()
        {
            return ServiceDB.Instance.GetServices();
        }

        public static bool IsExistService(string serviceId)
        {
            return ServiceDB.Instance.IsExistService(serviceId);
        }

        /// <summary>
        /// Same rule as ServiceDB.StringToBool: only text starting with Tr or tr is true.
        /// </summary>
        public static bool StringToBoolean(string option)
        {
            return (option != null && (option.StartsWith("Tr") || option.StartsWith("tr")));
        }

        public static string BooleanToString(bool option)
        {
            return option == true ? "true" : "false";
        }

        /// <summary>
        /// Lowercases True and False and returns any other text unchanged; value must not be null,
        /// because Equals is called on it.
        /// </summary>
        public static string StringToStringBoolean(string value)
        {
            if (value.Equals("True") || value.Equals("true"))
            {
                return "true";
            }
            else if (value.Equals("False") || value.Equals("false"))
            {
                return "false";
            }
            return value;
        }

        public static string GetItem(string serviceId, string key)
        {
            string value = ServiceDB.Instance.GetItem(serviceId, key);
            ComUtil.LOGI("get " + serviceId + ". key:" + key + ", value:" + value);

            return value;
        }
    }
}
