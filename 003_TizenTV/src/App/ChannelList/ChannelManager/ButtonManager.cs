/*
 * Lays out and drives the column of action buttons on the channel manager screen. SetButtons takes
 * a fixed pool of button views, attaches key, click and focus handlers, and subscribes to the
 * channel-list-reloaded and focus-request events. UpdateButtonVisibilityForChannels fills pool
 * slots from the front with the actions the current category supports, records in buttonsMap which
 * slot holds which action, hides the unused slots and puts Exit in the last slot. A Return key or
 * Execute on a button goes through OnButtonPressed, which logs a KPI event, finds the button's
 * action in buttonsMap and broadcasts the matching EventManager event. currentPosition remembers
 * the focused slot so focus can be put back there.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.App.ChannelList.Common;
using TextResources = Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources;
using Tizen.TV.FLUX.Component;
using static Tizen.TV.App.ChannelList.Common.EventManager;
using Tizen.TV.App.ChannelList.ChannelListTextResources;
using sc = System.Collections;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
	public class ButtonManager{
		/// <summary>
		/// Pool of button views given to SetButtons, in slot order: actions take slots from index 0
		/// and the last entry is always Exit. It is null until SetButtons runs, and RegisterEvents
		/// and layout both index into it.
		/// </summary>
		List<ButtonBasicText> buttons = null;
		/// <summary>
		/// Action-to-slot map for the current layout, rebuilt on every layout. An action the
		/// category does not show has no entry, so GetButtonForKey returns null for it.
		/// </summary>
		Dictionary<ButtonType, ButtonBasicText> buttonsMap = new Dictionary<ButtonType, ButtonBasicText>();

		ChannelListViewModel channelListViewModel = null;
		Category previewCategory = null;	// used in OnChannelListReloaded to simplify comparing of input argument with "old" category

		/// <summary>
		/// When true, layout disables every button and then re-enables only Exit.
		/// </summary>
		bool changeMode = false;
		/// <summary>
		/// Keeps handlers from being attached twice. RegisterEvents and UnregisterEvents check and
		/// flip it.
		/// </summary>
		bool areEventsRegistered = false;

		/// <summary>
		/// Index in buttons of the last focused button. It is reset to 0 when the category changes
		/// and read by SetFocusOnButtons.
		/// </summary>
		int currentPosition = 0;

		/// <summary>
		/// Only the view model and starting category are stored here; no buttons exist yet, so
		/// SetButtons must be called before any layout or focus call.
		/// </summary>
		public ButtonManager(ChannelListViewModel _channelListViewModel){
			channelListViewModel = _channelListViewModel;

			// previewCategory variable is used in OnChannelListReloaded, that is invoked when channel list is updated
			Logger.Debug( ChannelManagerApp.AppStateArguments.ToString() );
			previewCategory = CategoryCache.CurrentCategory;
		}

		/// <summary>
		/// Detaches the handlers at finalization if they are still attached.
		/// </summary>
		~ButtonManager()
		{
			UnregisterEvents();
		}

		/// <summary>
		/// The pool is stored first, so the Unregister/Register pair works on the new list:
		/// UnregisterEvents clears the flag if it was set, and RegisterEvents then attaches the
		/// handlers to every button in buttonList. No layout happens here.
		/// </summary>
		public void SetButtons( List<ButtonBasicText> buttonList)
		{
			buttons = buttonList;
			UnregisterEvents();
			RegisterEvents();
			Logger.Debug( $"buttons.size={buttons.Count}" );
		}

		/// <summary>
		/// Lays out for previewCategory, which is either the category cached at construction or the
		/// latest one delivered by a reload event.
		/// </summary>
		public void UpdateButtonVisibility()
		{
			UpdateButtonVisibilityForChannels(previewCategory);
		}

		/// <summary>
		/// Attaches the three per-button handlers and subscribes to ChannelListReloaded and
		/// SetFocusToButton. It does nothing when already registered and needs buttons to be set.
		/// </summary>
		private void RegisterEvents(){
			if (!areEventsRegistered) {
				Logger.Info( "" );
				foreach ( ButtonBasicText button in buttons) {
					button.KeyEvent += OnButtonKeyHandler;
					button.Execute += OnButtonClicked;
					button.FocusGained += OnFocusGained;
				}
				EventManager.Instance.RegisterEvent((Event)Event.ChannelListReloaded, OnChannelListReloaded);
				EventManager.Instance.RegisterEvent((Event)Event.SetFocusToButton, OnSetFocusToButton);
				areEventsRegistered = true;
			}
		}

		/// <summary>
		/// IndexOf gives the sender's slot, or -1 if the sender is not in the pool. Focusing a
		/// button also clears the view model's focused select-all state.
		/// </summary>
		void OnFocusGained( object sender, global::System.EventArgs e ){
			currentPosition = buttons.IndexOf( (ButtonBasicText)sender);
			channelListViewModel.RemoveFocusedSelectAll();
			Logger.Info( $"Focused: {currentPosition}");
		}

		/// <summary>
		/// Removes the ChannelListReloaded subscription and the three per-button handlers, then
		/// clears the flag so RegisterEvents can attach them again.
		/// </summary>
		private void UnregisterEvents(){
			if (areEventsRegistered) {
				Logger.Info( "" );
				EventManager.Instance.UnregisterEvent((Event)Event.ChannelListReloaded, OnChannelListReloaded);
				foreach ( ButtonBasicText button in buttons) {
					button.KeyEvent -= OnButtonKeyHandler;
					button.Execute -= OnButtonClicked;
					button.FocusGained -= OnFocusGained;
				}
				areEventsRegistered = false;
			}
		}

		/// <summary>
		/// eventData must be a Category; anything else only logs. The buttons are laid out again
		/// even when the category is unchanged, because the enabled state depends on the current
		/// selection counts.
		/// </summary>
		private void OnChannelListReloaded(object eventData, object userData)
		{
			Logger.Debug("");
			Category categoryPreview = eventData as Category;
			if ( categoryPreview != null) {

				// A different category means a different set of buttons, so focus memory goes back
				// to slot 0. The same category keeps the remembered slot.
				if (previewCategory != categoryPreview) {
					previewCategory = categoryPreview;
					currentPosition = 0;
				}

				UpdateButtonVisibilityForChannels( previewCategory);
			} else
				Logger.Fatal("Incorrect eventData argument");

		}

		/// <summary>
		/// Fills slots in a fixed order, one slot per shown action. Example: a pool of 8 and a
		/// non-favorite category supporting ChangeNumber, Delete and Search gives slots 0 to 2
		/// those actions, hides slots 3 to 6 and makes slot 7 Exit. The pool needs at least one
		/// slot more than the number of actions shown. Otherwise an index runs past the list, or
		/// Exit takes over the last action's slot.
		/// </summary>
		void UpdateButtonVisibilityForChannels( Category category){
			Logger.Debug( category.categoryName);

			int visibleButtonIndex = 0;
			// Cleared first so a mapping from the previous layout cannot send a press to an action
			// that is no longer shown.
			buttonsMap.Clear();

			// Built on every call, so the labels reflect the text resources as they are at that
			// moment.
			Dictionary<ButtonType, string> labels = new Dictionary<ButtonType, string>() {
							{ ButtonType.ChangeNumber, TextResources.Resources.COM_CHANGE_NUMBER_ABBR_13 },
							{ ButtonType.ChannelSearch, TextResources.Resources.SID_SEARCH},
							{ ButtonType.Exit, TextResources.Resources.TV_SID_CH_SAVE_AND_EXIT},
							{ ButtonType.RestoreTVPlus, TextResources.Resources.TV_SID_RESOTRE_QUAVILOR_TV_PLUS},
							{ ButtonType.Copy, TextResources.Resources.TV_SID_COPY_CHANNEL },
							{ ButtonType.Rename, TextResources.Resources.TV_RENAME_CHANNEL },
							{ ButtonType.RestoreDelete, TextResources.Resources.COM_SID_RESTORE_KR_CHANNEL },
							{ ButtonType.LockUnlock, TextResources.Resources.SID_LOCK },
							{ ButtonType.AddFavorite, TextResources.Resources.TV_SID_CH_ADD_CHANNELS },
							{ ButtonType.RemoveFavorite, TextResources.Resources.UID_REMOVE },
							{ ButtonType.ChangeOrder, TextResources.Resources.TV_SID_CHANGE_ORDER_ABBR_12},
							{ ButtonType.RenameFavoriteList, TextResources.Resources.COM_TV_RENAME_FAVORITES },
							{ ButtonType.Delete, TextResources.Resources.SID_DELETE },
							{ ButtonType.Unlock, TextResources.Resources.SID_UNLOCK },
							{ ButtonType.LockUnlockTime, TextResources.Resources.TV_SID_LOCK_UNLOCK }
			};


			// Favorite categories always show AddFavorite, RemoveFavorite and ChangeOrder in slots
			// 0 to 2, plus RenameFavoriteList in slot 3 when supported.
			if (category.id == Category.ID.Favorite) {
				// add to favorite
				Logger.Debug( $"show AddFavorite, button {visibleButtonIndex}" );
				// Focusing this slot now speaks the text from OnFocusedAddFavorite. The callback
				// is keyed by the button's Name.
				TTSManager.Instance.AddTTSCallback( buttons[visibleButtonIndex].Name, OnFocusedAddFavorite);

				buttonsMap[ButtonType.AddFavorite] = buttons[visibleButtonIndex];
				buttons[visibleButtonIndex].Text = labels[ButtonType.AddFavorite];
				buttons[visibleButtonIndex].Disabled = false;
				buttons[visibleButtonIndex].Show();
				visibleButtonIndex++;

				Logger.Debug( $"show RemoveFavorite, button {visibleButtonIndex}" );
				buttonsMap[ButtonType.RemoveFavorite] = buttons[visibleButtonIndex];
				buttons[visibleButtonIndex].Text = labels[ButtonType.RemoveFavorite];
				// Removing needs at least one selected channel.
				buttons[visibleButtonIndex].Disabled = (ChannelManagerApp.AppStateArguments.SelectedChannelsCount == 0);
				buttons[visibleButtonIndex].Show();
				visibleButtonIndex++;

				Logger.Debug( $"show ChangeOrder, button {visibleButtonIndex}" );
				buttonsMap[ButtonType.ChangeOrder] = buttons[visibleButtonIndex];
				buttons[visibleButtonIndex].Text = labels[ButtonType.ChangeOrder];
				// ChangeOrder needs a selection that is not the whole list, and it stays off while
				// in change mode.
				buttons[visibleButtonIndex].Disabled = changeMode || ChannelManagerApp.AppStateArguments.SelectedChannelsCount == 0 || ChannelManagerApp.AppStateArguments.AllItemsAreSelected;
				buttons[visibleButtonIndex].Show();
				visibleButtonIndex++;

				if (TVSUtil.IsSupport(Feature.RenameFavoriteList, category))
				{
					Logger.Debug($"show RenameFavoriteList, button {visibleButtonIndex}");
					buttonsMap[ButtonType.RenameFavoriteList] = buttons[visibleButtonIndex];
					buttons[visibleButtonIndex].Text = labels[ButtonType.RenameFavoriteList];
					buttons[visibleButtonIndex].Disabled = false;
					buttons[visibleButtonIndex].Show();
					visibleButtonIndex++;
				}

			} else {
				// Here each action is shown only if TVSUtil.IsSupport allows it, so an action's
				// slot index changes from category to category. That is why presses are matched
				// through buttonsMap and never by index.
				if (TVSUtil.IsSupport(Feature.ChangeNumber, category)) {
					Logger.Debug( $"show ChangeNumber, button {visibleButtonIndex}" );
					buttonsMap[ButtonType.ChangeNumber] = buttons[visibleButtonIndex];
					buttons[visibleButtonIndex].Text = labels[ButtonType.ChangeNumber];

					ButtonState bs = TVSUtil.GetButtonState(Feature.ChangeNumber, ChannelManagerApp.AppStateArguments);
					Logger.Debug($"Disabled: {bs.Disabled}");
					buttons[visibleButtonIndex].Disabled = bs.Disabled;
					buttons[visibleButtonIndex].Show();
					visibleButtonIndex++;
				}

                if (TVSUtil.IsSupport(Feature.Delete, category)) {
                    Logger.Debug($"show Delete, button {visibleButtonIndex}");

                    // Whatever label it shows, this slot is stored under RestoreDelete, so both
                    // the restore and delete labels route to RestoreDeleteButtonClicked. Primary
                    // mode gives the restore label; any other mode gives the delete label.
                    buttonsMap[ButtonType.RestoreDelete] = buttons[visibleButtonIndex];

                    ButtonState bs = TVSUtil.GetButtonState(Feature.Delete, ChannelManagerApp.AppStateArguments);
                    Logger.Debug($"GetButtonState: {bs.Disabled}, {bs.ButtonMode}");

                    buttons[visibleButtonIndex].Disabled = bs.Disabled;
                    buttons[visibleButtonIndex].Text = (bs.ButtonMode == ButtonMode.Primary) ? labels[ButtonType.RestoreDelete] : labels[ButtonType.Delete];
                    buttons[visibleButtonIndex].Disabled = bs.Disabled;

                    buttons[visibleButtonIndex].Show();
					visibleButtonIndex++;
				}

				if (TVSUtil.IsSupport(Feature.Lock, category)) {
					Logger.Debug( $"show Lock, button {visibleButtonIndex}" );
					buttonsMap[ButtonType.LockUnlock] = buttons[visibleButtonIndex];

					ButtonState bs = TVSUtil.GetButtonState(Feature.Lock, ChannelManagerApp.AppStateArguments);
					// The label follows the mode. An unrecognised mode only logs, and the button
					// keeps whatever text its slot had before.
					switch ( bs.ButtonMode) {
						case ButtonMode.Primary:
							buttons[visibleButtonIndex].Text = labels[ButtonType.LockUnlock];
							break;
						case ButtonMode.Secondary:
							buttons[visibleButtonIndex].Text = labels[ButtonType.Unlock];
							break;
						case ButtonMode.TimeLock:
							buttons[visibleButtonIndex].Text = labels[ButtonType.LockUnlockTime];
							break;
						default:
							Logger.Error("Wrong button mode");
							break;
					}

					// The enabled state here comes from the selection, not from bs.Disabled. At
					// least one channel must be selected, and every selected channel must be
					// remembered.
					buttons[visibleButtonIndex].Disabled = (ChannelManagerApp.AppStateArguments.SelectedChannelsCount == 0 || !ChannelManagerApp.AppStateArguments.AllSelectedChannelsAreRemembered);
					buttons[visibleButtonIndex].Show();
					visibleButtonIndex++;
				}

				// Copy and Rename share one position: Rename is shown only when Copy is not
				// supported.
				if (TVSUtil.IsSupport(Feature.CopyChannel, category)) {
					Logger.Debug( $"show CopyChannel, button {visibleButtonIndex}" );
					buttonsMap[ButtonType.Copy] = buttons[visibleButtonIndex];
					buttons[visibleButtonIndex].Text = labels[ButtonType.Copy];
					ButtonState bs = TVSUtil.GetButtonState(Feature.CopyChannel, ChannelManagerApp.AppStateArguments);
					buttons[visibleButtonIndex].Disabled = bs.Disabled;
					buttons[visibleButtonIndex].Show();
					visibleButtonIndex++;
				}else if ( TVSUtil.IsSupport(Feature.RenameChannel, category)) {
					Logger.Debug( $"show RenameChannel, button {visibleButtonIndex}" );
					buttonsMap[ButtonType.Rename] = buttons[visibleButtonIndex];
					ButtonState bs = TVSUtil.GetButtonState(Feature.RenameChannel, ChannelManagerApp.AppStateArguments);
					buttons[visibleButtonIndex].Text = labels[ButtonType.Rename];
					buttons[visibleButtonIndex].Disabled = bs.Disabled;
					buttons[visibleButtonIndex].Show();
					visibleButtonIndex++;
				}

				if (TVSUtil.IsSupport( Feature.Search, category)) {
					Logger.Debug( $"show Search, button {visibleButtonIndex}" );
					buttonsMap[ButtonType.ChannelSearch] = buttons[visibleButtonIndex];
					buttons[visibleButtonIndex].Text = labels[ButtonType.ChannelSearch];
					buttons[visibleButtonIndex].Disabled = false;
					buttons[visibleButtonIndex].Show();
					visibleButtonIndex++;
				}

				if (TVSUtil.IsSupport(Feature.RestoreTVPlusChannel, category)) {
					Logger.Debug( $"show RestoreTVPlus, button {visibleButtonIndex}" );
					buttonsMap[ButtonType.RestoreTVPlus] = buttons[visibleButtonIndex];
					buttons[visibleButtonIndex].Text = labels[ButtonType.RestoreTVPlus];
					buttons[visibleButtonIndex].Disabled = false;
					buttons[visibleButtonIndex].Show();
					visibleButtonIndex++;
				}
			}

			// Exit is disabled here too but is re-enabled below, so in change mode Exit is the
			// only usable button.
			if ( changeMode) {
				foreach ( ButtonBasicText button in buttons) {
					button.Disabled = true;
				}
			}

			// unset all buttons beetween visibleButtonIndex and Exit button
			while (visibleButtonIndex < buttons.Count - 1) {
				// Hides every slot from the first unused one up to, but not including, the last.
				// With 3 slots used out of 8, slots 3 to 6 are hidden.
				Logger.Debug($"unset button {visibleButtonIndex}");
				buttons[visibleButtonIndex++].Hide();
			}

			// show Exit button
			Logger.Debug( $"show Exit, button {buttons.Count - 1}" );
			// The last slot is always Exit, enabled and visible, whatever the category or mode.
			buttonsMap[ButtonType.Exit] = buttons[buttons.Count - 1];
			buttons[buttons.Count - 1].Text = labels[ButtonType.Exit];
			buttons[buttons.Count - 1].Disabled = false;
			buttons[buttons.Count - 1].Show();
		}//UpdateButtonVisibilityForChannels

		/// <summary>
		/// Builds the spoken text for the AddFavorite button. Right after an AddFavorites click, it
		/// announces the added count (when above 0) followed by the focused channel's text. It then
		/// resets lastButtonClickedEvent and AddedChannelsCount, so that announcement is made only
		/// once. Otherwise it speaks the default button text, prefixed with the no-channels message
		/// when the list is empty.
		/// </summary>
		string OnFocusedAddFavorite( Component component, object data ){
			if ( TTSLogic.Instance.lastButtonClickedEvent == (Event)Event.ChannelManagerAddFavoritesButtonClicked) {
				string message = (channelListViewModel.AddedChannelsCount > 0) ? string.Format( TextResources.Resources.TV_SID_BROADCAST_MIX_CH_BEEN_ADDED, channelListViewModel.AddedChannelsCount) : string.Empty;

				int index = channelListViewModel.GetChannelListFocusedItemIndex();
				if (-1 != index) {
					message += TTSLogic.ChannelItemText(channelListViewModel.ChannelItems[index], true);
				}
				TTSLogic.Instance.lastButtonClickedEvent = (Event)Event.NotDefined;
				channelListViewModel.AddedChannelsCount = 0;

				return message;
			}

			string ttsText = string.Empty;

			if (channelListViewModel.ChannelItems.Count == 0) {
				ttsText += TextResources.Resources.TV_SID_NO_CHANNELS + ", ";
			}

			ttsText += TTSManager.DefaultButtonBasicTextText(component, data);
			return ttsText;
		}

		/// <summary>
		/// Acts only on key-down. Return runs the press logic. Left in left-to-right layouts, or
		/// Right in right-to-left ones, asks for focus to move away from the buttons. Returning
		/// true consumes the key; every other key returns false and passes through.
		/// </summary>
		bool OnButtonKeyHandler(object source, View.KeyEventArgs e)
		{
			if (e.Key.State == Key.StateType.Down) {
				if (e.Key.KeyPressedName == "Return") {
					                    return OnButtonPressed(source as ButtonBasicText);
				}
				if ( !Config.IsRTL() && e.Key.KeyPressedName == "Left") {
					EventManager.Instance.SendEvent( (Event)Event.SetFocusFromButton);
					return true;
				}
				if (Config.IsRTL() && e.Key.KeyPressedName == "Right") {
					EventManager.Instance.SendEvent((Event)Event.SetFocusFromButton);
					return true;
				}
			}
			return false;
		}

		void OnButtonClicked(object sender, ExecuteEventArgs e)
		{
			OnButtonPressed(sender as ButtonBasicText);
		}

		/// <summary>
		/// Every button maps to the same KPI event; the button text passed alongside is what tells
		/// them apart in the log.
		/// </summary>
		LogKPI.Event GetKPIEventForButton( ButtonBasicText button){
			return (LogKPI.Event)LogKPI.Event.TV_KPI_EVENT_CHMGR_MENU_EXIT;
		}

		/// <summary>
		/// A null or disabled button returns false without doing anything. Exit is checked before
		/// NotifyChannelListUpdateByApp, so exiting does not send that notification. The button is
		/// compared with each mapped slot; a button with no mapping logs a warning and returns
		/// false.
		/// </summary>
		bool OnButtonPressed( ButtonBasicText button){
			if (button?.Disabled == false) {
				LogKPI.Instance.LogKPIEvent( GetKPIEventForButton( button), button.Text, channelListViewModel.CheckedItems.Count.ToString(), Utils.GetTextFromSIDOrEnterSID( CategoryCache.CurrentCategory.categoryName));

				if (GetButtonForKey( ButtonType.Exit) == button) {
					return ExitButtonClicked();
				}

				Utils.NotifyChannelListUpdateByApp();

				if (GetButtonForKey( ButtonType.RestoreDelete) == button) {
					return RestoreDeleteButtonClicked();
				}

				if (GetButtonForKey( ButtonType.ChannelSearch) == button) {
					return SearchButtonClicked();
				}

				if (GetButtonForKey( ButtonType.Copy) == button) {
					return CopyButtonClicked();
				}

				if (GetButtonForKey( ButtonType.Rename) == button) {
					return RenameButtonClicked();
				}

				if (GetButtonForKey( ButtonType.LockUnlock) == button) {
					return LockButtonClicked();
				}

				if (GetButtonForKey( ButtonType.RestoreTVPlus) == button) {
					return RestoreTVPlusClicked();
				}

				if (GetButtonForKey( ButtonType.AddFavorite) == button) {
					return AddFavoriteClicked();
				}

				if (GetButtonForKey( ButtonType.RemoveFavorite) == button) {
					return RemoveFavoriteClocked();
				}

				if (GetButtonForKey( ButtonType.RenameFavoriteList) == button) {
					return RenameFavoriteListButtonClicked();
				}

				if (GetButtonForKey( ButtonType.ChangeNumber) == button) {
					return ChangeNuberButtonClicked();
				}

				if (GetButtonForKey( ButtonType.ChangeOrder) == button) {
					return ChangeOrderButtonClicked();
				}

				Logger.Warning( $"Unhandled button {button}");
			}
			return false;
		}//bool OnButtonPressed

		bool ChangeNuberButtonClicked(){
			Logger.Debug("Change number button clicked");
			// Change number and change order send the same event; the ChangeMode argument tells
			// the receiver which one it is.
			EventManager.Instance.SendEvent( (Event)Event.ChannelManagerChangeNumberOrderButtonClicked, ChangeMode.ChangeNumber);
			return true;
		}

		bool ChangeOrderButtonClicked() {
			Logger.Debug("Change number button clicked");
			EventManager.Instance.SendEvent((Event)Event.ChannelManagerChangeNumberOrderButtonClicked, ChangeMode.ChangeOrder);
			return true;
		}

		bool RemoveFavoriteClocked() {
			Logger.Debug("Remove favorite button clicked");
            EventManager.Instance.SendEvent((Event)Event.ChannelManagerRemoveFavoriteButtonClicked);
			return true;
		}

		bool AddFavoriteClicked() {
			EventManager.Instance.SendEvent((Event)Event.ChannelManagerAddFavoritesButtonClicked);
			return true;
		}

		bool RestoreTVPlusClicked() {
			EventManager.Instance.SendEvent((Event)Event.ChannelManagerRestoreTVPlusButtonClicked);
			return true;
		}

		/// <summary>
		/// Returns null for an action not in the current layout. Because OnButtonPressed only gets
		/// here with a non-null button, a null result never matches.
		/// </summary>
		private ButtonBasicText GetButtonForKey( ButtonType type){
			ButtonBasicText button;
			buttonsMap.TryGetValue( type, out button);
            return button;
		}

		bool RestoreDeleteButtonClicked() {
			Logger.Debug("Delete button clicked");
			EventManager.Instance.SendEvent( (Event)Event.ChannelManagerRestoreDeleteButtonClicked);
			return true;
		}

		bool SearchButtonClicked() {
			Logger.Debug("Search button clicked");
			EventManager.Instance.SendEvent((Event)Event.ChannelManagerSearchButtonClicked);
			return true;
		}//bool SearchButtonClicked()

		bool CopyButtonClicked() {
			Logger.Debug("Copy button clicked");
			EventManager.Instance.SendEvent((Event)Event.ChannelManagerCopyButtonClicked);
			return true;
		}

		bool RenameButtonClicked() {
			Logger.Debug("Copy button clicked");
			EventManager.Instance.SendEvent((Event)Event.ChannelManagerRenameButtonClicked);
			return true;
		}
        
		bool LockButtonClicked() {
			EventManager.Instance.SendEvent( (Event)Event.ChannelManagerLockUnlockButtonClicked);
			return true;
		}

		bool RenameFavoriteListButtonClicked()
		{
			Logger.Debug("Copy button clicked");
			EventManager.Instance.SendEvent((Event)Event.ChannelManagerRenameFavoritesButtonClicked);
			return true;
		}

		/// <summary>
		/// eventData must be a boxed ButtonType; any other type makes the cast throw. A type with
		/// no slot in the current layout is logged and ignored.
		/// </summary>
		void OnSetFocusToButton(object eventData, object userData)
		{
			Logger.Debug("");
			if (eventData == null) {
				Logger.Error("eventData is null");
				return;
			}

			ButtonType type = (ButtonType)eventData;
			Logger.Debug($"button = {type}");
			if( !buttonsMap.ContainsKey(type) ){
					Logger.Error("no button in buttonMap");
					return;
			}			                         


			FocusManager.Instance.SetCurrentFocusView( buttonsMap[type]);
		}

		private bool ExitButtonClicked() {
			Logger.Debug("");
			EventManager.Instance.SendEvent( (Event) Event.AppExit);
			return true;
		}

		/// <summary>
		/// Used to stop the buttons reacting for a while; UnmuteEvents attaches the handlers again.
		/// </summary>
		internal void MuteEvents()
		{
			UnregisterEvents();
		}

		internal void UnmuteEvents()
		{
			RegisterEvents();
		}

		/// <summary>
		/// Puts focus back on the slot recorded in currentPosition, which is 0 after a category
		/// change.
		/// </summary>
		public void SetFocusOnButtons()
		{
			Logger.Debug($"currentPosition = {currentPosition}");
			FocusManager.Instance.SetCurrentFocusView( buttons[currentPosition]);
		}
	}//class ButtonManager
}
