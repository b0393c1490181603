/*
 * Turns the basic right-side popup into a larger preset. Initialize sizes RootLayout, the title,
 * the message, the custom area, the button layout and the element registered as 1-2-3, which gets
 * a 149-wide, shared-height box. UpdateButtonProperties is the per-button hook: it names each
 * button by a position id under 1-2-3-2 and registers it. SetComponentProperty mirrors the root
 * bounds onto the component.
 */
using Tizen.TV.FLUX;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIControl.Tts;
using static Tizen.TV.FLUX.Component.Constant;
using static Tizen.TV.FLUX.RequestUtility;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// <para>
    ///  # A PPopupLargeRight01 is Preset Popup built based on PPopupBasicRight01.<br/>
    /// </para>
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    /// <seealso cref="PPopupExLargeRight01"/>
    /// <seealso cref="PPopupLargeRight02"/>
    public class PPopupLargeRight01 : PPopupBasicRight01
    {
        /// <summary>
        /// <para>
        /// # Creates an instance of PPopupLargeRight01.
        /// </para>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public PPopupLargeRight01()
        {
            Initialize();
        }

        internal override void UpdateButtonProperties(ButtonBasicText buttonText, int index)
        {
            // The id encodes the button's position: index 1 gives 1-2-3-2-1. The same string
            // becomes the element name and the tree key.
            string autoNaviDivId = "1-2-3-2-" + index.ToString();

            buttonText.Name = autoNaviDivId;

            // Text enlargement is turned off only when the Label element is a TextBox; any other
            // label type is left alone.
            if (buttonText.GetElement("Label") is TextBox label)
            {
                label.IsTextEnlarge = false;
            }
            // Each button is 9 units high and 34 to 39 wide, matching the ButtonLayout width range
            // set in Initialize.
            buttonText.UnitSizeWidth = 39;
            buttonText.UnitSizeHeight = 9;
            buttonText.MinimumUnitSize = new UnitSize(34, 9);
            buttonText.MaximumUnitSize = new UnitSize(39, 9);


            // The button is registered under its positional id and under the name Button plus the
            // index, for example Button0.
            AddToPopupElementTree(autoNaviDivId, buttonText, "Button" + index.ToString());
        }

        internal override void SetComponentProperty(Component component)
        {
            base.SetComponentProperty(component);

            component.UnitSizeWidth = 161;
            component.UnitSizeHeight = 97;

            component.MinimumUnitSize = new UnitSize(121, 97);
            component.MaximumUnitSize = new UnitSize(161, 109);
        }

        private void Initialize()
        {
            if (RootLayout != null)
            {
                RootLayout.MinimumUnitSize = new UnitSize(121, 97);
                RootLayout.MaximumUnitSize = new UnitSize(161, 109);
                // The root fills its parent's width, but its height is Reserved.
                RootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                RootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
            }

            if (Title != null)
            {
                Title.UnitSizeWidth = 149;
                Title.UnitSizeHeight = 9;
                // Extents run start, end, top, bottom, so this adds 2 units below the title only.
                Title.UnitPadding = new Extents(0, 0, 0, 2);
            }
            if (Message != null)
            {
                Message.UnitSizeWidth = 149;
                Message.UnitSizeHeight = 18;
                Message.MinimumUnitSize = new UnitSize(109, 18);
                Message.MaximumUnitSize = new UnitSize(149, 28);
            }

            // The block is skipped if 1-2-3 holds no Layout. Otherwise that element spans the
            // parent width with Shared height, starting at 52 units, the same start height given
            // to Custom and ButtonLayout.
            if (elements["1-2-3"] is Layout view1)
            {
                view1.UnitSizeWidth = 149;
                view1.UnitSizeHeight = 52;
                view1.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                view1.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Shared;
            }

            if (Custom != null)
            {
                // Custom shares width and fills its parent's height, ranging from 69 to 104 wide
                // and from 52 to 73 high.
                Custom.UnitSizeWidth = 104;
                Custom.UnitSizeHeight = 52;
                Custom.MinimumUnitSize = new UnitSize(69, 52);
                Custom.MaximumUnitSize = new UnitSize(104, 73);
                Custom.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
                Custom.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            }
            if (ButtonLayout != null)
            {
                // The button area ranges from 34 to 39 wide and from 52 to 73 high, the same
                // height range as Custom.
                ButtonLayout.UnitSizeWidth = 39;
                ButtonLayout.UnitSizeHeight = 52;
                ButtonLayout.MinimumUnitSize = new UnitSize(34, 52);
                ButtonLayout.MaximumUnitSize = new UnitSize(39, 73);
                ButtonLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            }
        }

    }
}
