/*
 * Holds a toast message and builds a toast layout on the window's default layer that shows it.
 * After CreateToast, setting MessageText raises PropertyChanged and also writes the text into the
 * live toast.
 */
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.App.ChannelList.ChannelManagerTextResources;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class ToastPopupViewModel : ICustomToastCreator, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        private string messageText;
        public string MessageText
        {
            get => messageText;
            set
            {
                // Setting an equal value does nothing. Before CreateToast, only the field changes
                // and the event is raised.
                if (messageText != value)
                {
                    messageText = value;
                    OnPropertyChanged("MessageText");
                    if (popupLayout is not null)
                    {
                        Logger.Debug("Toast message text changed to " + value);
                        popupLayout.PopupToast.MessageText = value;
                    }
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private ToastPopupLayout? popupLayout = null;

        public ToastPopupViewModel(string messageText)
        {
            Logger.Debug("ToastMessage: " + messageText);
            this.messageText = messageText;
        }

        /// <summary>
        /// Each call creates a new layout and replaces the stored reference, so later MessageText
        /// changes reach only the newest toast.
        /// </summary>
        public Layout CreateToast(object additionalInformation)
        {
            Logger.Debug("");

            popupLayout = new ToastPopupLayout(Window.Instance.GetDefaultLayer());
            popupLayout.BindingContext = this;
            popupLayout.PopupToast.MessageText = messageText;

            return popupLayout;
        }
    }
}
