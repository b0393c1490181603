/*
 * Builds a root layout from its XAML markup, adjusts the inner layouts of two list components,
 * runs an overridable setup hook, then lays itself out. Explicit disposal exits the XAML content
 * before the base cleanup.
 */
using Tizen.NUI.Xaml;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CH_Manager
{
    public partial class MainCHManager : RootLayout
    {
        public MainCHManager(global::Tizen.NUI.Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();
            this.UpdateLayout();
        }

        /// <summary>
        /// Empty hook for subclasses; the constructor calls it after the list layouts are adjusted
        /// and before UpdateLayout.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {
        }

        private void SetProperties()
        {
            // If the "RootLayout" element is missing or not a Layout, the cast yields null and
            // that list keeps its existing settings.
            Layout listLayout = (_componentP_ListV_01_3CE6F455.GetElement("RootLayout") as Layout);
            if (listLayout != null)
            {
                listLayout.LayoutParam.Align = Aligns.LeftCenter;
                listLayout.LayoutParam.Rearrange = RearrangeRules.Off;
            }

            Layout listLayout2 = (_componentP_ListV_01_EE220D77.GetElement("RootLayout") as Layout);
            if (listLayout2 != null)
            {
                listLayout2.LayoutParam.Align = Aligns.Center;
                listLayout2.LayoutParam.Rearrange = RearrangeRules.Off;
            }
        }

        protected override void Dispose(global::Tizen.NUI.DisposeTypes type)
        {
            // Makes repeated Dispose calls return without doing anything.
            if (Disposed)
            {
                return;
            }

            // ExitXaml runs only on explicit disposal, while base.Dispose runs for every dispose
            // type.
            if (type == global::Tizen.NUI.DisposeTypes.Explicit)
            {
                ExitXaml();
            }

            base.Dispose(type);
        }
    }
}
