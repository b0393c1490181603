/*
 * Builds and keeps the parts of an image tile: a frame root layout, a main image, a text tile for
 * the main info, and a padded additional area. That area lazily gets a check box, an info tray and
 * up to three extra slots. The constructor builds the root layout, image and area through
 * Initialize, but only the root layout enters the element tree. Derived constructors place the
 * others and record tree indexes in ElementName, which the lazy getters and the
 * CreateAdditionalInfo methods read later. Created parts are held both in fields and in the
 * elements collection or element tree, and Destroy clears the fields.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Additional Area Info -> Check Box, Info Tray
    /// </summary>
    public class ImageTilePreset : PresetBase
    {
        /// <summary>
        /// These keys are shared by ElementName lookups and AddToElementTree names. The check box
        /// and info tray getters read their tree index under these keys, and AdditionalArea is
        /// found again through GetElement(ADDITIONALAREA).
        /// </summary>
        internal string CHECKBOX = "CheckBox";
        internal string INFOTRAY = "InfoTray";
        internal string ADDITIONALAREA = "AdditionalArea";

        internal Layout RootLayout = null;
        internal ImageBox MainImage = null;
        internal TextTileBase MainInfo = null;
        internal Layout AdditionalArea = null;
        internal ComponentBase AdditionalInfo2 = null;
        internal ComponentBase AdditionalInfo3 = null;
        internal ComponentBase AdditionalInfo4 = null;
        /// <summary>
        /// Alignments and unit heights below are read only when the matching part is created.
        /// Changing them before the first CreateAdditionalInfoElement call or InfoTray read takes
        /// effect; changing them afterwards does not.
        /// </summary>
        internal Aligns AdditionalInfo3ItemAlign = Aligns.BottomLeft;
        internal Aligns AdditionalInfo4ItemAlign = Aligns.BottomRight;
        /// <summary>
        /// Field initializers run before the constructor body, so Initialize copies these defaults
        /// of 1 into AdditionalArea. A subclass that changes them in its own constructor runs after
        /// Initialize, so it has to set AdditionalArea.LayoutParam.Padding directly instead.
        /// </summary>
        internal int AdditionalAreaPaddingLeft = 1;
        internal int AdditionalAreaPaddingRight = 1;
        internal int AdditionalAreaPaddingTop = 1;
        internal int AdditionalAreaPaddingBottom = 1;
        internal int AdditionalInfo1UnitHeight = 4;
        internal int AdditionalInfo3UnitHeight = 5;
        internal int AdditionalInfo4UnitHeight = 5;
        /// <summary>
        /// These are the backing fields for the lazily built CheckBox and InfoTray properties, and
        /// null means not yet built.
        /// </summary>
        private CheckBox checkBox = null;
        private InfoTray infoTray = null;

        /// <summary>
        /// ImageTilePreset Constructor
        /// </summary>
        public ImageTilePreset()
        {
            // Base constructors and all field initializers have already run here, so the padding
            // and height fields hold their defaults when Initialize reads them.
            FluxLogger.InfoP($" Start");
            //Base Setting
            ThemeBackgroundColorPreset = "CP_Plane220";
            Initialize();
            FluxLogger.InfoP($" End");
        }

        /// <summary>
        /// This is a Emit Function to create InfoTray
        /// </summary>
        /// <param name="name"> Info Tray name. </param>
        /// <param name="presetName"> Preset name of created by EmitFactory. </param>
        /// <returns> created InfoTray. </returns>
        public InfoTray CreateInfoTray(string name, string presetName)
        {
            FluxLogger.InfoP($" Start ");
            // The tray is stored in elements under its name, replacing any earlier entry with that
            // name. It is not added to a layout or to the element tree here.
            var obj = new InfoTray(presetName) { Name = name };
            elements[name] = obj;
            FluxLogger.InfoP($" End");
            return obj;
        }

        /// <summary>
        /// This is a update UI plate background color for Normal state.
        /// </summary>
        /// <param name="treeName">Tree name</param>
        /// <param name="planeColor">Plane color</param>
        public void UpdateUIPlatePlaneColorForNormalState(string treeName, Color planeColor)
        {
            // Only a UIPlate stored under treeName is changed; any other element type makes the
            // call do nothing.
            if (elements[treeName] is UIPlate uiPlate)
            {
                FluxLogger.InfoP($" Start ");

                // The same color is written for the normal, selected and disabled states, checked
                // or not, so switching among these six does not change the plate's background.
                uiPlate.UpdateStateProperty(StateUtility.Normal, "BackgroundPlaneColor", planeColor);
                uiPlate.UpdateStateProperty(StateUtility.Selected, "BackgroundPlaneColor", planeColor);
                uiPlate.UpdateStateProperty(StateUtility.Disabled, "BackgroundPlaneColor", planeColor);
                uiPlate.UpdateStateProperty(StateUtility.NormalChecked, "BackgroundPlaneColor", planeColor);
                uiPlate.UpdateStateProperty(StateUtility.SelectedChecked, "BackgroundPlaneColor", planeColor);
                uiPlate.UpdateStateProperty(StateUtility.DisabledChecked, "BackgroundPlaneColor", planeColor);

                FluxLogger.InfoP($" End");
            }
        }

        /// <summary>
        /// This is a Emit Function to create CheckBox
        /// </summary>
        /// <param name="name"> Check Box name. </param>
        /// <param name="presetName"> Preset name of created by EmitFactory.  default ="C_CheckBox_01" </param>
        public void CreateCheckBox(string name, string presetName = "C_CheckBox_01")
        {
            FluxLogger.InfoP($" Start ");
            // The created check box is not returned here, so callers reach it through elements by
            // name.
            CreateCheckBoxInternal(name, presetName);
            FluxLogger.InfoP($" End");
        }

        /// <summary>
        /// This is a Emit Function for creating TextTile
        /// </summary>
        public TextTileBase CreateTextTile(string treeIndex, string presetName, int height)
        {
            FluxLogger.InfoP($" Start ");
            // This replaces MainInfo with a new tile and adds it under the name TextTile only.
            // CreateMainInfo also records treeIndex under the MainInfo key of ElementName.
            CreateMainInfo(treeIndex, presetName, height);
            AddToElementTree(treeIndex, MainInfo, "TextTile");
            FluxLogger.InfoP($" End");
            return MainInfo;
        }

        internal CheckBox CreateCheckBoxInternal(string name, string presetName = "C_CheckBox_01")
        {
            FluxLogger.InfoP($" Start ");
            // Unlike the CheckBox property, this does not set the checkBox field, add the box to
            // the additional area or put it in the element tree. It only stores it in elements,
            // overwriting an entry with the same name.
            var obj = new CheckBox(presetName, false) { Name = name };
            elements[name] = obj;
            FluxLogger.InfoP($" End");
            return obj;
        }

        internal override void Destroy()
        {
            // Base cleanup runs first while the references are still set. Afterwards the lazy
            // CheckBox and InfoTray getters would build new instances if read again.
            base.Destroy();
            RootLayout = null;
            MainImage = null;
            MainInfo = null;
            AdditionalArea = null;
            AdditionalInfo2 = null;
            AdditionalInfo3 = null;
            AdditionalInfo4 = null;
            checkBox = null;
            infoTray = null;
        }

        internal CheckBox CheckBox
        {
            get
            {
                // On first read this builds a 5 by 5 unit check box with pressed state on and adds
                // it to the element named by ADDITIONALAREA when one exists. It then gives the box
                // the dim and pressed opacities and enters it in the tree at the index ElementName
                // holds under the CheckBox key.
                if (checkBox == null)
                {
                    FluxLogger.InfoP($" Start ");
                    checkBox = new CheckBox("C_CheckBox_01", false)
                    {
                        UnitSizeWidth = 5,
                        UnitSizeHeight = 5,
                        PressedStateEnabled = true,
                    };
                    (GetElement(ADDITIONALAREA))?.Add(checkBox);

                    StateUtility.UpdateDisabledOpacityValue(checkBox, Constant.OPACITY_DIM);
                    StateUtility.UpdatePressedOpacityValue(checkBox, Constant.OPACITY_PRESSED_65);

                    AddToElementTree(ElementName[CHECKBOX], checkBox, CHECKBOX);
                    FluxLogger.InfoP($" End");
                }
                return checkBox;
            }
        }

        /// <summary>
        /// Returns the field without building it, so it stays null until CheckBox has been read
        /// once, letting callers test for a check box without creating one.
        /// </summary>
        internal CheckBox CheckBoxObj => checkBox;

        internal InfoTray InfoTray
        {
            get
            {
                // Same lazy pattern as CheckBox, with the tray height taken from
                // AdditionalInfo1UnitHeight at the moment of first read, which is 4 unless
                // changed.
                if (infoTray == null)
                {
                    FluxLogger.InfoP($" Start ");
                    infoTray = new InfoTray("C_InfoTray_01")
                    {
                        UnitSizeHeight = AdditionalInfo1UnitHeight,
                        PressedStateEnabled = true,
                    };
                    (GetElement(ADDITIONALAREA))?.Add(infoTray);

                    StateUtility.UpdateDisabledOpacityValue(infoTray, Constant.OPACITY_DIM);
                    StateUtility.UpdatePressedOpacityValue(infoTray, Constant.OPACITY_PRESSED_65);

                    AddToElementTree(ElementName[INFOTRAY], infoTray, INFOTRAY);
                    FluxLogger.InfoP($" End");
                }
                return infoTray;
            }
        }

        /// <summary>
        /// Picks the text tile class by substring of presetName, checked in the order SingleLine,
        /// DoubleLine, TripleLine. For example, C_TextTileSingleLine_02 gives a TextTileSingleLine
        /// and C_TextTileDoubleLine_01 a TextTileDoubleLine. A name with none of these throws
        /// before MainInfo is assigned, so the previous tile stays, and a null name fails at
        /// Contains. The tile is not added to the tree or to a layout here.
        /// </summary>
        internal void CreateMainInfo(string treeIndex, string presetName, int unitHeight)
        {
            FluxLogger.InfoP($" Start ");
            if (presetName.Contains("SingleLine"))
            {
                MainInfo = new TextTileSingleLine(presetName, false);
            }
            else if (presetName.Contains("DoubleLine"))
            {
                MainInfo = new TextTileDoubleLine(presetName, false);
            }
            else if (presetName.Contains("TripleLine"))
            {
                MainInfo = new TextTileTripleLine(presetName, false);
            }
            else
            {
                throw new ArgumentNullException("TextTile is null due to its presetName(" + presetName + ") is illegal!");
            }
            // The tile is display only, with no check box, no common stroke view and no focus, and
            // the four input kinds below are turned off.
            MainInfo.UnitSizeHeight = unitHeight;
            MainInfo.CheckBoxVisibility = false;
            MainInfo.enableCommonStrokeView = false;
            MainInfo.Focusable = false;
            // Only the last two vector components get the default radius and the first two are 0,
            // so just two corners of the tile are rounded.
            Utility.SetUnitCornerRadius(MainInfo, new Vector4(0.0f, 0.0f, Utility.GetUnitCornerRadiusSize(Constant.CORNER_RADIUS_DEFAULT_TYPE), Utility.GetUnitCornerRadiusSize(Constant.CORNER_RADIUS_DEFAULT_TYPE)));

            MainInfo.InputEnabler["Tap"] = false;
            MainInfo.InputEnabler["Touch"] = false;
            MainInfo.InputEnabler["Hover"] = false;
            MainInfo.InputEnabler["TouchLongPress"] = false;

            // Records where MainInfo sits in the tree so later lookups by the MainInfo key find
            // it, but the caller still has to add the tile with AddToElementTree.
            ElementName["MainInfo"] = treeIndex;
            FluxLogger.InfoP($" End");
        }

        /// <summary>
        /// Builds the named part once. A name other than AdditionalInfo2, 3 or 4, or a part already
        /// built, returns null rather than the existing component. For example, the first call with
        /// AdditionalInfo2 returns a new 15 by 15 component and a second call returns null.
        /// </summary>
        internal ComponentBase CreateAdditionalInfoElement(string eName)
        {
            if (eName == "AdditionalInfo2" && AdditionalInfo2 == null)
            {
                return CreateAdditionalInfo2();
            }
            else if (eName == "AdditionalInfo3" && AdditionalInfo3 == null)
            {
                return CreateAdditionalInfo3();
            }
            else if (eName == "AdditionalInfo4" && AdditionalInfo4 == null)
            {
                return CreateAdditionalInfo4();
            }
            else
                return null;
        }

        /// <summary>
        /// This empty hook is called by CreateAdditionalInfo3 before it checks AdditionalInfo3, so
        /// an override can assign that field itself and have its own component returned.
        /// </summary>
        internal virtual void CreatePagination()
        {
            //Override
        }

        private ComponentBase CreateAdditionalInfo2()
        {
            FluxLogger.InfoP($" Start ");
            // This is a fixed 15 by 15 unit component centered in the area. Its tree index comes
            // from ElementName under AdditionalInfo2, which has to have been recorded earlier.
            AdditionalInfo2 = new ComponentBase() { UnitSizeWidth = 15, UnitSizeHeight = 15 };
            AdditionalInfo2.LayoutParam.ItemAlign = Aligns.Center;
            AdditionalArea.Add(AdditionalInfo2);
            AdditionalArea.UpdateLayout();
            AddToElementTree(ElementName["AdditionalInfo2"], AdditionalInfo2, "AdditionalInfo2");
            FluxLogger.InfoP($" End");

            return AdditionalInfo2;
        }

        private ComponentBase CreateAdditionalInfo3()
        {
            FluxLogger.InfoP($" Start ");
            CreatePagination();

            // An override of CreatePagination set the field, so no default component is built or
            // added.
            if (AdditionalInfo3 != null)
            {
                FluxLogger.InfoP($" End");
                return AdditionalInfo3;
            }

            // Height and alignment come from the fields at this moment, by default 5 units and
            // bottom left.
            AdditionalInfo3 = new ComponentBase() { UnitSizeHeight = AdditionalInfo3UnitHeight };
            AdditionalInfo3.LayoutParam.ItemAlign = AdditionalInfo3ItemAlign;
            AdditionalArea.Add(AdditionalInfo3);
            AddToElementTree(ElementName["AdditionalInfo3"], AdditionalInfo3, "AdditionalInfo3");
            FluxLogger.InfoP($" End");
            return AdditionalInfo3;
        }

        private ComponentBase CreateAdditionalInfo4()
        {
            FluxLogger.InfoP($" Start ");

            // The default is 5 units high and aligned bottom right, both read from fields when
            // this runs.
            AdditionalInfo4 = new ComponentBase() { UnitSizeHeight = AdditionalInfo4UnitHeight };
            AdditionalInfo4.LayoutParam.ItemAlign = AdditionalInfo4ItemAlign;
            AdditionalArea.Add(AdditionalInfo4);
            AddToElementTree(ElementName["AdditionalInfo4"], AdditionalInfo4, "AdditionalInfo4");
            FluxLogger.InfoP($" End");

            return AdditionalInfo4;
        }

        private void Initialize()
        {
            FluxLogger.InfoP($" Start ");
            // Only the root layout enters the tree here, at index 1; MainImage and AdditionalArea
            // are built but left for subclasses to place.
            RootLayout = new Layout(LayoutTypes.Frame);
            AddToElementTree("1", RootLayout, "RootLayout");

            // The image reacts to press and uses the shared disabled and pressed opacity values
            // along with the default corner radius.
            MainImage = new ImageBox() { PressedStateEnabled = true };
            Utility.SetUnitCornerRadius(MainImage, Utility.GetUnitCornerRadiusSize(Constant.CORNER_RADIUS_DEFAULT_TYPE));

            StateUtility.UpdateDisabledOpacityValue(MainImage, Constant.OPACITY_DIM);
            StateUtility.UpdatePressedOpacityValue(MainImage, Constant.OPACITY_PRESSED_65);

            // The area uses a frame layout with padding copied from the four padding fields and
            // with right-to-left layout turned off.
            AdditionalArea = new Layout(LayoutTypes.Frame);
            AdditionalArea.LayoutParam.Padding.Top = AdditionalAreaPaddingTop;
            AdditionalArea.LayoutParam.Padding.Bottom = AdditionalAreaPaddingBottom;
            AdditionalArea.LayoutParam.Padding.Left = AdditionalAreaPaddingLeft;
            AdditionalArea.LayoutParam.Padding.Right = AdditionalAreaPaddingRight;
            AdditionalArea.LayoutParam.EnableRTL = false;
            FluxLogger.InfoP($" End ");
        }
    }
}
