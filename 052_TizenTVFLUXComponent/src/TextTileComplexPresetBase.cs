using System;
using System.ComponentModel;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using static Tizen.TV.FLUX.Component.Constant;
using static Tizen.TV.FLUX.Component.StateUtility;
using TizenVerticalAlignment = Tizen.NUI.VerticalAlignment;
using TizenHorizontalAlignment = Tizen.NUI.HorizontalAlignment;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// It's the base Text Tile Preset for complex content.
    /// <para>
    /// Complex content 1x2 and 2x2
    /// </para>
    /// </summary>
    public class TextTileComplexPresetBase : TextTilePreset
    {
        /// <summary>
        /// Both fields are created lazily by the properties below and stay null until first read.
        /// </summary>
        private TextBox subText;
        private BasicSliderH slider;

        /// <summary>
        /// Constructor
        /// </summary>
        public TextTileComplexPresetBase() : base()
        {
            Initialize();
        }

        ///@cond PRIVATE
        internal override void Destroy()
        {
            base.Destroy();
            slider = null;
            subText = null;
        }
        ///@endcond

        /// <summary>
        /// Creates the BasicSliderH object to be placed above the textBox.
        /// </summary>
        internal virtual BasicSliderH CreateSlider()
        {
            // The Slider getter dereferences this result, so the value used there must be
            // non-null.
            return null;
        }

        /// <summary>
        /// Creates the TextBox object to be placed alone in a row.
        /// </summary>
        internal virtual TextBox CreateSubText()
        {
            return null;
        }

        /// <summary>
        /// The BasicSliderH object to be placed above the textBox.
        /// <para>
        /// When referencing this property, it will be created if it doesn't exist.
        /// </para>
        /// </summary>
        internal BasicSliderH Slider
        {
            get
            {
                if (slider == null)
                {
                    // The first read builds, sizes, registers and inserts the slider; later reads
                    // return the same instance.
                    slider = CreateSlider();
                    slider.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    AddToElementTree("1-2-3-2", slider, "Slider");
                    // The slider goes at index 1 of MainInfoArea. It is not inserted when
                    // MainInfoArea is null.
                    this.MainInfoArea?.Insert(1, slider);
                }

                return slider;
            }
        }

        /// <summary>
        /// It doesn't create Object. You must use only "Isxxx" when you check whether it's created or not.
        /// </summary>
        internal BasicSliderH SliderObj
        {
            // Reading this never creates the slider, so it can be null.
            get => slider;
        }

        /// <summary>
        /// The TextBox object to be placed alone in a row.
        /// <para>
        /// When referencing this property, it will be created if it doesn't exist.
        /// </para>
        /// </summary>
        internal TextBox SubText
        {
            get
            {
                if (subText == null)
                {
                    // The text size is fixed at 4 units because height no longer follows the
                    // ratio. Weight rises from 400 to 600 on focus.
                    subText = CreateSubText();
                    subText.KeepHeightByRatio = false;
                    subText.UnitSizeHeight = 4;
                    subText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                    subText.PointSize = Constant.T20;
                    subText.State.ChangeStatePropertyValueInternal(Basic, "TextWeight", "QuavilorOneUI_400");
                    subText.State.ChangeStatePropertyValueInternal(Focused, "TextWeight", "QuavilorOneUI_600");
                    AddToElementTree("1-2-3-3", subText, "SubText");
                    AddToParent(subText);
                }

                return subText;
            }
        }

        /// <summary>
        /// It doesn't create Object. You must use only "Isxxx" when you check whether it's created or not.
        /// </summary>
        internal TextBox SubTextObj
        {
            // Reading this never creates the sub text, so it can be null.
            get => subText;
        }

        private void Initialize()
        {
            // The root, info area and main info area heights wrap, so the tile grows with whatever
            // content is created.
            TextTileDefaultSizeWidth = 65;
            TextTileDefaultSizeHeight = 13;
            RootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            InfoArea.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            MainInfoArea.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            InfoArea.LayoutParam.Padding.Top = 1;
            InfoArea.LayoutParam.Padding.Bottom = 1;

            // MainText must exist before it is registered at 1-2-3-1.
            MainText = CreateMainText();
            // InfoArea
            AddToElementTree("1-2-3-1", MainText, "MainText");
            AddToElementTree("1-2-4", null, "ComponentArea");
            AddToElementTree("1-2-4", null, "AdditionalInfo");
        }

        private TextBox CreateMainText()
        {
            var MainText = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T28, TizenHorizontalAlignment.Begin);
            MainText.UnitSizeHeight = MainTextHeight;
            MainText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            MainText.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            // The main text goes from weight 600 to 700 on focus, as in the double-line base.
            MainText.OverflowOption = 4;
            MainText.State.ChangeStatePropertyValueInternal(Basic, "TextWeight", "QuavilorOneUI_600");
            MainText.State.ChangeStatePropertyValueInternal(Focused, "TextWeight", "QuavilorOneUI_700");

            return MainText;
        }
    }
}
