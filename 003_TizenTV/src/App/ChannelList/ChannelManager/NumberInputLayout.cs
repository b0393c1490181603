/*
 * Wraps the number-key channel list screen. The constructor exposes its text box and hides the
 * root right away. ShowLayout and HideLayout toggle the root, and CallDispose disposes the whole
 * screen.
 */
using Tizen.TV.App.ChannelList.Common;
using CHM = Tizen.TV.Prism.CHANNEL;
using FLUX = Tizen.TV.FLUX;
using FLUXComponent = Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    public class NumberInputLayout : CHM::MainNumberkeyCHListEx, INumberInputLayout
    {
        public FLUXComponent.TextBox TextBox { get; }

        private FLUXComponent.RootLayout RootLayout { get; }

        public NumberInputLayout(Tizen.NUI.Layer layer) : base(layer, FLUXComponent.LayoutTypes.Frame, false)
        {
            RootLayout = mMainNumberkeyCHList;
            TextBox = _componentC_TextBoxSingleLine_01_EFD52173;
            // Starts hidden, so nothing appears until ShowLayout is called.
            RootLayout.Hide();
        }

        public void CallDispose()
        {
            Logger.Debug("");
            Dispose();
        }

        public void ShowLayout()
        {
            Logger.Debug("");
            RootLayout.Show();
        }

        public void HideLayout()
        {
            Logger.Debug("");
            RootLayout.Hide();
        }
    }
}
