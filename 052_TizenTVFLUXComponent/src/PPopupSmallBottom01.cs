/*
 * Builds a small, fixed-width bottom popup on top of PopupPresetBase. Initialize sizes the root,
 * the info area and the message, then makes sure a custom layout and a button layout exist,
 * creating each only when the base did not. It registers them at 1-2-3 and 1-2-4, both hidden, and
 * hides the title last. UpdateButtonProperties sizes each button and files it under 1-2-4 by
 * index, and SetComponentProperty gives the component the same 89-wide bounds as RootLayout.
 */
using Tizen.TV.FLUX;
using Tizen.NUI;
using Tizen.TV.UIControl.Tts;
using static Tizen.TV.FLUX.Component.Constant;
using static Tizen.TV.FLUX.RequestUtility;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// <para>
    ///  # A PPopupSmallBottom01 is Preset Popup built based on PopupPresetBase and used for Popup feature.<br/>
    /// </para>
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    /// <seealso cref="PPopupLargeBottom01"/>
    /// <seealso cref="PPopupLargeBottom02"/>
    public class PPopupSmallBottom01 : PopupPresetBase
    {
        /// <summary>
        /// These are the upper height bounds read by UpdateMessageSize and CreateCustom.
        /// </summary>
        internal int MessageMaxHeight = 73;            // 58 + 15
        internal int CustomMaxHeight = 73;
        /// <summary>
        /// <para>
        /// # Creates an instance of PPopupSmallBottom01.
        /// </para>
        /// </summary>
        /// <since_tizen> 9 </since_tizen> 
        public PPopupSmallBottom01() : base()
        {
            Initialize();
        }

        internal override void SetComponentProperty(Component component)
        {
            base.SetComponentProperty(component);

            // Width is locked at 89 because min and max are equal; height starts at 39 and can
            // reach 87.
            component.UnitSizeWidth = 89;
            component.UnitSizeHeight = 39;

            component.MinimumUnitSize = new UnitSize(89, 39);
            component.MaximumUnitSize = new UnitSize(89, 87);
        }

        private void Initialize()
        {
            UpdateRootLayoutSize();
            UpdateInfoAreaProperty();
            UpdateMessageSize();
            CreateCustom();
            CreateButtonLayout();

            Title.Hide();
        }

        private void UpdateRootLayoutSize()
        {
            if (RootLayout == null) return;

            RootLayout.UnitSizeWidth = 89;
            RootLayout.UnitSizeHeight = 39;
            RootLayout.MinimumUnitSize = new UnitSize(89, 39);
            RootLayout.MaximumUnitSize = new UnitSize(89, 87);
        }

        private void UpdateInfoAreaProperty()
        {
            if (InfoArea == null) return;

            // Padding of 6 on each side leaves 89 - 6 - 6 = 77 units of width, the width given to
            // Message and Custom below.
            InfoArea.LayoutParam.Padding = new Padding()
            {
                Left = 6, Right = 6, Top = 7, Bottom = 7
            };
            InfoArea.LayoutParam.ItemGap = 3;
        }

        private void UpdateMessageSize()
        {
            if (Message == null) return;

            // The message starts at 12 units high and may grow to MessageMaxHeight, while its
            // width stays at 77.
            Message.UnitSizeHeight = 12;

            Message.MinimumUnitSize = new UnitSize(77, 12);
            Message.MaximumUnitSize = new UnitSize(77, MessageMaxHeight);
            Message.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
        }

        private void CreateCustom()
        {
            // A Custom created by the base is reused; a new vertical flex layout is made only when
            // none exists.
            if (Custom == null)
            {
                Custom = new Layout(LayoutTypes.FlexV);
            }

            Custom.ThemeBackgroundColorChip = "CC_BG9100";

            Custom.UnitSizeHeight = 16;

            Custom.MinimumUnitSize = new UnitSize(77, 16);
            Custom.MaximumUnitSize = new UnitSize(77, CustomMaxHeight);
            Custom.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

            // The corners use the radius size for the default corner type.
            Utility.SetUnitCornerRadius(Custom, Utility.GetUnitCornerRadiusSize(Constant.CORNER_RADIUS_DEFAULT_TYPE));

            // Custom starts hidden; PPopupLargeBottom01 shows it again.
            Custom.Hide();

            // Custom is registered at 1-2-3 under the name Custom, whether it was just created or
            // inherited.
            AddToElementTree("1-2-3", Custom, "Custom");
        }

        private void CreateButtonLayout()
        {
            if (ButtonLayout == null)
            {
                ButtonLayout = new Layout(LayoutTypes.Linear);
            }
            // The button row has a fixed 10-unit height and full width, aligned bottom-centre with
            // 1 unit of top padding.
            ButtonLayout.UnitSizeHeight = 10;
            ButtonLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            ButtonLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            ButtonLayout.LayoutParam.Align = Aligns.BottomCenter;
            ButtonLayout.LayoutParam.Padding = new Padding()
            {
                Top = 1
            };
            // The button row starts hidden and is registered at 1-2-4, the prefix that
            // UpdateButtonProperties uses for button ids.
            ButtonLayout.Hide();

            AddToElementTree("1-2-4", ButtonLayout, "Buttons");
        }

        internal override void UpdateButtonProperties(ButtonBasicText buttonText, int index)
        {
            // Index 0 yields 1-2-4-0, tying each button id to the ButtonLayout id.
            string autoNaviDivId = "1-2-4-" + index.ToString();

            buttonText.Name = autoNaviDivId;

            if (buttonText.GetElement("Label") is TextBox label)
            {
                label.IsTextEnlarge = false;
            }

            // Buttons have a fixed height of 9, and their width may shrink from 45 to 19.
            buttonText.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            buttonText.UnitSizeWidth = 45;
            buttonText.UnitSizeHeight = 9;
            buttonText.MaximumUnitSize = new UnitSize(45, 9);
            buttonText.MinimumUnitSize = new UnitSize(19, 9);

            AddToPopupElementTree(autoNaviDivId, buttonText, "Button" + index.ToString());
        }
    }
}
