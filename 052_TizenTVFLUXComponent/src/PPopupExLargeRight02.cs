/*
 * Derives a title-less variant of PPopupExLargeRight01. After the parent's constructor has laid
 * everything out, it hides the title and hands the title's height plus the info-area gap to the
 * custom and button areas. The extra height is added into the inherited size fields before the
 * min/max sizes are rebuilt, so those fields hold the enlarged values afterward.
 */
using Tizen.TV.FLUX;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// <para>
    /// # A PPopupExLargeRight02 is Preset Popup built based on PPopupExLargeRight01.<br/>
    /// </para>
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    /// <seealso cref="PPopupLargeRight01"/>
    /// <seealso cref="PPopupLargeRight02"/>
    public class PPopupExLargeRight02 : PPopupExLargeRight01
    {
        /// <summary>
        /// <para>
        /// # Creates an instance of PPopupExLargeRight02.
        /// </para>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public PPopupExLargeRight02()
        {
            Initialize();
        }

        private void Initialize()
        {
            HideTitle();

            // 9 + 3 = 12 units: the title height plus the item gap that followed the title.
            int additionalHeightByHideTitle = TitleHeight + InfoAreaItemGap;
            UpdateCustomMinMaxSize(additionalHeightByHideTitle);
            UpdateButtonLayoutMinMaxSize(additionalHeightByHideTitle);
        }

        private void HideTitle()
        {
            if (Title != null)
            {
                Title.Hide();
            }
        }

        private void UpdateCustomMinMaxSize(int additionalHeightByHideTitle)
        {
            if (Custom == null) return;

            // The fields are increased in place, so 77, 98 and 144 become 89, 110 and 156. They
            // change only when Custom exists, because the null check comes first.
            CustomMinHeightInLandscapeMode += additionalHeightByHideTitle;
            CustomMaxHeightInLandscapeMode += additionalHeightByHideTitle;
            CustomMaxHeightInPortraitMode += additionalHeightByHideTitle;

            Custom.MinimumUnitSize = new UnitSize(CustomWidthInPortraitMode, CustomMinHeightInLandscapeMode);
            Custom.MaximumUnitSize = new UnitSize(CustomWidthInLandscapeMode, CustomMaxHeightInPortraitMode);
        }

        private void UpdateButtonLayoutMinMaxSize(int additionalHeightByHideTitle)
        {
            if (ButtonLayout == null) return;

            // This is the same +12 shift for the button area, from 77, 98 and 144 to 89, 110 and
            // 156, keeping it in step with Custom.
            ButtonLayoutMinHeightInLandscapeMode += additionalHeightByHideTitle;
            ButtonLayoutMaxHeightInLandscapeMode += additionalHeightByHideTitle;
            ButtonLayoutMaxHeightInPortraitMode += additionalHeightByHideTitle;

            ButtonLayout.MinimumUnitSize = new UnitSize(ButtonLayoutWidthInPortraitMode, ButtonLayoutMinHeightInLandscapeMode);
            ButtonLayout.MaximumUnitSize = new UnitSize(ButtonLayoutWidthInLandscapeMode, ButtonLayoutMaxHeightInPortraitMode);
        }
    }
}
