/*
 * Builds the dialog on creation: a title, a message and one button per view-model entry, placed on
 * a new window layer, after which the used keys are registered again. Destroying it clears the
 * button list, disposes the layout and removes the layer. This happens on a button press, a
 * timeout or an exit key, and a later focus change then finds no buttons. Notification events
 * leave the dialog unchanged.
 */
using System.Collections.Generic;
using Com.Quavilor.TV.NotificationApp.Models;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Com.Quavilor.TV.NotificationApp.Views
{
    /// <summary>
    /// A dialog over the app's views: the view model's title, message and buttons; a button runs its action and
    /// closes the dialog, as Back and Exit do.
    /// </summary>
    internal class InfomationPopup : NotificationView
    {
        /// <summary>
        /// May be null; the dialog then shows an empty title and message and no buttons.
        /// </summary>
        private readonly PopupViewModel viewModel;
        private Layout popupLayout;
        private Layer popupLayer;
        private readonly List<ButtonBasicText> buttons = new List<ButtonBasicText>();

        public InfomationPopup(PopupViewModel viewModel) : base("InfomationPopup", 0, false)
        {
            this.viewModel = viewModel;
        }

        public override View GetUIView() => popupLayout;

        public override void OnNotificationAdded(NotificationInfo info) { }
        public override void OnNotificationUpdated(NotificationInfo info) { }
        public override void OnNotificationDeleted(int uniqueID) { }

        public override void OnTimeOut()
        {
            Destroy();
        }

        public override void OnExitKeyReceived(string key)
        {
            Destroy();
        }

        protected override void OnCreate()
        {
            popupLayout = new Layout(LayoutTypes.FlexV) { Name = "InfomationPopup" };
            popupLayout.Add(new TextBox("C_TextBoxSingleLine_01") { Name = "PopupTitle", Text = viewModel?.Title ?? string.Empty, UnitSize = new UnitSize(52, 6) });
            popupLayout.Add(new TextBox("C_TextBoxMultiLine_01") { Name = "PopupMessage", Text = viewModel?.Message ?? string.Empty, UnitSize = new UnitSize(52, 8) });
            for (int i = 0; i < (viewModel?.ButtonCount ?? 0); i++)
            {
                // Declared inside the loop, so each button's handler keeps its own item rather
                // than the last one.
                var item = viewModel.GetButton(i);
                var button = new ButtonBasicText("C_ButtonBasicText_01") { Name = "PopupButton" + i, Text = item.Text, UnitSize = new UnitSize(20, 7) };
                button.Execute += (s, e) =>
                {
                    // The dialog is torn down before the action runs, so the action runs with its
                    // layer already removed.
                    Destroy();
                    item.ClickAction?.Invoke();
                };
                buttons.Add(button);
                popupLayout.Add(button);
            }
            // On a layer of its own over the app's views, so the arrows stay among its buttons.
            popupLayer = new Layer();
            Window.Instance.AddLayer(popupLayer);
            popupLayer.Add(popupLayout);
            ViewManager.Instance.RegisterUsedKeys();
        }

        protected override void OnDestroy(object hint = null)
        {
            buttons.Clear();
            popupLayout?.UnparentAndDispose();
            popupLayout = null;
            if (popupLayer != null)
            {
                Window.Instance.RemoveLayer(popupLayer);
                popupLayer = null;
            }
        }

        protected override void OnUpdate() { }

        protected override void OnFocusGained()
        {
            if (buttons.Count > 0)
            {
                // Focus starts on the last button, e.g. the second of two.
                FocusManager.Instance.SetCurrentFocusView(buttons[buttons.Count - 1]);
            }
        }
    }
}
