/*
 * Shows a setup preview entry whose visibility depends on two conditions from SourceManager and on
 * two config strings. The config strings are the service-provider flag and the provider setup
 * status. The constructor registers for both keys, reads their current values to seed the two
 * flags, and computes visibility. On a config change, OnChange updates the matching flag. It
 * recomputes visibility and refreshes the element and item only when that flag's value actually
 * changed. Selecting the entry launches the wizard app with type PROVIDER_RECOMMEND_SETUP, and
 * OnExit unregisters both keys.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public partial class CompOnNowSetupPreview : Component, IConfigStrListener
    {
        public const string CLASS_ID = "s/livetv.setup_layer.preview";

        /// <summary>
        /// Both flags start true, so the initial config reads in the constructor can only turn them
        /// off.
        /// </summary>
        private bool isServiceProviderOn { get; set; } = true;
        private bool isValidProviderSetupStatus { get; set; } = true;

        public CompOnNowSetupPreview(Component parent, string instanceID)
            : base(parent, CLASS_ID, instanceID)
        {
            Elements = new Element[]
            {
                new OnNowSetupPreviewElement(this)
            };

            CurrentElement = Elements[0];

            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.CfgCobaOspServiceProvider, this);
            FSConfigAdapter.GetInstance().RegisterConfigStrChanged(FSConfigAdapter.StrKey.CfgCobaLtvOspMcToOspSetupStatus, this);

            string serviceProvidervalue;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CfgCobaOspServiceProvider, out serviceProvidervalue);
            // The changed/unchanged results of these initial updates are ignored, because
            // UpdateSetUpVisible below runs unconditionally.
            UpdateServiceProvider(serviceProvidervalue);

            string providerSetupStatusvalue;
            FSConfigAdapter.GetInstance().GetConfigStr(FSConfigAdapter.StrKey.CfgCobaLtvOspMcToOspSetupStatus, out providerSetupStatusvalue);
            UpdateProviderSetupStatus(providerSetupStatusvalue);

            UpdateSetUpVisible();
        }

        public override void OnExit()
        {
            base.OnExit();
            FSLogger.DebugC(ID);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.CfgCobaOspServiceProvider, this);
            FSConfigAdapter.GetInstance().UnregisterConfigStrChanged(FSConfigAdapter.StrKey.CfgCobaLtvOspMcToOspSetupStatus, this);

        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompOnNowSetupPreview(parent, instanceId);
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            // The only data passed to the wizard is the type entry PROVIDER_RECOMMEND_SETUP.
            Dictionary<string, string> data = new Dictionary<string, string> { { "type", "PROVIDER_RECOMMEND_SETUP" } };
            AppLauncher.LaunchApp("org.tizen.wizard", data, false);
        }

        public void OnChange(FSConfigAdapter.StrKey key, string changedValue)
        {
            FSLogger.DebugC("%s1: %s2", FSLogger.GetEnumName(key), changedValue);

            switch (key)
            {
                case FSConfigAdapter.StrKey.CfgCobaOspServiceProvider:
                {
                    // The return value is true only on a flip, which prevents redundant refreshes
                    // when the same value is written again.
                    if (UpdateServiceProvider(changedValue))
                    {
                        UpdateSetUpVisible();
                        UpdateElements();
                        UpdateItem();
                    }
                    else
                    {
                        FSLogger.DebugC("isServiceProviderOn is not changed. isServiceProviderOn: %s1", isServiceProviderOn ? "T" : "F");
                    }
                    break;
                }
                case FSConfigAdapter.StrKey.CfgCobaLtvOspMcToOspSetupStatus:
                {
                    if (UpdateProviderSetupStatus(changedValue))
                    {
                        UpdateSetUpVisible();
                        UpdateElements();
                        UpdateItem();
                    }
                    else
                    {
                        FSLogger.DebugC("isValidProviderSetupStatus is not changed. isValidProviderSetupStatus: %s1", isValidProviderSetupStatus ? "T" : "F");
                    }
                    break;
                }
                default:
                    break;
            }
        }

        private void UpdateSetUpVisible()
        {
            // All four conditions must hold. For example, a provider value of "0" clears
            // isServiceProviderOn and hides the preview even when MBR is supported.
            if (SourceManager.GetInstance().IsMbrSupported()
                && SourceManager.GetInstance().HasProviderSetting()
                && isServiceProviderOn == true
                && isValidProviderSetupStatus == true)
            {
                base.Visible = true;
            }
            else
            {
                base.Visible = false;
            }
        }

        /// <summary>
        /// The service provider flag from its config value ("false" or "0" is off; no file gives the values); true when it changed.
        /// </summary>
        private bool UpdateServiceProvider(string serviceProvider)
        {
            bool oldValue = isServiceProviderOn;
            FSLogger.InfoC("serviceProvider: %s1", serviceProvider);
            // Only the exact strings "false" and "0" mean off. Any other value, including null,
            // "true" or "1", leaves the flag on.
            isServiceProviderOn = !(serviceProvider == "false" || serviceProvider == "0");
            return oldValue != isServiceProviderOn;
        }

        private bool UpdateProviderSetupStatus(string setupStatus)
        {
            bool oldValidStatus = isValidProviderSetupStatus;

            FSLogger.InfoC("setupStatus: %s1", setupStatus);

            switch (setupStatus)
            {
                // Only this exact status invalidates setup. Any other string, including null,
                // which a C# string switch sends to default, counts as valid.
                case "only_support_zipcode":
                    {
                        isValidProviderSetupStatus = false;
                        break;
                    }
                default:
                    {
                        isValidProviderSetupStatus = true;
                        break;
                    }
            }
            return (oldValidStatus != isValidProviderSetupStatus);
        }
    }

    public class OnNowSetupPreviewElement : Element
    {
        public OnNowSetupPreviewElement(Entity entity)
            : base(entity, null)
        {

        }

        public override void Update()
        {
            // The UI JSON comes entirely from ResourceSetupPreview. The element adds nothing of
            // its own.
            UIJson = ResourceSetupPreview.GenerateServiceProviderSetupPreview();
        }
    }
}
