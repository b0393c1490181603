/*
 * Extends the lock control menu with write-only hint setters: Hint1Text fills a single-line box
 * and Hint2Text a multi-line box. It adds no logic of its own.
 */
using Tizen.TV.Prism.One;
using Tizen.NUI;
using Tizen.NUI.Components;
using FLUXLayout = Tizen.TV.FLUX.Component.Layout;

namespace PanelKeyApp.TizenTV.Views
{
    public class ControlMenuLockEx : ControlMenuLock
    {
        public string Hint1Text
        {
            set => _componentC_TextBoxSingleLine_01_DDA9FDE5.Text = value;
        }
        public string Hint2Text
        {
            set => _componentC_TextBoxMultiLine_01_2D86AF3B.Text = value;
        }

        public ControlMenuLockEx() : base(Window.Instance.GetDefaultLayer(), Tizen.TV.FLUX.Component.LayoutTypes.TV, false)
        {
        }
        
        protected override void InitializeAppLogic()
        {
        }
    }
}
