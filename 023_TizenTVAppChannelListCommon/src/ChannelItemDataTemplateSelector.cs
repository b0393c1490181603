/*
 * Chooses the list-item template for a channel entry from a view-type string. "DoubleLine" and
 * "SingleLine" pick their own templates, and any other value, including null or non-string data,
 * falls through to the info-tray template. The owner assigns the three template fields, and a
 * field left unset makes the selector return null for that view type.
 */
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.Common {
    public class ChannelItemDataTemplateSelector : DataTemplateSelector {
        public static readonly string SingleLine = "SingleLine";
        public static readonly string DoubleLine = "DoubleLine";
        public static readonly string InfoTray = "InfoTray";

        public DataTemplate SingleLineDataTemplate;
        public DataTemplate DoubleLineDataTemplate;
        public DataTemplate InfoTrayDataTemplate;

        public ChannelItemDataTemplateSelector() {
            Logger.Debug("");
        }

        protected override DataTemplate OnSelectTemplate(object data, BindableObject container) {
            string viewType = data as string;
            Logger.Debug("viewType=" + viewType);
            Logger.Debug($"container={container}");
            if (viewType == DoubleLine) {
                return DoubleLineDataTemplate;
            }
            else if (viewType == SingleLine) {
                return SingleLineDataTemplate;
            }
            else // "infotray"
            {
                return InfoTrayDataTemplate;
            }
        }
    }
}
