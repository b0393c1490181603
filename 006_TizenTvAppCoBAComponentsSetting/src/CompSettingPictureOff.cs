/*
 * Defines a picture-off accelerator tile whose selection reports the choice and asks deviced to
 * enter the SCREEN_DIMMING power state. Its single PictureOffElement is built in the constructor,
 * or, when useCache is set, on the first UpdateByOnShow, which then clears useCache. The element
 * has no menu and takes its UIJson from ResourcePictureOff.
 */
using Tizen.TV.System;
using Tizen.TV.System.Manager;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingPictureOff : CompSettingAcceleratorBase
    {
        public static readonly string CLASS_ID = "s/setting.layer.luxo_pictureoff";

        public CompSettingPictureOff(Component parent, string instanceId)
            : base(parent, CLASS_ID, instanceId)
        {
            FSLogger.DebugC("CompSettingPictureOff");
            if (!useCache)
            {
                Elements = new Element[1] { new PictureOffElement(this) };
                CurrentElement = Elements[0];
            }
        }
        ~CompSettingPictureOff()
        {
        }
     
        /// <summary>Create UI Component instance factory method</summary>
        /// <param parent="parent">Parent component</param>
        /// <param instanceId="domId">DOM ID</param>
        public static Component Alloc(Component parent, string instanceId)
        {
            FSLogger.DebugC("CompSettingPictureOff Alloc");
            return new CompSettingPictureOff(parent, instanceId);
        }

        public override string VoiceSelectCommandSid()
        {
            return "COM_SID_PICTURE_OFF";
        }
        public override void OnSelected(Element element)
        {
            FSLogger.DebugC("CompSettingPictureOff OnSelected");
            base.OnSelected(element);
            KPIManager.SendSelect(this);
            // No lock or try block surrounds this call, so an exception from deviced propagates to
            // the caller.
            Deviced.DevicePowerSetState(PowerState.SCREEN_DIMMING, 1);
        }
        public override string AcceleratorInfo()
        {
            return "LX_PO";
        }
        public override void UpdateByOnShow()
        {
            if (useCache)
            {
                // Cached instances skipped this in the constructor, so the element is first built
                // on show.
                Elements = new Element[1] { new PictureOffElement(this) };
                CurrentElement = Elements[0];
                UpdateElements();

                UpdateItem();
            }

            useCache = false;
            base.UpdateByOnShow();
        }
    }

    sealed class PictureOffElement : SettingAcceleratorElementBase
    {
        /// <summary>
        /// Sets no Menu list, so this tile offers no submenu entries.
        /// </summary>
        public PictureOffElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            UIJson = ResourcePictureOff.Data();
            base.Update();
        }
    }
}
