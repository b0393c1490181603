/*
 * Wraps a generated number-key channel list layout, exposing its single-line text box and showing
 * or hiding its root layout. It starts hidden, and CallDispose makes the base Dispose reachable
 * through the interface.
 */
using Tizen.NUI;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Prism.CHANNEL;

namespace Tizen.TV.App.ChannelList.ChannelList
{
    public class NumberInputLayout : MainNumberkeyCHListEx, INumberInputLayout
    {
        public TextBox TextBox { get; }
        private RootLayout RootLayout { get; }

        public NumberInputLayout(Layer layer) :
        base(layer, LayoutTypes.Frame, false)
        {
            RootLayout = mMainNumberkeyCHList;
            // TextBox has no setter, so it stays bound to this generated text box for the life of
            // the object.
            TextBox = _componentC_TextBoxSingleLine_01_EFD52173;
            RootLayout.Hide();
        }

        public void CallDispose()
        {
            Logger.Debug();
            Dispose();
        }
        public void ShowLayout()
        {
            Logger.Debug();
            RootLayout.Show();
        }
        public void HideLayout()
        {
            Logger.Debug();
            RootLayout.Hide();
        }
    }
}
