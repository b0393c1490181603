/*
 * Places the ButtonLockOn layout on the window's default layer with TV layout types. It adds
 * write-only setters for two hint texts: Hint1Text fills a single-line box and Hint2Text fills a
 * multi-line box.
 */
using PanelKeyApp.Core.Infrastructures;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.Prism.Five;
using FLUXLayout = Tizen.TV.FLUX.Component.Layout;

namespace PanelKeyApp.TizenTV.Views
{
    public class ButtonLockOnEx : ButtonLockOn
    {
        public string Hint1Text
        {
            set => _componentC_TextBoxSingleLine_01_35EF9570.Text = value;
        }
        public string Hint2Text
        {
            set => _componentC_TextBoxMultiLine_01_AC8E230B.Text = value;
        }

        public ButtonLockOnEx() : base(Window.Instance.GetDefaultLayer(), Tizen.TV.FLUX.Component.LayoutTypes.TV, false)
        {
        }
        
        /// <summary>
        /// Empty, so the base layout runs with no extra behaviour.
        /// </summary>
        protected override void InitializeAppLogic()
        {
        }
    }
}
