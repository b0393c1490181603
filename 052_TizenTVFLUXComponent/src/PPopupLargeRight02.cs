using Tizen.TV.FLUX;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIControl.Tts;
using static Tizen.TV.FLUX.Component.Constant;
using static Tizen.TV.FLUX.RequestUtility;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// <para>
    ///  # A PPopupLargeRight02 is Preset Popup built based on PPopupLargeRight01.<br/>
    /// </para>
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    /// <seealso cref="PPopupExLargeRight01"/>
    /// <seealso cref="PPopupExLargeRight02"/>
    public class PPopupLargeRight02 : PPopupLargeRight01
    {
        /// <summary>
        /// <para>
        /// # Creates an instance of PPopupLargeRight02.
        /// </para>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public PPopupLargeRight02()
        {
            Initialize();
        }

        /// <summary>
        /// This keeps the PPopupLargeRight01 layout and only hides the title. If Title is absent,
        /// nothing happens.
        /// </summary>
        private void Initialize()
        {
            Title?.Hide();
        }
    }
}
