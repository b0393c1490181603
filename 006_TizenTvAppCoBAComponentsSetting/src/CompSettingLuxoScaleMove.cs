/*
 * Defines a scale-and-move accelerator tile that, when selected, reports the selection and opens
 * the projector setting app at its scale-move page. It has no enable gating: there is no vconf
 * listener and selection always proceeds to the launch. Its single LuxoScaleMoveElement is built
 * in the constructor, or, when useCache is set, on the first UpdateByOnShow, which then clears
 * useCache so later shows only run the base logic.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.System;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingLuxoScaleMove : CompSettingAcceleratorBase
    {
        public static readonly string CLASS_ID = "s/setting.layer.luxo_scalemove";

        public CompSettingLuxoScaleMove(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC("CompSettingLuxoScaleMove");
            if (!useCache)
            {
                Elements = new Element[1] { new LuxoScaleMoveElement(this) };
                CurrentElement = Elements[0];
            }
        }
        ~CompSettingLuxoScaleMove()
        {
        }
     
        /// <summary>Create UI Component instance factory method</summary>
        /// <param parent="parent">Parent component</param>
        /// <param instanceId="domId">DOM ID</param>
        public static Component Alloc(Component parent, string instanceId)
        {
            FSLogger.DebugC("CompSettingLuxoScaleMove Alloc");
            return new CompSettingLuxoScaleMove(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "PJT_SID_CBMAY_SCAME_MOVE_SCREEN";
        }
        public override void OnSelected(Element element)
        {
            FSLogger.DebugC("CompSettingLuxoScaleMove OnSelected");
            base.OnSelected(element);
            // The lock serializes the report and launch per instance; any exception is logged and
            // not rethrown.
            lock (this)
            {
                try
                {
                    KPIManager.SendSelect(this);
                    ProjectorCommon.LaunchProjectorSetting("scale-move");
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }
        public override string AcceleratorInfo()
        {
            return "LX_SM";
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
                // Builds the element here for cached instances, which skipped it in the
                // constructor.
                Elements = new Element[1] { new LuxoScaleMoveElement(this) };
                CurrentElement = Elements[0];
                UpdateElements();

                UpdateItem();
            }

            useCache = false;
            base.UpdateByOnShow();
        }
    }

    sealed class LuxoScaleMoveElement : SettingAcceleratorElementBase
    {
        public LuxoScaleMoveElement(Entity parent) : base(parent)
        {
            // The single menu entry opens the projector settings menu and is created enabled.
            Menu = new List<MenuItem>() { new ProjectorSettingsMenuItem(this, true) };
        }

        public override void Update()
        {
            UIJson = ResourceLuxoScaleMove.Data();
            base.Update();
        }
    }
}
