/*
 * Builds and runs the add-channels popup. CreateWindow saves and overrides the caller's TTS read
 * options, registers global EventManager handlers, picks a portrait or landscape layout and wires
 * its buttons. It then gives the layout to CategoryViewModel and ChannelListViewModel to fill.
 * Closing is only signalled, by sending AddChannelsPopupClosed with Add or Cancel; DestroyWindow
 * unsubscribes, detaches handlers and restores the TTS options. Focus moves between the buttons,
 * the channel list, select-all and the categories through events. lastButtonFocused records which
 * button gets focus back.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using TextResources = Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources;


namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// AddChannelsPopupViewModel handles bridge between view and logic when adding channels
    /// </summary>

    internal class AddChannelsPopupViewModel
    {
        /// <summary>
        /// Null until CreateWindow runs and again after DestroyWindow; Show and Hide check for
        /// that.
        /// </summary>
        private IPopupAddChannelsLayout popupLayout = null;
        private CategoryViewModel categoryViewModel = null;
        private ChannelListViewModel channelViewModel = null;
        /// <summary>
        /// Button that SetFocusOnButtons returns focus to; updated by OnFocusGained on either
        /// button.
        /// </summary>
        private ButtonBasicText lastButtonFocused = null;
        /// <summary>
        /// Caller's TTS option, saved so DestroyWindow can put it back; null means there is nothing
        /// to restore.
        /// </summary>
        private TTSLogic.ReadContentOption? callersReadContentOption = null;
        private TTSLogic.ReadContentSubOption? callersReadContentSubOption = null;

        /// <summary>
        /// First category used for PreviewPanel
        /// </summary>
        private static Category PreviewCategory;

        /// <summary>
        /// Creates window and layout elements
        /// </summary>
        /// <returns>popup layout</returns>
        public Tizen.TV.FLUX.Component.Layout CreateWindow(ChannelListViewModel channelViewModel,
            CategoryViewModel categoryViewModel)
        {
            // Save TTS logic content option
            this.callersReadContentOption = TTSLogic.readContentOption;
            // Set only after the caller's value is saved on the line above, so that value is not
            // lost.
            TTSLogic.readContentOption = TTSLogic.ReadContentOption.AddChannels;
            // Save TTS logic content sub option
            this.callersReadContentSubOption = TTSLogic.readContentSubOption;
            TTSLogic.readContentSubOption = TTSLogic.ReadContentSubOption.FirstEntry;

            // Handlers are registered before popupLayout is assigned; ChannelListSelectionChanged
            // checks popupLayout for null before using it.
            SubscribeEvents();

            Logger.Debug("");

            // The layout is fixed at creation; an orientation change closes the popup instead of
            // switching layouts (see AppOrientationChanged).
            if (Config.IsPortrait())
            {
                this.popupLayout = new AddChannelsPortraitLayout(Window.Instance.GetDefaultLayer(), LayoutTypes.Frame, false);
            }
            else
            {
                this.popupLayout = new AddChannelsLayout(Window.Instance.GetDefaultLayer(), LayoutTypes.Frame, false);
            }

            // Default target for SetFocusOnButtons in case neither button has gained focus yet.
            lastButtonFocused = popupLayout.ButtonAdd;

            popupLayout.Title.Text = TextResources.Resources.TV_SID_CH_ADD_CHANNELS;
            popupLayout.ButtonAdd.Text = TextResources.Resources.COM_BUTTON_ADD;
            // Add starts disabled and is enabled only when ChannelListSelectionChanged reports a
            // non-empty selection.
            popupLayout.ButtonAdd.Disabled = true;
            popupLayout.ButtonCancel.Text = TextResources.Resources.SID_CANCEL;
            popupLayout.SelectAll.MainText = TextResources.Resources.SID_SELECT_ALL;

            // Both buttons share OnButtonKeyEvent, which tells them apart by the event source.
            popupLayout.ButtonAdd.KeyEvent += OnButtonKeyEvent;
            popupLayout.ButtonCancel.KeyEvent += OnButtonKeyEvent;
            popupLayout.ButtonAdd.Execute += AddButtonClicked;
            popupLayout.ButtonCancel.Execute += CancelButtonClicked;
            popupLayout.ButtonAdd.FocusGained += OnFocusGained;
            popupLayout.ButtonCancel.FocusGained += OnFocusGained;
            popupLayout.MainLayout.KeyEvent += OnKeyEvent;

            this.channelViewModel = channelViewModel;
            this.categoryViewModel = categoryViewModel;
            // The category view model is given the popup's list and option handler before
            // LoadCategories is called.
            this.categoryViewModel.SetListView(popupLayout.CategoryList, null);
            this.categoryViewModel.listOptionHandler = popupLayout.GetListOption;
            this.categoryViewModel.LoadCategories();

            popupLayout.CategoryList.Show();
            LoadData();

            // Counted after LoadData has bound the layout and set the preview category; with no
            // channels, focus goes to Cancel because the list has no item to focus.
            if (channelViewModel.ChannelItems.Count > 0)
                popupLayout.List.SetFocusTo(0, 0);
            else
                FocusManager.Instance.SetCurrentFocusView(popupLayout.ButtonCancel);

            // The as cast yields null if the chosen layout object is not a Layout.
            return popupLayout as Layout;
        }

        /// <summary>
        /// Registers seven handlers; UnsubscribeEvents removes the same seven, so a new event must
        /// be added to both.
        /// </summary>
        private void SubscribeEvents()
        {
            EventManager.Instance.RegisterEvent(Event.PreviewCategoryChanged, PreviewCategoryChangedEvent);
            EventManager.Instance.RegisterEvent(Event.AppOrientationChanged, AppOrientationChanged);
            EventManager.Instance.RegisterEvent(Event.ChannelListSelectionChanged, ChannelListSelectionChanged);
            EventManager.Instance.RegisterEvent(Event.CategoryChanged, CategoryChangedEvent);
            EventManager.Instance.RegisterEvent(Event.SetFocusOnCategory, FocusCategory);
            EventManager.Instance.RegisterEvent(Event.SetFocusFromButton, SetFocusFromButton);
            EventManager.Instance.RegisterEvent(Event.SetFocusOnButtons, SetFocusOnButtons);
        }

        /// <summary>
        /// Called first in DestroyWindow, so these handlers receive no further events once teardown
        /// starts.
        /// </summary>
        private void UnsubscribeEvents()
        {
            EventManager.Instance.UnregisterEvent(Event.CategoryChanged, CategoryChangedEvent);

            EventManager.Instance.UnregisterEvent(Event.ChannelListSelectionChanged, ChannelListSelectionChanged);
            EventManager.Instance.UnregisterEvent(Event.AppOrientationChanged, AppOrientationChanged);
            EventManager.Instance.UnregisterEvent(Event.PreviewCategoryChanged, PreviewCategoryChangedEvent);

            EventManager.Instance.UnregisterEvent(Event.SetFocusOnCategory, FocusCategory);
            EventManager.Instance.UnregisterEvent(Event.SetFocusFromButton, SetFocusFromButton);
            EventManager.Instance.UnregisterEvent(Event.SetFocusOnButtons, SetFocusOnButtons);
        }

        /// <summary>
        /// Called when channel list selection changed; updates the add button's enabled state
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="userData"></param>
        private void ChannelListSelectionChanged(object eventData, object userData)
        {
            // Expects a tuple of the selected indices and the channel collection. Example:
            // selection {3, 7} enables Add and an empty set disables it. Any other payload is
            // logged and ignored, and a null set leaves the button unchanged.
            if (eventData is ValueTuple<SortedSet<int>, ChannelObservableCollection<ChannelItemData>> data)
            {
                SortedSet<int> channelList = data.Item1;
                if (channelList == null)
                {
                    return;
                }
                bool noneSelected = channelList.Count == 0;
                if (popupLayout != null)
                {
                    popupLayout.ButtonAdd.Disabled = noneSelected;
                }
            }
            else
            {
                Logger.Fatal("Incorrect eventData argument");
            }
        }

        /// <summary>
        /// Called when device orientation has been changed. Popup must be closed.
        /// </summary>
        private void AppOrientationChanged(object eventData, object userData)
        {
            // The popup is closed as a Cancel, so a layout built for the old orientation is not
            // kept.
            Logger.Debug("");
            EventManager.Instance.SendEvent(Event.AddChannelsPopupClosed, AddChannelsButtons.Cancel);
        }

        /// <summary>
        /// OnKeyEvent handle all key events
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        /// <returns>is event used</returns>
        private bool OnKeyEvent(object source, View.KeyEventArgs e)
        {
            // Only key-down is handled; Back closes as Cancel and consumes the key, and any other
            // key returns false so it propagates.
            if (e.Key.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "XF86Back":
                        EventManager.Instance.SendEvent(Event.AddChannelsPopupClosed, AddChannelsButtons.Cancel);
                        return true;

                    default:
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Used to destroy any resources used in creation of the Window
        /// </summary>
        public void DestroyWindow()
        {
            // After unsubscribing, the popup is hidden and the key and focus handlers attached in
            // CreateWindow are removed before the layout reference is dropped.
            UnsubscribeEvents();

            Logger.Debug("");

            if (popupLayout != null)
            {
                this.Hide();
                this.popupLayout.MainLayout.KeyEvent -= this.OnKeyEvent;
                this.popupLayout.ButtonAdd.KeyEvent -= OnButtonKeyEvent;
                this.popupLayout.ButtonCancel.KeyEvent -= OnButtonKeyEvent;

                popupLayout.ButtonAdd.FocusGained -= OnFocusGained;
                popupLayout.ButtonCancel.FocusGained -= OnFocusGained;

                // With popupLayout null, later Show or Hide calls do nothing.
                this.popupLayout = null;
            }

            // Each saved option is cleared after it is restored, so a second DestroyWindow call
            // does not overwrite the TTS state again.
            if (this.callersReadContentOption.HasValue)
            {
                TTSLogic.readContentOption = (TTSLogic.ReadContentOption)(this.callersReadContentOption);
                this.callersReadContentOption = null;
            }
            if (this.callersReadContentSubOption.HasValue)
            {
                TTSLogic.readContentSubOption = (TTSLogic.ReadContentSubOption)(this.callersReadContentSubOption);
                this.callersReadContentSubOption = null;
            }
        }

        /// <summary>
        /// Called when 'ADD' button is clicked
        /// </summary>
        /// <param name="sender">Component executed</param>
        /// <param name="e">EventArgs.Empty</param>
        private void AddButtonClicked(object sender, ExecuteEventArgs e)
        {
            Logger.Debug("");
            // Reports Add as the chosen button; the popup is not torn down here.
            EventManager.Instance.SendEvent(Event.AddChannelsPopupClosed, AddChannelsButtons.Add);
        }

        /// <summary>
        /// Called when 'CANCEL' button is clicked
        /// </summary>
        /// <param name="sender">Component executed</param>
        /// <param name="e">EventArgs.Empty</param>
        private void CancelButtonClicked(object sender, ExecuteEventArgs e)
        {
            Logger.Debug("");
            EventManager.Instance.SendEvent(Event.AddChannelsPopupClosed, AddChannelsButtons.Cancel);
        }

        /// <summary>
        /// OnButtonKeyEvent handle key events
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        /// <returns>is event used</returns>
        private bool OnButtonKeyEvent(object source, View.KeyEventArgs e)
        {
            if (e.Key.State == Key.StateType.Down)
            {
                switch (e.Key.KeyPressedName)
                {
                    case "Return":
                        // Return on a disabled Add reaches the break and returns false, so the key
                        // is not consumed.
                        if (source == popupLayout.ButtonAdd && !this.popupLayout.ButtonAdd.Disabled)
                        {
                            EventManager.Instance.SendEvent(Event.AddChannelsPopupClosed, AddChannelsButtons.Add);
                            return true;
                        }
                        else if (source == popupLayout.ButtonCancel && !this.popupLayout.ButtonCancel.Disabled)
                        {
                            EventManager.Instance.SendEvent(Event.AddChannelsPopupClosed, AddChannelsButtons.Cancel);
                            return true;
                        }
                        break;

                    // Left in left-to-right mode and Right in right-to-left mode both point away
                    // from the buttons toward the list, and both send SetFocusFromButton. That
                    // event is handled below by SetFocusFromButton. The opposite arrow is not
                    // consumed.
                    case "Left":
                        if (Config.IsRTL() == false)
                        {
                            EventManager.Instance.SendEvent(Event.SetFocusFromButton, null);
                            return true;
                        }
                        break;

                    case "Right":
                        if (Config.IsRTL() == true)
                        {
                            EventManager.Instance.SendEvent(Event.SetFocusFromButton, null);
                            return true;
                        }
                        break;

                    default:
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Show
        /// </summary>
        internal void Show()
        {
            // No-op before CreateWindow or after DestroyWindow.
            if (this.popupLayout == null) return;
            this.popupLayout.MainLayout.Show();
        }

        /// <summary>
        /// Hide
        /// </summary>
        internal void Hide()
        {
            if (this.popupLayout == null) return;
            this.popupLayout.MainLayout.Hide();
        }

        /// <summary>
        /// Convenience method to add items to the list
        /// </summary>
        private void LoadData()
        {
            // The layout is bound before the preview category is set, and CategoryAll is used as
            // the starting category.
            channelViewModel.BindLayout(popupLayout);

            channelViewModel.SetPreviewCategory(Category.CategoryAll, true);
        }


        /// <summary>
        /// Called when channel category is changed by user
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="userData"></param>
        private void CategoryChangedEvent(object eventData, object userData)
        {
            // eventData is not type-checked: null throws on GetType, and a payload that is not
            // CategoryEventArgs throws on the cast below.
            Logger.Debug(eventData.GetType().FullName ?? "");

            CategoryEventArgs args = (CategoryEventArgs)eventData;
            Logger.Debug("SetCurrentCategory: " + args.category.categoryName);
            Logger.Debug($"event {args.category}");

            // SetCategory returns a count, which is logged as a string in the KPI event together
            // with the category name resolved through Utils.GetTextFromSIDOrEnterSID.
            int count = channelViewModel.SetCategory(args.category);

            LogKPI.Instance.LogKPIEvent(LogKPI.Event.AddChannelCategoryChange,
                Utils.GetTextFromSIDOrEnterSID(args.category.categoryName),
                count.ToString(), "");
        }

        /// <summary>
        /// Called when preview channel category is changed by user
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="userData"></param>
        private void PreviewCategoryChangedEvent(object eventData, object userData)
        {
            CategoryEventArgs args = (CategoryEventArgs)eventData;
            // PreviewCategory is static, so the last preview category is shared by every instance
            // of this view model.
            PreviewCategory = args.category;

            // Unlike LoadData, which passes true with CategoryAll, the flag here is false.
            channelViewModel.SetPreviewCategory(PreviewCategory, false);
        }

        /// <summary>
        /// Called when FocusCategory event is invoked
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="userData"></param>
        private void FocusCategory(object eventData, object userData)
        {
            // Forwards both arguments unchanged to the category view model.
            this.categoryViewModel.FocusCategory(eventData, userData);
        }

        /// <summary>
        /// Called when event SetFocusOnChannelListFromButtons is invoked
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="userData"></param>
        private void SetFocusFromButton(object eventData, object userData)
        {
            //was empty channel list
            if (channelViewModel.ItemCount()==0)
            {
                // With no channels to focus, focus moves to the categories; this event is handled
                // by FocusCategory above.
                EventManager.Instance.SendEvent(Event.SetFocusOnCategory, null);
            }
            else
            {
                // Otherwise the channel list itself takes focus.
                channelViewModel.SetFocusOnChannelList();
            }
        }

        private void OnFocusGained(object sender, EventArgs e)
        {
            // The cast holds because this handler is attached only to the Add and Cancel buttons,
            // both ButtonBasicText. The channel view model is also told to drop its select-all
            // focus mark.
            lastButtonFocused = (ButtonBasicText)sender;
            channelViewModel.RemoveFocusedSelectAll();
            Logger.Info($"Focused: {lastButtonFocused}");
        }

        private void SetFocusOnButtons(object eventData, object userData)
        {
            // If the channel view model reports select-all as last focused, focus goes back there;
            // otherwise it goes to the remembered button, which is Add by default.
            bool sellectAllFocus = channelViewModel.IsLastFocusedSelectAll();
            Logger.Info($"Focus on: {lastButtonFocused} sellectAllFocus: {sellectAllFocus}");
            if (sellectAllFocus)
            {
                channelViewModel.SetFocusOnSelectAll();
            }
            else
            {
                FocusManager.Instance.SetCurrentFocusView(lastButtonFocused);
            }
        }
    }
}
