/*
 * Contract for a number input layout that exposes its TextBox and offers show, hide and dispose
 * calls.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.Common
{
    public interface INumberInputLayout
    {
        Tizen.TV.FLUX.Component.TextBox TextBox { get; }

        void ShowLayout();

        void HideLayout();

        void CallDispose();
    }
}
