/*
 * Holds the focus state and a free parameter for the view currently shown. Its values are plain
 * settable members with no validation or change notification.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX;


namespace Tizen.TV.Service.Flux.SAF
{
    public class CurrentViewInfo
    {
        /// <summary>
        /// Public field kept apart from FocusWidget, so assigning either one leaves the other
        /// unchanged.
        /// </summary>
        public string focusWidgetID;
        private Tizen.TV.FLUX.FluxView focusWidget;
        private object parameter;

        public CurrentViewInfo()
        {
            focusWidget = null;
            parameter = null;
        }

        public Tizen.TV.FLUX.FluxView FocusWidget
        {
            get
            {
                return focusWidget;
            }
            set
            {
                focusWidget = value;
            }
        }

        public object Parameter
        {
            get
            {
                return parameter;
            }
            set
            {
                parameter = value;
            }
        }
    }
}
