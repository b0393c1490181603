using Tizen.NUI;
using Tizen.NUI.Components;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Popup Preset PPopupBasicRight02.
    /// </summary>
    public class PPopupBasicRight02 : PPopupBasicRight01
    {
        /// <summary>
        /// Initializes new instance of PPopupBasicRight02 class.
        /// </summary>
        public PPopupBasicRight02() : base()
        {
            Initialize();
        }//End of Constructor

        private void Initialize()
        {
            UpdateRootLayoutSize();
            HideTitle();
        }//End of Initialize

        private void UpdateRootLayoutSize()
        {
            if (RootLayout == null)
            {
                return;
            }

            // These fixed sizes replace the root sizes set by PPopupBasicRight01. The height can
            // grow from 82 to 89.
            RootLayout.UnitSizeWidth = 121;
            RootLayout.UnitSizeHeight = 82;
            RootLayout.MinimumUnitSize = new UnitSize(121, 82);
            RootLayout.MaximumUnitSize = new UnitSize(121, 89);
        }//End of UpdateRootLayoutSize

        private void HideTitle()
        {
            // PPopupBasicRight02 does not use title area.
            Title?.Hide();
        }//End of HideTitle



    }//End of PPopupBasicRight02
}// End of Namesapce
