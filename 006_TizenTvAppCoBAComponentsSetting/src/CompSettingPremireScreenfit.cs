/*
 * Defines a screen-fit accelerator tile that, when selected, reports the selection and opens the
 * projector setting app at its visual-guide page. Its single PremireScreenfitElement is built in
 * the constructor, or, when useCache is set, on the first UpdateByOnShow, which then clears
 * useCache. The element carries three enabled menu entries, for projector settings, screen
 * adjustment and focus, each launching its own destination.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingPremireScreenfit : CompSettingAcceleratorBase
    {
        public static readonly string CLASS_ID = "s/setting.layer.premire_screenfit";

        public CompSettingPremireScreenfit(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC("CompSettingPremireScreenfit");
            if (!useCache)
            {
                Elements = new Element[1] { new PremireScreenfitElement(this) };
                CurrentElement = Elements[0];
            }
        }
        ~CompSettingPremireScreenfit()
        {
        }
     
        /// <summary>Create UI Component instance factory method</summary>
        /// <param parent="parent">Parent component</param>
        /// <param instanceId="domId">DOM ID</param>
        public static Component Alloc(Component parent, string instanceId)
        {
            FSLogger.DebugC("CompSettingPremireScreenfit Alloc");
            return new CompSettingPremireScreenfit(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_SCREEN_FIT";
        }

        public override void OnSelected(Element element)
        {
            FSLogger.DebugC("CompSettingPremireScreenfit OnSelected");
            base.OnSelected(element);
            // The lock serializes the report and launch per instance; any exception is logged and
            // not rethrown.
            lock (this)
            {
                try
                {
                    KPIManager.SendSelect(this);
                    ProjectorCommon.LaunchProjectorSetting("visual-guide");
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }
        public override string AcceleratorInfo()
        {
            return "PR";
        }

        public override bool WantToMaintainLastFocus()
        {
            // Focus stays on this tile only when ProjectorCommon reports a return from the
            // projector setting app.
            return ProjectorCommon.IsReturnFromProjectorSetting();
        }

        public override void UpdateByOnShow()
        {
            if (useCache)
            {
                Elements = new Element[1] { new PremireScreenfitElement(this) };
                CurrentElement = Elements[0];
                UpdateElements();

                UpdateItem();
            }

            // Set false on every show, so the rebuild above happens at most once per instance.
            useCache = false;
            base.UpdateByOnShow();
        }
    }

    sealed class PremireScreenfitElement : SettingAcceleratorElementBase
    {
        public PremireScreenfitElement(Entity parent) : base(parent)
        {
            // The list order here is the order of the entries in the submenu.
            Menu = new List<MenuItem>() { new ProjectorSettingsMenuItem(this, true), new ScreenAdjustmentMenuItem(this, true), new FocusMenuItem(this, true) };
        }

        public override void Update()
        {
            UIJson = PremireScreenfit.Data();
            base.Update();
        }
    }
}
