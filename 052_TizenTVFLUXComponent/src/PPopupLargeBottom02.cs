using Tizen.TV.FLUX;

using Constant = Tizen.TV.FLUX.Component.Constant;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// <para>
    /// # A PPopupLargeBottom02 is Preset Popup built based on PPopupLargeBottom01.<br/>
    /// </para>
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    /// <seealso cref="PPopupSmallBottom01"/>
    /// <seealso cref="PPopupLargeBottom01"/>
    public class PPopupLargeBottom02 : PPopupLargeBottom01
    {
        /// <summary>
        /// <para>
        /// # Creates an instance of PPopupLargeBottom02.
        /// </para>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public PPopupLargeBottom02()
        {
            Initialize();
        }

        /// <summary>
        /// This is the same layout as PPopupLargeBottom01, but without the title. If Title is
        /// absent, nothing happens.
        /// </summary>
        private void Initialize()
        {
            Title?.Hide();
        }
    }
}
