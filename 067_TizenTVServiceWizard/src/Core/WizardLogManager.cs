/*
 * Sends KPI event logs through the TV logger, holding them back until a disclaimer-agreement vconf
 * value is nonzero. Events that arrive while that value is zero or unreadable are queued in a
 * list. The constructor subscribes to changes of that key, and when a change reads as agreed, the
 * queue is replayed through AddEventLog and then cleared. SendKPILog forwards events only on TV
 * products. Sending is asynchronous, and its result callback only logs failures.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Logger;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System;
namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// Form Wizard LOG Manager
    /// </summary>
    internal class WizardLogManager : Singleton<WizardLogManager>
    {
        private const string DEFAULT_KPI_SERVICE_NAME = "23_tvpnp";
        private const string KEY_DEFAULT_DISCLAIMER_AGREE = "db/menu/smart_hub/homedatacontrol/defaultdisclaimeragree";
        /// <summary>
        /// Pending events are kept in arrival order until agreement and are cleared after each
        /// replay.
        /// </summary>
        private List<KpiData> KpiDataList = new List<KpiData>();

        /// <summary>
        /// Constructor LogManager
        /// </summary>
        public WizardLogManager()
        {
            FSLogger.Info("WizardLogManager");
            KpiDataList.Clear();
            // This subscription lets a later agreement change flush the queued events without
            // polling; the finalizer removes it.
            Vconf.NotifyKeyChanged(KEY_DEFAULT_DISCLAIMER_AGREE, DefaultDisclaimerAgreementChanged, nint.Zero);
        }

        /// <summary>
        /// Destructor LogManager
        /// </summary>
        ~WizardLogManager()
        {
            FSLogger.Info("~WizardLogManager");
            Vconf.IgnoreKeyChanged(KEY_DEFAULT_DISCLAIMER_AGREE, DefaultDisclaimerAgreementChanged);
        }

        /// <summary>
        /// Add KPILog Event
        /// </summary>
        /// <param name="kpiData">kpi log data</param>
        public bool AddEventLog(KpiData kpiData)
        {
            FSLogger.Info("AddEventLog");
            // An unreadable key counts as not agreed, so the event is queued rather than dropped,
            // and true is returned even though nothing has been sent yet.
            if (IsDefaultDisclaimerAgreed() == false)
            {
                KpiDataList.Add(kpiData);
                return true;
            }
            return AddEventLog(kpiData.event_name, kpiData.category_name, kpiData.value_string, kpiData.service_name);
        }

        /// <summary>
        /// Add KPILog Event
        /// </summary>
        /// <param name="event_name">event name</param>
        /// <param name="category_name">category name</param>
        /// <param name="value_string">value</param>
        /// <param name="service_name">service name</param>
        public bool AddEventLog(string event_name, string category_name, string value_string, string service_name)
        {
            FSLogger.Info("service:" + service_name + " Event:" + event_name + " Category:" + category_name + " Value:" + value_string);

            // A null or empty service name falls back to the default KPI service name.
            if (String.IsNullOrEmpty(service_name))
            {
                service_name = DEFAULT_KPI_SERVICE_NAME;
            }

            // The result arrives later in ErrorCodeReceived, so returning true only means the
            // request was issued.
            Logger.Logger.AddEventLogAsync(service_name, event_name, category_name, value_string, ErrorCodeReceived, nint.Zero);
            return true;
        }

        /// <summary>
        /// Error code received event callback.
        /// </summary>
        /// <param name="errorCode">error code</param>
        /// <param name="userData">user data</param>
        private void ErrorCodeReceived(int errorCode, nint userData)
        {
            FSLogger.Info("add event log sync:" + errorCode);
            if (errorCode != (int)ServiceErrorCode.SyncSucceed)
            {
                FSLogger.Error("Could not send event log");
            }
        }

        /// <summary>
        /// Check whether user agrees default disclaimer.
        /// </summary>
        private bool IsDefaultDisclaimerAgreed()
        {
            int value;
            // A nonzero return code means the read failed, and that case is treated as not agreed.
            int ret = Vconf.GetInt(KEY_DEFAULT_DISCLAIMER_AGREE, out value);
            if (ret != 0)
            {
                FSLogger.Error($"(r={ret} get defaultdisclaimeragree failed");
                return false;
            }
            FSLogger.Info($"defaultdisclaimeragree={value}");
            // Any nonzero value, for example 1, counts as agreed.
            return (value != 0);
        }

        /// <summary>
        /// Process the event when DefaultDisclaimerAgreed status Changed
        /// </summary>
        private void ProcessDefaultDisclaimerAgreementChanged()
        {
            FSLogger.Info("ProcessDefaultDisclaimerAgreementChanged");
            if (!IsDefaultDisclaimerAgreed())
            {
                FSLogger.Error("user doesn't agree default disclaimer!");
            }
            else
            {
                // Each queued event goes back through AddEventLog(KpiData), which checks agreement
                // again; because the check just passed, the event is sent instead of being queued
                // again.
                foreach (KpiData data in KpiDataList)
                {
                    AddEventLog(data);
                }
                KpiDataList.Clear();
            }
        }
        private void DefaultDisclaimerAgreementChanged(nint node, nint userData)
        {
            FSLogger.Info("DefaultDisclaimerAgreementChanged");
            ProcessDefaultDisclaimerAgreementChanged();
        }

        /// <summary>
        /// Sends KPILog only for TV
        /// </summary>
        /// <param name="kpiData">kpi log data</param>
        public bool SendKPILog(KpiData kpiData)
        {
            // For any product type other than TV, false is returned and the event is neither sent
            // nor queued.
            int product_type = Tizen.TV.System.Config.system_info.GetCustomInt("com.quavilor/featureconf/product.product_type");
            if (product_type == (int)ProductTypes.PRODUCT_TYPE_TV)
            {
                FSLogger.Info("LogManager add event log");
                return AddEventLog(kpiData);
            }
            else
            {
                FSLogger.Info("Not TV product. Not send tvpnp log");
                return false;
            }
        }
    }
}
