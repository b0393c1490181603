using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a spin control: a root ("1") holding the background plate ("1-1"), the two value texts that
    /// take turns fading in and out ("1-2", "1-3") and the previous and next arrows ("1-4", "1-5"). A horizontal
    /// spin control slides its texts along x, a vertical one along y.
    /// </summary>
    public class SpinControlPresetBase : PresetBase
    {
        /// <summary>The position properties a value text slides along.</summary>
        internal const string AnimationPropertyX = "PositionX";
        internal const string AnimationPropertyY = "PositionY";

        internal Layout RootLayout = null;
        internal UIPlate Background = null;
        internal TextBox[] TextArray = null;
        internal TouchableArrow IndicatorPrev = null;
        internal TouchableArrow IndicatorNext = null;

        private readonly bool isHorizontal;

        public SpinControlPresetBase() : this(false)
        {
        }

        internal SpinControlPresetBase(bool isHorizontal) : base()
        {
            this.isHorizontal = isHorizontal;

            RootLayout = new Layout(LayoutTypes.Frame) { Name = "RootLayout" };
            RootLayout.ClippingMode = ClippingModeType.ClipToBoundingBox;
            AddToElementTree("1", RootLayout, "RootLayout");

            Background = CreateUIPlate("RoundRect", true);
            Background.Name = "Background";
            Background.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            Background.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-1", Background, "Background");

            TextArray = new TextBox[2];
            for (int i = 0; i < TextArray.Length; i++)
            {
                var text = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T28, HorizontalAlignment.Center);
                text.Name = "Text" + (i + 1);
                text.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
                text.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                TextArray[i] = text;
                AddToElementTree("1-" + (i + 2), text, text.Name);
            }
            TextArray[1].Opacity = 0;

            IndicatorPrev = new TouchableArrow() { Name = "IndicatorPrev" };
            AddToElementTree("1-4", IndicatorPrev, "IndicatorPrev");
            IndicatorNext = new TouchableArrow() { Name = "IndicatorNext" };
            AddToElementTree("1-5", IndicatorNext, "IndicatorNext");
        }

        /// <summary>
        /// The property the value texts slide along and the offset (in units) the incoming text starts from: one
        /// text width (x) or height (y), before the current text when moving to the previous item, after it otherwise.
        /// </summary>
        internal virtual void GetAnimationProperty(bool isMovedToPreviousItem, out string property, out int offsetUnit)
        {
            int size = isHorizontal ? TextArray[0].UnitSizeWidth : TextArray[0].UnitSizeHeight;
            property = isHorizontal ? AnimationPropertyX : AnimationPropertyY;
            offsetUnit = isMovedToPreviousItem ? -size : size;
        }

        internal override void Destroy()
        {
            base.Destroy();
            RootLayout = null;
            Background = null;
            TextArray = null;
            IndicatorPrev = null;
            IndicatorNext = null;
        }
    }
}
