using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.Widget.Source
{
    /// <summary>
    /// A text of the widget's popups: a text box of the given preset and size showing the text.
    /// </summary>
    public class SourceWidgetTextBox : TextBox
    {
        public SourceWidgetTextBox(string preset, UnitSize size, string text) : base(preset)
        {
            UnitSize = size;
            Text = text;
        }
    }
}
