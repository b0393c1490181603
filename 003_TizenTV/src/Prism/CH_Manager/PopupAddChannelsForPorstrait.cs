using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CH_Manager
{
    [global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public partial class PopupAddChannelsForPorstrait : RootLayout
    {
        public PopupAddChannelsForPorstrait(Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            // SetProperties reads list fields that only exist after InitializeComponent, so this
            // call must come first.
            InitializeComponent();
            SetProperties();
            // Overrides of this hook run during base construction, before a derived constructor
            // body has run.
            InitializeAppLogic();
            // Runs last so the alignment changes made above take effect.
            this.UpdateLayout();
        }

        protected virtual void InitializeAppLogic()
        {
        }

        private void SetProperties()
        {
            // The two lists face each other: groups align right, channels align left. Either
            // alignment is skipped if its list has no "RootLayout" element of type Layout.
            var patternsArea = _patternsListP_ListV_01_B6289B5B.GetElement("RootLayout") as Layout;

            if (patternsArea != null)
            {
                patternsArea.LayoutParam.Align = Aligns.RightCenter;
                patternsArea.LayoutParam.Rearrange = RearrangeRules.Off;
            }

            var channelsArea = _channelListP_ListV_01_528F0EAA.GetElement("RootLayout") as Layout;
            if (channelsArea != null)
            {
                channelsArea.LayoutParam.Align = Aligns.LeftCenter;
                channelsArea.LayoutParam.Rearrange = RearrangeRules.Off;
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            // Makes a second Dispose call a no-op.
            if (this.Disposed)
            {
                return;
            }

            // ExitXaml runs only for an explicit dispose, not from the finalizer.
            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
                ExitXaml();
            }

            //Release your own unmanaged resources here.
            //You should not access any managed member here except static instance.
            //because the execution order of Finalizes is non-deterministic.

            base.Dispose(type);
        }
    }
}
