/*
 * Builds one multi-line text box holding the notification's addition message and adds it to a
 * layout that the banner supplies and keeps. Dispose removes and frees only the text box, so
 * Dispose must come before another Create to keep just one box in the layout.
 */
using Com.Quavilor.TV.NotificationApp.Models;
using TFComponent = Tizen.TV.FLUX.Component;
using TConstant = Tizen.TV.FLUX.Component.Constant;

namespace Com.Quavilor.TV.NotificationApp.UI
{
    /// <summary>The addition text of a pair notification, in the layout the banner gives it.</summary>
    public class AdditionView
    {
        public TFComponent.Layout rootLayout;
        private TFComponent.TextBox additionText;

        public AdditionView(TFComponent.Layout layout)
        {
            rootLayout = layout;
        }

        public void Create(NotificationInfo notification)
        {
            additionText = new TFComponent.TextBox("C_TextBoxMultiLine_01")
            {
                Name = "Addition",
                UnitSize = new Tizen.TV.FLUX.UnitSize(38, 4),
                PointSize = TConstant.T20,
                OverflowOption = TFComponent.TextBox.OverFlowOption3,
                ThemeTextColorPreset = "CP_Info1100",
                Text = notification?.AdditionMessage ?? string.Empty,
            };
            // Without a layout, the box is created but never shown.
            rootLayout?.Add(additionText);
        }

        public void UpdateLayout()
        {
            rootLayout?.UpdateLayout();
        }

        public void Dispose()
        {
            additionText?.UnparentAndDispose();
            additionText = null;
        }
    }
}
