/*
 * Builds a tooltip's element tree when constructed: a wrapping frame root that holds a background
 * shape filling it, plus a centered horizontal row made of an icon and a vertical column of
 * labels. The root and both layouts wrap their content, so the tooltip's size follows the row's
 * content plus its padding. The internal constructor chooses the label's text preset and whether a
 * sub label is made. Without one, SubLabel stays null and callers must check it. Destroy runs the
 * base teardown and then clears every reference.
 */
using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a Tooltip: a root ("1") holding the background shape with its arrow ("1-1") and the tooltip row
    /// ("1-2") of an icon ("1-2-1", hidden until it has an image) and the labels ("1-2-2": the label "1-2-2-1" and, in
    /// double-line tooltips, the sub label "1-2-2-2").
    /// </summary>
    public class TooltipPreset : PresetBase
    {
        internal Layout RootLayout = null;
        internal BackgroundShape BackgroundShape = null;
        internal Layout TooltipLayout = null;
        internal Layout LabelLayout = null;
        internal ImageBox Icon = null;
        internal TextBox Label = null;
        internal TextBox SubLabel = null;

        /// <summary>The tooltip row's padding in units (start, end, top, bottom).</summary>
        internal Extents Padding = new Extents(2, 2, 1, 1);

        /// <summary>
        /// The public constructor gives a single-line label and no sub label.
        /// </summary>
        public TooltipPreset() : this("C_TextBoxSingleLine_01", false)
        {
        }

        /// <summary>A tooltip preset whose label takes a text preset, with or without a sub label.</summary>
        internal TooltipPreset(string labelPreset, bool hasSubLabel) : base()
        {
            RootLayout = new Layout(LayoutTypes.Frame) { Name = "RootLayout" };
            RootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            RootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            AddToElementTree("1", RootLayout, "RootLayout");

            BackgroundShape = new BackgroundShape(1, 1) { Name = "BackgroundShape" };
            BackgroundShape.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            BackgroundShape.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            AddToElementTree("1-1", BackgroundShape, "BackgroundShape");

            TooltipLayout = new Layout(LayoutTypes.FlexH) { Name = "TooltipLayout" };
            TooltipLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            TooltipLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            TooltipLayout.LayoutParam.ItemGap = 1;
            TooltipLayout.LayoutParam.Align = Aligns.Center;
            // The Padding field's values are read once, here, into a new Padding. Changing the
            // field after construction leaves the row's padding unchanged.
            TooltipLayout.LayoutParam.Padding = new Padding(Padding.Start, Padding.End, Padding.Top, Padding.Bottom);
            AddToElementTree("1-2", TooltipLayout, "TooltipLayout");

            Icon = new ImageBox() { Name = "Icon" };
            Icon.Hide();
            AddToElementTree("1-2-1", Icon, "Icon");

            LabelLayout = new Layout(LayoutTypes.FlexV) { Name = "LabelLayout" };
            LabelLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            LabelLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            // ItemGap 0 stacks the label and sub label with no space between them. Each is 4 units
            // tall.
            LabelLayout.LayoutParam.ItemGap = 0;
            AddToElementTree("1-2-2", LabelLayout, "LabelLayout");

            Label = CreateTextBox(labelPreset, "CC_Basic1100", Constant.T24, HorizontalAlignment.Begin);
            Label.Name = "Label";
            Label.UnitSizeHeight = 4;
            AddToElementTree("1-2-2-1", Label, "Label");

            // When this is false, nothing is registered at "1-2-2-2" and SubLabel keeps its null.
            if (hasSubLabel)
            {
                SubLabel = CreateTextBox("C_TextBoxSingleLine_01", "CC_Basic180", Constant.T20, HorizontalAlignment.Begin);
                SubLabel.Name = "SubLabel";
                SubLabel.UnitSizeHeight = 4;
                AddToElementTree("1-2-2-2", SubLabel, "SubLabel");
            }
        }

        internal override void Destroy()
        {
            base.Destroy();
            RootLayout = null;
            BackgroundShape = null;
            TooltipLayout = null;
            LabelLayout = null;
            Icon = null;
            Label = null;
            SubLabel = null;
        }
    }
}
