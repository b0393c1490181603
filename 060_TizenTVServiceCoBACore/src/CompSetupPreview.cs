/*
 * Represents one setup preview tile: it works out which setup flow its instance ID refers to,
 * builds one element from that flow's preview data, and launches the disclaimer for that flow when
 * selected. The launch type, action type, application and payload fields are filled by
 * CheckLauncherType, which runs in SetID and again on every selection, so a launch uses the data
 * read at that moment.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core.Util;

namespace Tizen.TV.Service.CoBA.Core
{
    class CompSetupPreview : Component
    {
        public const string CLASS_ID = "s/setup.layer.preview";
        Disclaimer.LaunchType launchType;
        Dictionary<string, string> uiData = null;
        string actionType = "";
        string application = null;
        Dictionary<string, string> payload = null;

        public CompSetupPreview(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            SetID(InstanceID);
        }

        /// <summary>
        /// The IDs "SETUPTV" and "TNCAGREE", in any case, map straight to TV or Smart Hub setup.
        /// Any other ID reads preview and action data from WebAppSetup, and an action type of "TV"
        /// or "SMARTHUB" then replaces OtherSetup. For example, an ID "Foo" with action "TV" ends
        /// as TvSetup.
        /// </summary>
        void CheckLauncherType()
        {
            // Check SettingTV and TnCAgree, if there are other setup layers
            if (!InstanceID.ToUpperInvariant().Equals("SETUPTV") 
                && !InstanceID.ToUpperInvariant().Equals("TNCAGREE"))
            {
                FSLogger.DebugC("==========> Other Setup");
                launchType = Disclaimer.LaunchType.OtherSetup;
                uiData = WebAppSetup.GetInstance().WebAppSetupPreviewData(InstanceID);
                WebAppSetup.GetInstance().WebAppSetupActionData(InstanceID, out actionType, out application, out payload);
            }
            if (InstanceID.ToUpperInvariant().Equals("SETUPTV")
                || actionType.Equals("TV"))
            {
                launchType = Disclaimer.LaunchType.TvSetup;
            }
            else if (InstanceID.ToUpperInvariant().Equals("TNCAGREE")
                || actionType.Equals("SMARTHUB"))
            {
                launchType = Disclaimer.LaunchType.SmartHubSetup;
            }
        }

        public override void SetID(string instanceID)
        {
            base.SetID(instanceID);

            FSLogger.DebugC("instanceID:%s1", instanceID);
            CheckLauncherType();
            // uiData is set only for IDs other than the two built-in ones, so those two give their
            // element a null preview map.
            Elements = new Element[]
            {
                new CompSetupPreviewElement(this, uiData)
            };
            CurrentElement = Elements[0];
        }

        /// <inheritdoc/>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);

            CheckLauncherType();
            Singleton<Disclaimer>.GetInstance().Launch(launchType, actionType, application, payload);
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSetupPreview(parent, instanceId);
        }
    }
}
