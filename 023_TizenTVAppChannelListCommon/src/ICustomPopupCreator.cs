using System;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Builds a pop-up on demand; the implementer owns the created layout and releases it in
    /// DisposePopup or Dispose.
    /// </summary>
    public interface ICustomPopupCreator : IDisposable
    {
        /// <summary>
        /// Create custom popup
        /// </summary>
        /// <param name="additionalInformation">Variation value to construct the popup</param>
        /// <returns>
        /// (1) : Layout which holds popup
        /// (2) : PopupBase
        /// </returns>
        (Tizen.TV.FLUX.Component.Layout, PopupBase) CreatePopup(Layer popupLayer, object additionalInformation);
        /// <summary>
        /// Events raised when the first or second button is pressed.
        /// </summary>
        Event Button0Event
        {
            get;
        }
        Event Button1Event
        {
            get;
        }
        void DisposePopup();
    }
}
