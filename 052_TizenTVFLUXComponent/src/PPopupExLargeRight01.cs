/*
 * Resizes the inherited right-side large popup into a wider variant by rewriting the root, info
 * area, contents area, title, message, custom and button layouts from one table of internal
 * unit-size fields. The C# constructor chain runs PPopupLargeRight01's setup first, so every
 * Update method here overwrites values that class already set. Because the sizes live in fields
 * rather than literals, a subclass can read and adjust them after this setup, as
 * PPopupExLargeRight02 does. SetComponentProperty copies the same root bounds onto the hosting
 * component, so the component and RootLayout agree.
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
    ///  # A PPopupExLargeRight01 is Preset Popup built based on PPopupLargeRight01 and used for Popup feature.<br/>
    /// </para>
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    /// <seealso cref="PPopupLargeRight01"/>
    /// <seealso cref="PPopupLargeRight02"/>
    public class PPopupExLargeRight01 : PPopupLargeRight01 
    {
        /// <summary>
        /// Unit-size table read by every Update method below and by subclasses. C# runs these
        /// initializers before any base constructor, so the values are already in place when this
        /// class's Initialize reads them. The root ranges from 121 to 192 wide and from 122 to 168
        /// high.
        /// </summary>
        internal int RootLayoutMaxWidth = 192;
        internal int RootLayoutMaxHeight = 168;
        internal int RootLayoutMinWidth = 121;
        internal int RootLayoutMinHeight = 122;
        internal int InfoAreaPaddingLeft = 6;
        internal int InfoAreaPaddingRight = 6;
        internal int InfoAreaPaddingTop = 5;
        internal int InfoAreaPaddingBottom = 7;
        internal int InfoAreaItemGap = 3;
        internal int ContentsAreaItemGap = 6;
        internal int TitleHeight = 9;
        internal int MessageHeightInLandscapeMode = 18;
        internal int MessageMaxHeightInPortraitMode = 30;
        internal int CustomWidthInLandscapeMode = 135;
        internal int CustomWidthInPortraitMode = 69;
        internal int CustomMinHeightInLandscapeMode = 77;
        internal int CustomMaxHeightInLandscapeMode = 98;
        internal int CustomMaxHeightInPortraitMode = 144;
        internal int ButtonLayoutWidthInLandscapeMode = 39;
        internal int ButtonLayoutWidthInPortraitMode = 34;
        internal int ButtonLayoutMinHeightInLandscapeMode = 77;
        internal int ButtonLayoutMaxHeightInLandscapeMode = 98;
        internal int ButtonLayoutMaxHeightInPortraitMode = 144;

        /// <summary>
        /// <para>
        /// # Creates an instance of PPopupExLargeRight01.
        /// </para>
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public PPopupExLargeRight01()
        {
            // Initialize is private and not virtual, so this call always reaches this class's own
            // version, even when a subclass defines its own Initialize.
            Initialize();
        }

        internal override void SetComponentProperty(Component component)
        {
            // The base runs first, so the sizes assigned after it replace whatever
            // PPopupLargeRight01 set on the component.
            base.SetComponentProperty(component);

            // The root starts at its widest and shortest, 192 by 122. The min/max pair below lets
            // it shrink to 121 wide or grow to 168 high.
            component.UnitSizeWidth = RootLayoutMaxWidth;
            component.UnitSizeHeight = RootLayoutMinHeight;

            component.MinimumUnitSize = new UnitSize(RootLayoutMinWidth, RootLayoutMinHeight);
            component.MaximumUnitSize = new UnitSize(RootLayoutMaxWidth, RootLayoutMaxHeight);
        }

        private void Initialize()
        {
            // Each step returns early when its element is null, so one missing part does not stop
            // the others from being sized.
            UpdateRootLayoutProperty();
            UpdateInfoAreaProperty();
            UpdateContentsAreaProperty();
            UpdateTitleProperty();
            UpdateMessageProperty();
            UpdateCustomProperty();
            UpdateButtonsProperty();
        }

        private void UpdateRootLayoutProperty()
        {
            if (RootLayout == null) return;

            RootLayout.UnitSizeWidth = RootLayoutMaxWidth;
            RootLayout.UnitSizeHeight = RootLayoutMinHeight;

            RootLayout.MinimumUnitSize = new UnitSize(RootLayoutMinWidth, RootLayoutMinHeight);
            RootLayout.MaximumUnitSize = new UnitSize(RootLayoutMaxWidth, RootLayoutMaxHeight);

            // Reserved on both axes replaces the FillToParent width policy that PPopupLargeRight01
            // gave the root.
            RootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
            RootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
        }

        private void UpdateInfoAreaProperty()
        {
            if (InfoArea == null) return;

            // The left and right padding fields are reused by UpdateMessageProperty to derive the
            // message width bounds, so editing them shifts both.
            InfoArea.LayoutParam.Padding = new Padding()
            {
                Left = InfoAreaPaddingLeft,
                Right = InfoAreaPaddingRight,
                Top = InfoAreaPaddingTop,
                Bottom = InfoAreaPaddingBottom
            };
            InfoArea.LayoutParam.ItemGap = InfoAreaItemGap;
        }
        
        private void UpdateContentsAreaProperty()
        {
            // The contents area is looked up by name rather than through a property. If the lookup
            // yields null or a non-Layout, the gap is left unchanged.
            if (GetElement("ContentsArea") is Layout contentsArea)
            {
                contentsArea.LayoutParam.ItemGap = ContentsAreaItemGap;
            }
        }

        private void UpdateTitleProperty()
        {
            if (Title == null) return;

            // The title spans the parent width while its height is pinned at 9 units.
            Title.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            Title.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            Title.UnitSizeHeight = TitleHeight;
        }

        private void UpdateMessageProperty()
        {
            if (Message == null) return;

            Message.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

            Message.UnitSizeHeight = MessageHeightInLandscapeMode;
            // Width bounds are the root bounds minus the info-area side padding: 121 - 6 - 6 = 109
            // and 192 - 6 - 6 = 180. Height is fixed at 18 because min and max are equal.
            Message.MinimumUnitSize = new UnitSize(RootLayoutMinWidth - InfoAreaPaddingLeft - InfoAreaPaddingRight, MessageHeightInLandscapeMode);
            Message.MaximumUnitSize = new UnitSize(RootLayoutMaxWidth - InfoAreaPaddingLeft - InfoAreaPaddingRight, MessageHeightInLandscapeMode);
            // The message starts hidden here, even though it has just been sized.
            Message.Hide();
        }

        private void UpdateCustomProperty()
        {
            if (Custom == null) return;

            // Fixed width with Shared height replaces the Shared width and FillToParent height
            // that PPopupLargeRight01 assigned.
            Custom.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            Custom.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Shared;

            Custom.UnitSizeWidth = CustomWidthInLandscapeMode;

            // Width may range from 69 to 135 and height from 77 to 98. PPopupExLargeRight02 later
            // rebuilds both pairs from these same fields.
            Custom.MinimumUnitSize = new UnitSize(CustomWidthInPortraitMode, CustomMinHeightInLandscapeMode);
            Custom.MaximumUnitSize = new UnitSize(CustomWidthInLandscapeMode, CustomMaxHeightInLandscapeMode);

            // The custom area is shown explicitly, whatever visibility it had before.
            Custom.Show();
        }

        private void UpdateButtonsProperty()
        {
            if (ButtonLayout == null) return;

            // This uses the same policy pair as Custom, giving both a Shared height. Width starts
            // at 39 within a range of 34 to 39.
            ButtonLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
            ButtonLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Shared;

            ButtonLayout.UnitSizeWidth = ButtonLayoutWidthInLandscapeMode;

            // Height ranges from 77 to 98, matching Custom so the two stay level.
            ButtonLayout.MinimumUnitSize = new UnitSize(ButtonLayoutWidthInPortraitMode, ButtonLayoutMinHeightInLandscapeMode);
            ButtonLayout.MaximumUnitSize = new UnitSize(ButtonLayoutWidthInLandscapeMode, ButtonLayoutMaxHeightInLandscapeMode);
        }
    }
}
