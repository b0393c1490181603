/*
 * Turns the large bottom popup into an extra-large variant whose sizes come from instance fields
 * instead of shared constants. The constructor runs after every base constructor has finished. It
 * then applies the fields in turn to the root, info area, title, message, Custom area and button
 * row, skipping any part that is null. Message and Custom widths are derived from the root limits
 * minus the info-area padding. SetComponentProperty applies the same root sizes to any component
 * handed to it, and PPopupExLargeBottom02 adjusts the Custom fields afterwards.
 */
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.NUI.Accessibility;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Popup Preset PPopupExLargeBottom01.
    /// </summary>
    public class PPopupExLargeBottom01 : PPopupLargeBottom01
    {
        /// <summary>
        /// The root ranges from 121 to 192 units wide and 122 to 168 high. Field initializers run
        /// before any base constructor, so these values already exist while base constructors run.
        /// </summary>
        internal int RootLayoutMaxWidth = 192;
        internal int RootLayoutMaxHeight = 168;
        internal int RootLayoutMinWidth = 121;
        internal int RootLayoutMinHeight = 122;

        /// <summary>
        /// These are the same padding and gap values the base popup gives its info area; here they
        /// also set the width limits below.
        /// </summary>
        internal int InfoAreaPaddingLeft = 6;
        internal int InfoAreaPaddingRight = 6;
        internal int InfoAreaPaddingTop = 5;
        internal int InfoAreaPaddingBottom = 7;
        internal int InfoAreaItemGap = 3;

        internal int TitleHeight = 9;

        internal int MessageHeightInLandscapeMode = 18;
        internal int MessageMaxHeightInPortraitMode = 30;

        internal int CustomMinHeightInLandscapeMode = 64;
        internal int CustomMaxHeightInLandscapeMode = 98;
        internal int CustomMaxHeightInPortraitMode = 144;

        /// <summary>
        /// PPopupExLargeBottom01.
        /// </summary>
        public PPopupExLargeBottom01() : base()
        {
            Initialize();
        }//End of Constructor

        /// <summary>
        /// After the base settings, the component starts at the widest and shortest root size, 192
        /// x 122, bounded by 121 x 122 and 192 x 168.
        /// </summary>
        internal override void SetComponentProperty(Component component)
        {
            base.SetComponentProperty(component);

            component.UnitSizeWidth = RootLayoutMaxWidth;
            component.UnitSizeHeight = RootLayoutMinHeight;
            component.MinimumUnitSize = new UnitSize(RootLayoutMinWidth, RootLayoutMinHeight);
            component.MaximumUnitSize = new UnitSize(RootLayoutMaxWidth, RootLayoutMaxHeight);
        }

        private void Initialize()
        {
            UpdateRootLayoutProperty();
            UpdateInfoAreaProperty();
            UpdateTitleProperty();
            UpdateMessageProperty();
            UpdateCustomProperty();
            UpdateButtonsProperty();
        }

        private void UpdateRootLayoutProperty()
        {
            if (RootLayout == null)
            {
                return;
            }

            RootLayout.UnitSizeWidth = RootLayoutMaxWidth;
            RootLayout.UnitSizeHeight = RootLayoutMinHeight;
            RootLayout.MinimumUnitSize = new UnitSize(RootLayoutMinWidth, RootLayoutMinHeight);
            RootLayout.MaximumUnitSize = new UnitSize(RootLayoutMaxWidth, RootLayoutMaxHeight);

            RootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
            RootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
        }

        private void UpdateInfoAreaProperty()
        {
            if (InfoArea == null)
            {
                return;
            }

            InfoArea.LayoutParam.Padding = new Padding
            {
                Left = InfoAreaPaddingLeft,
                Right = InfoAreaPaddingRight,
                Top = InfoAreaPaddingTop,
                Bottom = InfoAreaPaddingBottom
            };
            InfoArea.LayoutParam.ItemGap = InfoAreaItemGap;
        }

        private void UpdateTitleProperty()
        {
            if (Title == null)
            {
                return;
            }

            Title.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            Title.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            Title.UnitSizeHeight = TitleHeight;
        }

        private void UpdateMessageProperty()
        {
            if (Message == null)
            {
                return;
            }

            Message.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            Message.UnitSizeHeight = MessageHeightInLandscapeMode;
            // Width limits are the root limits less 6 + 6 padding: 121 - 12 = 109 at minimum and
            // 192 - 12 = 180 at maximum. Height stays 18 because the minimum and maximum match.
            Message.MinimumUnitSize = new UnitSize(
                RootLayoutMinWidth - InfoAreaPaddingLeft - InfoAreaPaddingRight,
                MessageHeightInLandscapeMode);
            Message.MaximumUnitSize = new UnitSize(
                RootLayoutMaxWidth - InfoAreaPaddingLeft - InfoAreaPaddingRight,
                MessageHeightInLandscapeMode);
            Message.Hide();
        }

        private void UpdateCustomProperty()
        {
            if (Custom == null)
            {
                return;
            }

            Custom.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            // Custom height uses the Shared policy, bounded between 64 and 98 units, with the same
            // 109 to 180 width range as the message.
            Custom.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Shared;
            Custom.MinimumUnitSize = new UnitSize(
                RootLayoutMinWidth - InfoAreaPaddingLeft - InfoAreaPaddingRight,
                CustomMinHeightInLandscapeMode);
            Custom.MaximumUnitSize = new UnitSize(
                RootLayoutMaxWidth - InfoAreaPaddingLeft - InfoAreaPaddingRight,
                CustomMaxHeightInLandscapeMode);
            // Unlike the message and the button row, Custom is shown from the start.
            Custom.Show();
        }

        private void UpdateButtonsProperty()
        {
            if (ButtonLayout == null)
            {
                return;
            }

            ButtonLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            ButtonLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            ButtonLayout.UnitSizeHeight = 10;
            // The button row gets a fixed height of 10 units and starts hidden.
            ButtonLayout.Hide();
        }
    }
}// End of Namesapce
