/*
 * Builds a page on the window's default layer holding one single-line text box per given text,
 * stacked in a vertical flex column in argument order. With no texts the column stays empty.
 */
using Tizen.NUI;
using Tizen.TV.FLUX.Component;

namespace PanelKeyApp.TizenTV.Views
{
    /// <summary>
    /// A guidance page (OneWayGuidanceContentPage, FiveWayGuidanceContentPage): its texts in a column.
    /// </summary>
    public class GuidanceView : RootLayout
    {
        public GuidanceView(params string[] texts) : base(Window.Instance.GetDefaultLayer(), LayoutTypes.TV, false)
        {
            var column = new Layout(LayoutTypes.FlexV);
            Add(column);
            foreach (string text in texts)
            {
                column.Add(new TextBox("C_TextBoxSingleLine_01") { Text = text });
            }
            UpdateLayout();
        }
    }
}
