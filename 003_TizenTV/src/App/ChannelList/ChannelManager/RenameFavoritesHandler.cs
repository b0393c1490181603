/*
 * Renames the favorite list being previewed through an input layout that allows up to 20
 * characters and is prefilled with the current name. The click handler stores the category in a
 * field so that AcceptedEvent can later pass it to TVSUtil.UpdateFavoriteName. On success the name
 * is changed in place, CategoryNameChanged is sent and the new name is spoken. Acceptance, cancel,
 * deactivation and Dispose all end in Hide, which unhooks and disposes the layout and sends focus
 * back to the rename-favorites button.
 */
using Tizen.NUI.BaseComponents;
using Tizen.TV.App.ChannelList.Common;

using ChannelManagerTextResources = Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class RenameFavoritesHandler : AbstractHandler
    {
        private const int maxInputLength = 20;
        private Category category = null;
        private InputFieldLayout imeLayout = null;

        public RenameFavoritesHandler(IButtonHandlerController controller) : base(controller)
        {
            Logger.Debug("");
            EventManager.Instance.RegisterEvent(Event.ChannelManagerRenameFavoritesButtonClicked, OnRenameFavoritesButtonClicked, null);
        }

        public override void Dispose()
        {
            Logger.Debug("");
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerRenameFavoritesButtonClicked, OnRenameFavoritesButtonClicked, null);
            Hide();
        }

        // Event.ChannelManagerRenameFavoritesButtonClicked
        private void OnRenameFavoritesButtonClicked(object eventData, object userData)
        {
            // The category field is overwritten on every click, even when the check below stops
            // the layout from opening.
            category = ChannelManagerApp.PreviewCategory;
            if (category.id != Category.ID.Favorite)
            {
                Logger.Error("Can be shown only when favorite category is set. Current category is " + category.categoryName);
                return;
            }
            imeLayout = new InputFieldLayout(maxInputLength);
            imeLayout.Accepted += AcceptedEvent;
            imeLayout.Canceled += CanceledEvent;
            imeLayout.SetInputText(category.categoryName);
            // The label is formatted with the current list name and the 20-character limit.
            imeLayout.SetLabelText(string.Format(ChannelManagerTextResources.TextResources.Resources.COM_MIX_ENTER_NEW_NAME_MAX_LEN_MSG, category.categoryName, maxInputLength));
            imeLayout.ShowLayout();
        }

        private void Hide()
        {
            Logger.Debug("");
            // When no layout is open, only an error is logged and no focus event is sent. This is
            // the case for Dispose after an accept or cancel.
            if (imeLayout != null)
            {
                imeLayout.HideInputFieldLayout();
                View inputFieldView = ((View)ChannelManagerApp.LayoutManager.MainLayout.RootLayout).FindChildByName("inputFieldLayout");
                Logger.Debug($"a={inputFieldView}, imeLayout={imeLayout}");
                imeLayout.Accepted -= AcceptedEvent;
                imeLayout.Canceled -= CanceledEvent;
                imeLayout.CallDispose();
                imeLayout = null;
                // The focus goes back to the rename button only when a layout was actually closed.
                EventManager.Instance.SendEvent(Event.SetFocusToButton, ButtonType.RenameFavoriteList);
            }
            else
            {
                Logger.Error("imeLayout is null");
            }
        }

        private void AcceptedEvent(string message)
        {
            Logger.Debug("message=" + message);

            // The trimmed text is sent. On failure the category keeps its old name and no event is
            // sent, but the layout is still closed below.
            var res = TVSUtil.UpdateFavoriteName(category, message.Trim());
            if (res == false)
            {
                Logger.Error("Fail to change name");
            }
            else
            {
                // to update ChannelManagerApp.PreviewExCategory
                category.categoryName = message.Trim();
                // The event carries the same category object whose name was just changed.
                EventManager.Instance.SendEvent(Event.CategoryNameChanged, category);
                TTSManager.Instance.Speak(string.Format(ChannelManagerTextResources.TextResources.Resources.TV_SID_MIX_CHANGED_TO, category.categoryName));
            }
            Hide();
        }

        private void CanceledEvent(object sender, global::System.EventArgs e)
        {
            Logger.Debug("");
            Hide();
        }

        public override void OnControllerDeactivated()
        {
            Logger.Debug("");
            // Deactivation closes any open layout in the same way that Cancel does.
            Hide();
        }

        public override void OnControllerActivated()
        {
            Logger.Debug("EMPTY");
        }
    }
}
