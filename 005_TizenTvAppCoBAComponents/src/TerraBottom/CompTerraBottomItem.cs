/*
 * Defines the bottom-bar button item and the way its instance ID drives both rendering and
 * selection. Only the "UP" instance gets behaviour: its element shows an up-arrow focused icon and
 * a localized "move to top" label, and selecting it launches the csfs app with contentbrowser set
 * to "1". Any other instance ID renders a ButtonPreview with no icon and empty button text, and
 * selecting it does nothing beyond the base handling.
 */
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core.Util;
using Tizen.TV.UIFW.UIConfig;
using System.Collections.Generic;
using Tizen.TV.System.Config;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Tv.App.CoBA.Components.Home;

namespace Tizen.Tv.App.CoBA.Components.TerraBottom
{
    public class CompTerraBottomItem : Component
    {
        #region param
        public const string CLASS_ID = "s/terra.bottom.item";

        private static class BottemInstanceID
        {
            public const string UP = "UP";
        }
        #endregion

        #region override method
        public CompTerraBottomItem(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            this.Elements = new Element[] { new TerraBottomItemElement(this) };
            this.CurrentElement = this.Elements[0];
        }

        public override void OnSelected(Element element)
        {
            // The base handling runs before the launch, so framework selection logic completes
            // even when the launch follows.
            base.OnSelected(element);
            FSLogger.ErrorC("Select:: %s1 bottom", InstanceID);
            switch (InstanceID)
            {
                case BottemInstanceID.UP:
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param.Add("contentbrowser", "1");
                    // The parameter dictionary is passed to the launcher as key/value pairs; the
                    // third argument is false in every launch call here.
                    AppLauncher.LaunchApp("com.quavilor.tv.csfs", param, false);
                    break;
                default:
                    break;
            }
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompTerraBottomItem(parent, instanceId);
        }
        #endregion
    }


    public class TerraBottomItemElement : Element
    {
        public TerraBottomItemElement(Entity parent) : base(parent)
        {
        }
        ~TerraBottomItemElement()
        {
        }

        public override void Update()
        {
            // The parent is null here when it is not a CompTerraBottomItem, and Update then
            // returns without setting UIJson.
            CompTerraBottomItem component = Parent as CompTerraBottomItem;

            if (component == null)
            {
                FSLogger.ErrorC("Parent is null");
                return;
            }

            Dictionary<string, object> uiMap = new Dictionary<string, object>()
            {
                { "type", "ButtonPreview" }
            };
            string btnText = "";
            // Compares against the literal "UP" rather than BottemInstanceID.UP, so both must
            // change together to keep rendering and selection in step.
            if (component.InstanceID == "UP")
            {
                // The icon comes from the csfs package's resources, as a webp file on Tizen Lite
                // and an svg file otherwise. For example, on Lite the file name becomes
                // "home_i_icon_arrow_up.webp".
                uiMap.Add("focused_icon", ResourceUtility.GetResourcePath("com.quavilor.tv.csfs", "home_i_icon_arrow_up." + ((FSSystemProperty.IsTizenLite)?"webp":"svg")));
                // The text comes from ResourceDHCategory, which Factory prepares when the
                // components are registered.
                btnText = ResourceDHCategory.Text(ResourceDHCategory.TextType.TV_SID_EDEN_MOVE_TO_TOP);
            }
            Dictionary<string, object> extension = new Dictionary<string, object>()
            {
                { "btn_text", btnText }
            };
            uiMap.Add("extension", extension);
            UIJson = JsonMap.Serialize(uiMap);
        }
    }
}
