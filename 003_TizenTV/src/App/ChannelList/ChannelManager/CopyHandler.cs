/*
 * Listens for the channel manager's copy-button event and answers each click by building a new
 * CopyPopupViewModel from the inherited channel list and category view models and showing it. Only
 * the latest popup model is held: the previous one is disposed before it is replaced, it is hidden
 * on controller deactivation and disposed with the handler.
 */
using System.Runtime.CompilerServices;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.App.ChannelList.ChannelManager;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    internal class CopyHandler : AbstractHandler
    {
        CopyPopupViewModel copyViewModel = null;

        public CopyHandler(IButtonHandlerController controller) : base(controller)
        {
            Logger.Debug();
            // Registration happens in the constructor; Dispose is where it is undone.
            RegisterEvents();
        }

        public override void Dispose()
        {
            Logger.Debug();
            UnRegisterEvents();
            // The field is set to null afterwards, so a second Dispose skips the popup model.
            if (copyViewModel != null)
            {
                copyViewModel.Dispose();
                copyViewModel = null;
            }
        }

        private void RegisterEvents()
        {
            Logger.Debug();
            EventManager.Instance.RegisterEvent(Event.ChannelManagerCopyButtonClicked, CopyButtonClicked);
        }

        private void UnRegisterEvents()
        {
            Logger.Debug();
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerCopyButtonClicked, CopyButtonClicked);
        }

        private void CopyButtonClicked(object eventData, object userData)
        {
            Logger.Debug($"astra 19.2, copy channel");

            // Close old popup
            if (copyViewModel != null)
            {
                Logger.Debug("Destroy old model");
                // Not set to null here because the field is reassigned on the next line.
                copyViewModel.Dispose();
            }

            copyViewModel = new CopyPopupViewModel(ChannelListViewModel, CategoryViewModel);
            copyViewModel.ShowPopup();
        }

        public override void OnControllerDeactivated()
        {
            Logger.Debug();
            // Only hides the popup; the model stays alive until the next click or Dispose releases
            // it.
            copyViewModel?.HidePopup();
        }

        public override void OnControllerActivated()
        {
            Logger.Debug("EMPTY");
        }
    }
}
