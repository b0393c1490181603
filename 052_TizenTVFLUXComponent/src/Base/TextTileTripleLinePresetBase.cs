/*
 * Extends the text-tile preset to three lines under "1-2-3": a full-width main text, then two
 * horizontal rows that each start with one sub text. The constructor builds every element and
 * records each row's first sub text at position 1 in that row's created-sub-text map. The first
 * row's map is inherited from the base. UpdateTextAlign adds the optional sub texts to the base's
 * realignment. Destroy runs the base teardown, then empties the second row's map and drops both
 * row layouts.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a three-line text tile: the main text ("1-2-3-1"), then two rows of sub texts ("1-2-3-2",
    /// "1-2-3-3"), the first sub text of each row placed from the start.
    /// </summary>
    public class TextTileTripleLinePresetBase : TextTilePreset
    {
        /// <summary>The second line's sub texts made so far by position (1-based), and their weights by sub text count.</summary>
        internal Dictionary<int, TextBox> secondLineCreatedSubTexts = new Dictionary<int, TextBox>();
        /// <summary>
        /// Null until something outside this class sets it; no code in this class fills it.
        /// </summary>
        internal Dictionary<int, List<int>> secondLineSubTextWeights = null;

        internal Layout firstLineLayout;
        internal Layout secondLineLayout;

        public TextTileTripleLinePresetBase() : base()
        {
            MainText = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T28, HorizontalAlignment.Begin);
            MainText.Name = "MainText";
            MainText.UnitSizeHeight = MainTextHeight;
            MainText.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-2-3-1", MainText, "MainText");

            firstLineLayout = CreateSubTextLine("FirstLineLayout");
            AddToElementTree("1-2-3-2", firstLineLayout, "FirstLineLayout");
            AddToElementTree("1-2-3-2-1", null, "SubText1");
            SubText1 = CreateSubText("SubText1");
            AddToElementTree("1-2-3-2-1", SubText1, "SubText1");
            firstLineCreatedSubTexts[1] = SubText1;

            secondLineLayout = CreateSubTextLine("SecondLineLayout");
            AddToElementTree("1-2-3-3", secondLineLayout, "SecondLineLayout");
            var secondLineSubText1 = CreateSubText("SecondLineSubText1");
            AddToElementTree("1-2-3-3-1", secondLineSubText1, "SecondLineSubText1");
            secondLineCreatedSubTexts[1] = secondLineSubText1;
        }

        /// <summary>
        /// Both rows share this setup: a horizontal flex that fills the width, is 4 units tall,
        /// keeps 1 unit between items, and aligns them left and vertically centered.
        /// </summary>
        private Layout CreateSubTextLine(string name)
        {
            var layout = new Layout(LayoutTypes.FlexH) { Name = name };
            layout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            layout.UnitSizeHeight = 4;
            layout.LayoutParam.ItemGap = 1;
            layout.LayoutParam.Align = Aligns.LeftCenter;
            return layout;
        }

        internal override void UpdateMainText(UIDirection UIDirection)
        {
            // Begin when Utility.NeedKeepOriginalSettings accepts the direction, End otherwise.
            MainText.HorizontalAlign = Utility.NeedKeepOriginalSettings(UIDirection) ? HorizontalAlignment.Begin : HorizontalAlignment.End;
        }

        internal override void UpdateTextAlign(UIDirection uiDirection)
        {
            base.UpdateTextAlign(uiDirection);
            UpdateCreatedOptionalSubTextAlign(uiDirection);
        }

        internal override void Destroy()
        {
            base.Destroy();
            secondLineCreatedSubTexts?.Clear();
            firstLineLayout = null;
            secondLineLayout = null;
        }
    }
}
