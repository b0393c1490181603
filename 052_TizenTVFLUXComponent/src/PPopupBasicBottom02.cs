using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.NUI.Accessibility;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Popup Preset PPopupBasicBottom02.
    /// </summary>
    public class PPopupBasicBottom02 : PPopupBasicBottom01
    {
        /// <summary>
        /// Popup Preset PPopupBasicBottom02.
        /// </summary>
        public PPopupBasicBottom02() : base()
        {
            Initialize();
        }//End of Constructor

        /// <summary>
        /// Reuses the bottom layout unchanged and only hides the title. Message and custom content
        /// keep their places.
        /// </summary>
        private void Initialize()
        {
            // Level3.1-1 Title
            Title?.Hide();
        }//End of Initialize



    }//End of  PPopupBasicBottom02
}// End of Namesapce
