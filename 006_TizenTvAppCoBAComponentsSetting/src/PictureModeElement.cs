/*
 * Builds the picture-mode accelerator element and, for the two AI customization UI types, its four
 * submenu items. Update gathers the UI JSON from the UI type, the shared HdrType, the dim flag and
 * the calibration status of the element's picture mode, and then rebuilds the menu. Selecting an
 * item records a KPI event and launches the custom-picture app with that item's mode string.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal sealed class PictureModeElement : SettingAcceleratorElementBase
    {
        private ResourcePictureMode.UIType uiType;
        /// <summary>
        /// Dim is stored as the inverse of enable. A change only reaches UIJson on the next Update.
        /// </summary>
        private bool flagDim = false;
        private PictureModeCommon.PictureMode pictureMode;

        public PictureModeElement(Tizen.TV.Service.CoBA.Core.Component parent, ResourcePictureMode.UIType type, bool enable, PictureModeCommon.PictureMode pictureMode)
                                                                                                                                   : base(parent)
        {
            uiType = type;
            flagDim = !enable;
            this.pictureMode = pictureMode;
        }

        public override void Update()
        {
            ResourcePictureMode.HdrType hdrType = PictureModeCommon.HdrType;
            // The values read here are the last ones stored by PictureModeCommon.UpdateHdrType and
            // UpdateCallibrate. Those need to run first for the JSON to be current.
            base.UIJson = ResourcePictureMode.Data(uiType, hdrType, flagDim, PictureModeCommon.FlagCallibrate(pictureMode));

            // The menu is rebuilt on every Update, so earlier item instances are dropped.
            GenerateMenu();
            base.Update();
        }

        private void GenerateMenu()
        {
            base.Menu = new List<MenuItem>();

            switch (uiType)
            {
                case ResourcePictureMode.UIType.AI_PICTURE_CUSTOMIZE:
                case ResourcePictureMode.UIType.AI_PICTURE_HDR_CUSTOMIZE:
                    base.Menu.Add(new AICustomizationModeMenuItem(this, AICustomizationModeMenuItem.Type.Sport));
                    base.Menu.Add(new AICustomizationModeMenuItem(this, AICustomizationModeMenuItem.Type.Movie));
                    base.Menu.Add(new AICustomizationModeMenuItem(this, AICustomizationModeMenuItem.Type.General));
                    base.Menu.Add(new AICustomizationModeMenuItem(this, AICustomizationModeMenuItem.Type.Reset));
                    break;
                default:
                    // Every other UI type ends with Menu set to null rather than an empty list,
                    // which is why UpdateEnable checks for null.
                    base.Menu = null;
                    break;
            }
        }

        public override void UpdateEnable(bool enable)
        {
            if (Menu != null)
            {
                // This refreshes the item titles only. The new dim state is not pushed into UIJson
                // until Update runs.
                foreach (MenuItem menu in Menu)
                    menu.Update();
            }
            flagDim = !enable;
        }
    }

    public sealed class AICustomizationModeMenuItem : CompSettingMenuBase
    {
        private Tizen.TV.Service.CoBA.BPI.Element parent;
        private Type type;

        public enum Type
        {
            Sport,
            Movie,
            General,
            Reset,
        }

        public AICustomizationModeMenuItem(Tizen.TV.Service.CoBA.BPI.Element parent, Type type)
        {
            this.parent = parent;
            // Every item shares the same ID, so the four items are told apart only by their type
            // and title.
            base.ID = "PictureModeSetting";
            base.SelectLoadingTime = 20;
            this.type = type;
        }

        public override void Update()
        {
            SetTitle(this.type);
        }

        private void SetTitle(Type type)
        {
            switch (type)
            {
                case Type.Sport:
                    base.Title = ResourcePictureMode.Text(ResourcePictureMode.TextType.Sport);
                    break;
                case Type.Movie:
                    base.Title = ResourcePictureMode.Text(ResourcePictureMode.TextType.Movie);
                    break;
                case Type.General:
                    base.Title = ResourcePictureMode.Text(ResourcePictureMode.TextType.General);
                    break;
                case Type.Reset:
                    base.Title = ResourcePictureMode.Text(ResourcePictureMode.TextType.AIPictureResetMenuTitle);
                    break;
            }
        }

        public override void OnSelected()
        {
            base.OnSelected();
            // The KPI event is sent before the app launch, so it is recorded even if launching
            // fails.
            Tizen.TV.Service.CoBA.Core.KPIManager.SendMenuSelect(this, parent);
            SetCustomPicture(type);
        }

        private void SetCustomPicture(Type type)
        {
            switch (type)
            {
                case Type.Sport:
                    PictureModeCommon.LaunchCustomPicture(PictureModeCommon.CUSTOM_PICTURE_SPORT);
                    break;
                case Type.Movie:
                    PictureModeCommon.LaunchCustomPicture(PictureModeCommon.CUSTOM_PICTURE_MOVIE);
                    break;
                case Type.General:
                    PictureModeCommon.LaunchCustomPicture(PictureModeCommon.CUSTOM_PICTURE_GENERAL);
                    break;
                // Reset uses the initial mode, the same one SetCustomPicture uses when setup has
                // not been done.
                case Type.Reset:
                    PictureModeCommon.LaunchCustomPicture(PictureModeCommon.CUSTOM_PICTURE_INITIAL);
                    break;
            }
        }
    }
}
