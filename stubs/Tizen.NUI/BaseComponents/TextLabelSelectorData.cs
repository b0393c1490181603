// Stand-in for the OS UI toolkit (Tizen.NUI): the selectors a text label keeps.
using System;

namespace Tizen.NUI.BaseComponents
{
    internal class TextLabelSelectorData
    {
        public TriggerableSelector<string> TranslatableText { get; set; }
        public TriggerableSelector<string> Text { get; set; }
        public TriggerableSelector<string> FontFamily { get; set; }
        public TriggerableSelector<float?> PointSize { get; set; }
        public TriggerableSelector<float?> PixelSize { get; set; }
        public TriggerableSelector<Color> TextColor { get; set; }
        public TriggerableSelector<TextShadow> TextShadow { get; set; }

        /// <summary>Drops every selector kept.</summary>
        public void Reset(View view)
        {
            TranslatableText?.Reset(view);
            Text?.Reset(view);
            FontFamily?.Reset(view);
            PointSize?.Reset(view);
            PixelSize?.Reset(view);
            TextColor?.Reset(view);
            TextShadow?.Reset(view);
        }
    }
}
