/*
 * Makes the extra-large bottom popup without a title and gives the title's height and gap to the
 * Custom area's limits.
 */
using Tizen.NUI;
using Tizen.NUI.Components;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Popup Preset PPopupExLargeBottom02.
    /// </summary>
    public class PPopupExLargeBottom02 : PPopupExLargeBottom01
    {
        /// <summary>
        /// PPopupExLargeBottom02.
        /// </summary>
        public PPopupExLargeBottom02() : base()
        {
            Initialize();
        }

        private void Initialize()
        {
            HideTitle();
            UpdateCustomMinMaxSize();
        }

        private void HideTitle()
        {
            Title?.Hide();
        }

        private void UpdateCustomMinMaxSize()
        {
            if (Custom == null)
            {
                return;
            }

            // The title height plus one gap is 9 + 3 = 12. Custom's landscape range moves from
            // 64-98 to 76-110, and the portrait maximum from 144 to 156. The fields change in
            // place, so each further call adds another 12.
            int titleTotalHeight = TitleHeight + InfoAreaItemGap;

            CustomMinHeightInLandscapeMode += titleTotalHeight;
            CustomMaxHeightInLandscapeMode += titleTotalHeight;
            CustomMaxHeightInPortraitMode += titleTotalHeight;

            Custom.MinimumUnitSize = new UnitSize(
                RootLayoutMinWidth - InfoAreaPaddingLeft - InfoAreaPaddingRight,
                CustomMinHeightInLandscapeMode);
            Custom.MaximumUnitSize = new UnitSize(
                RootLayoutMaxWidth - InfoAreaPaddingLeft - InfoAreaPaddingRight,
                CustomMaxHeightInLandscapeMode);
        }
    }
}
