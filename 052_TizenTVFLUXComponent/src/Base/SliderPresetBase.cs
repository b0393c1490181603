using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a slider: a root row (a column for a vertical slider) ("1") of the front title ("1-1"), the front (minus) arrow ("1-2"), the
    /// slider ("1-3"), the back (plus) arrow ("1-4"), the back title ("1-5") and a state icon ("1-6"). Titles, arrows
    /// and the icon are made on first use; an arrow made later is announced by its created event.
    /// </summary>
    public class SliderPresetBase : PresetBase
    {
        /// <summary>Where a slider's value tooltip sits against the handle.</summary>
        public enum TooltipPositionTypes
        {
            Top,
            Bottom,
            Left,
            Right
        }

        internal Layout RootLayout = null;

        /// <summary>The bar, handle and tooltip of the slider.</summary>
        internal Slider Slider = null;

        /// <summary>The value tooltip the preset gives (null where it gives none) and where it sits.</summary>
        internal Tooltip tooltip = null;
        internal TooltipPositionTypes tooltipPositionType = TooltipPositionTypes.Top;

        /// <summary>Raised when the front or back arrow is made after the component took the preset over.</summary>
        internal event EventHandler IndicatorFrontCreatedEvent;
        internal event EventHandler IndicatorBackCreatedEvent;

        private TextBox titleFront;
        private TextBox titleBack;
        private TouchableArrow indicatorFront;
        private TouchableArrow indicatorBack;
        private ImageBox stateIcon;

        public SliderPresetBase() : this(false)
        {
        }

        /// <summary>A slider preset whose elements run in a row, or (vertical) in a column.</summary>
        internal SliderPresetBase(bool isVertical) : base()
        {
            RootLayout = CreateLayout("RootLayout", isVertical ? LayoutTypes.FlexV : LayoutTypes.FlexH);
            RootLayout.LayoutParam.Align = Aligns.Center;
            RootLayout.LayoutParam.ItemGap = 1;
            AddToElementTree("1", RootLayout, "RootLayout");

            AddToElementTree("1-1", null, "TitleFront");
            AddToElementTree("1-2", null, "IndicatorFront");

            Slider = new Slider() { Name = "Slider" };
            if (isVertical)
            {
                Slider.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Shared;
            }
            else
            {
                Slider.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Shared;
            }
            AddToElementTree("1-3", Slider, "Slider");

            AddToElementTree("1-4", null, "IndicatorBack");
            AddToElementTree("1-5", null, "TitleBack");
            AddToElementTree("1-6", null, "StateIcon");
        }

        /// <summary>The value tooltip.</summary>
        internal Tooltip Tooltip => tooltip;

        /// <summary>The title before the slider, made on first use.</summary>
        internal TextBox TitleFront
        {
            get
            {
                if (titleFront == null)
                {
                    titleFront = CreateTitle("TitleFront", HorizontalAlignment.End);
                    AddToElementTree("1-1", titleFront, "TitleFront");
                }
                return titleFront;
            }
        }

        /// <summary>The title before the slider as it is (null while not made).</summary>
        internal TextBox TitleFrontObj => titleFront;

        /// <summary>The title after the slider, made on first use.</summary>
        internal TextBox TitleBack
        {
            get
            {
                if (titleBack == null)
                {
                    titleBack = CreateTitle("TitleBack", HorizontalAlignment.Begin);
                    AddToElementTree("1-5", titleBack, "TitleBack");
                }
                return titleBack;
            }
        }

        /// <summary>The title after the slider as it is (null while not made).</summary>
        internal TextBox TitleBackObj => titleBack;

        /// <summary>The arrow that lowers the value, made on first use.</summary>
        internal TouchableArrow IndicatorFront
        {
            get
            {
                if (indicatorFront == null)
                {
                    indicatorFront = new TouchableArrow() { Name = "IndicatorFront" };
                    AddToElementTree("1-2", indicatorFront, "IndicatorFront");
                    IndicatorFrontCreatedEvent?.Invoke(this, EventArgs.Empty);
                }
                return indicatorFront;
            }
        }

        /// <summary>The arrow that lowers the value as it is (null while not made).</summary>
        internal TouchableArrow IndicatorFrontObj => indicatorFront;

        /// <summary>The arrow that raises the value, made on first use.</summary>
        internal TouchableArrow IndicatorBack
        {
            get
            {
                if (indicatorBack == null)
                {
                    indicatorBack = new TouchableArrow() { Name = "IndicatorBack" };
                    AddToElementTree("1-4", indicatorBack, "IndicatorBack");
                    IndicatorBackCreatedEvent?.Invoke(this, EventArgs.Empty);
                }
                return indicatorBack;
            }
        }

        /// <summary>The arrow that raises the value as it is (null while not made).</summary>
        internal TouchableArrow IndicatorBackObj => indicatorBack;

        /// <summary>The icon that shows the slider's state, made on first use.</summary>
        internal ImageBox StateIcon
        {
            get
            {
                if (stateIcon == null)
                {
                    stateIcon = new ImageBox() { Name = "StateIcon" };
                    AddToElementTree("1-6", stateIcon, "StateIcon");
                }
                return stateIcon;
            }
        }

        private TextBox CreateTitle(string name, HorizontalAlignment horizontalAlign)
        {
            var title = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T24, horizontalAlign);
            title.Name = name;
            title.UnitSizeHeight = 4;
            return title;
        }

        internal override void Destroy()
        {
            base.Destroy();
            RootLayout = null;
            Slider = null;
            tooltip = null;
            titleFront = null;
            titleBack = null;
            indicatorFront = null;
            indicatorBack = null;
            stateIcon = null;
        }
    }
}
