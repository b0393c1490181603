/*
 * Builds a step indicator row when constructed: a centered horizontal root whose five children
 * are, in order, the left arrow, the left text, the step pagination, the right text and the right
 * arrow. The public constructor uses a fixed pagination preset name. The internal one lets a
 * caller pass another name, which goes straight to the PaginationBase constructor. Destroy runs
 * the base teardown and then clears every element reference.
 */
using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a StepIndicator: a root row ("1") of the left arrow ("1-1"), the left text ("1-2"), the
    /// pagination of steps ("1-3"), the right text ("1-4") and the right arrow ("1-5").
    /// </summary>
    public class StepIndicatorPresetBase : PresetBase
    {
        internal Layout RootLayout = null;
        internal TouchableArrow ArrowL = null;
        internal TouchableArrow ArrowR = null;
        internal TextBox TextL = null;
        internal TextBox TextR = null;
        internal PaginationBase pagination = null;

        /// <summary>
        /// Delegates to the internal constructor, so both constructors build the same tree and
        /// differ only in the pagination preset.
        /// </summary>
        public StepIndicatorPresetBase() : this("C_StepIndicator_01_ComponentArea")
        {
        }

        /// <summary>A step indicator preset whose pagination takes a preset.</summary>
        internal StepIndicatorPresetBase(string paginationPreset) : base()
        {
            RootLayout = new Layout(LayoutTypes.FlexH) { Name = "RootLayout" };
            RootLayout.LayoutParam.Align = Aligns.Center;
            RootLayout.LayoutParam.ItemGap = 1;
            AddToElementTree("1", RootLayout, "RootLayout");

            ArrowL = new TouchableArrow() { Name = "ArrowL" };
            AddToElementTree("1-1", ArrowL, "ArrowL");

            // TextL is aligned to its end and TextR, below, to its begin. Each is aligned toward
            // the pagination that sits between them in the row.
            TextL = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T24, HorizontalAlignment.End);
            TextL.Name = "TextL";
            AddToElementTree("1-2", TextL, "TextL");

            pagination = new PaginationBase(paginationPreset) { Name = "Pagination" };
            AddToElementTree("1-3", pagination, "Pagination");

            TextR = CreateTextBox("C_TextBoxSingleLine_01", "CP_Info1100", Constant.T24, HorizontalAlignment.Begin);
            TextR.Name = "TextR";
            AddToElementTree("1-4", TextR, "TextR");

            ArrowR = new TouchableArrow() { Name = "ArrowR" };
            AddToElementTree("1-5", ArrowR, "ArrowR");
        }

        internal override void Destroy()
        {
            base.Destroy();
            RootLayout = null;
            ArrowL = null;
            ArrowR = null;
            TextL = null;
            TextR = null;
            pagination = null;
        }
    }
}
