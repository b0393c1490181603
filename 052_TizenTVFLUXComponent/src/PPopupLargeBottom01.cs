/*
 * Resizes the inherited bottom-aligned basic popup into a larger preset. SetComponentProperty and
 * Initialize apply the same root bounds, 121 to 161 wide and 97 to 109 high, to the component and
 * to its RootLayout. Initialize then gives the title, message, custom and button elements their
 * own unit sizes, each only if that element exists.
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
    /// # A PPopupLargeBottom01 is Preset Popup built based on PPopupBasicBottom01.<br/>
    /// </para>
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    /// <seealso cref="PPopupSmallBottom01"/>
    /// <seealso cref="PPopupLargeBottom02"/>
    public class PPopupLargeBottom01 : PPopupBasicBottom01
    {
        /// <summary>
        /// <para>
        /// # Creates an instance of PPopupLargeBottom01.
        /// </para>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public PPopupLargeBottom01()
        {
            Initialize();
        }

        internal override void SetComponentProperty(Component component)
        {
            // The base runs first, so these sizes take precedence over the ones the base class
            // assigns.
            base.SetComponentProperty(component);

            component.UnitSizeWidth = 161;
            component.UnitSizeHeight = 97;

            component.MinimumUnitSize = new UnitSize(121, 97);
            component.MaximumUnitSize = new UnitSize(161, 109);
        }

        private void Initialize()
        {
            // A missing RootLayout ends setup here, so no child element is resized either.
            if (RootLayout == null) return;

            RootLayout.MinimumUnitSize = new UnitSize(121, 97);
            RootLayout.MaximumUnitSize = new UnitSize(161, 109);
            RootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
            RootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;

            if (Title != null)
            {
                Title.UnitSizeWidth = 149;
                Title.UnitSizeHeight = 9;
            }
            if (Message != null)
            {
                Message.UnitSizeWidth = 149;
                Message.UnitSizeHeight = 18;
                // Message height may grow from 18 to 36 units while width stays between 109 and
                // 149.
                Message.MinimumUnitSize = new UnitSize(109, 18);
                Message.MaximumUnitSize = new UnitSize(149, 36);
            }
            if (Custom != null)
            {
                // With a minimum height of 0 and Shared height policy, the custom area is bounded
                // between 0 and 73 units high, starting at 41.
                Custom.UnitSizeHeight = 41;
                Custom.MinimumUnitSize = new UnitSize(109, 0);
                Custom.MaximumUnitSize = new UnitSize(149, 73);
                Custom.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Shared;
                // The custom area is shown here, overriding the hidden state set by
                // PPopupSmallBottom01 if it came from there.
                Custom.Show();
            }
            if (ButtonLayout != null)
            {
                ButtonLayout.UnitSizeWidth = 149;
                ButtonLayout.UnitSizeHeight = 10;
            }
        }
    }
}
