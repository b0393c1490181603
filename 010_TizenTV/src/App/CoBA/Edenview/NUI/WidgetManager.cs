/*
 * Shows and hides the app's popups: message boxes, toast popups and a list of registered external
 * widgets. Requests come from in-process callers or over IPC through Received, which is reachable
 * because the constructor registers this instance with the IPC stub singleton. IPC bundles are
 * parsed into MessageBox or ToastPopup objects and handed to shared view singletons such as
 * MessageBoxView and ToastPopupView. A message box requested before the app is shown waits in a
 * single pending slot until CheckDelayedMessageBox runs. DisposeWidget removes the handlers that
 * InitWidget adds to those views, then disposes the views.
 */
namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    using Tizen.NUI;
    using Tizen.TV.FLUX.Component;
    using Tizen.TV.Service.CoBA.BPI;
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.Service.CoBA.Core;
    using Tizen.TV.Service.ViewPlugin.Common;
    using Tizen.TV.Service.ViewPlugin.Page;
    using Tizen.TV.System;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.IO;

    public class WidgetManager : IReceived
    {
        /// <summary>
        /// RegisterWidget rejects duplicates, so each widget appears here at most once.
        /// </summary>
        private List<ExternalWidget> listWidget = new List<ExternalWidget>();

        /// <summary>
        /// Only one pending box is kept; a second request before the app is shown overwrites the
        /// first.
        /// </summary>
        private MessageBox delayedMessageBox = null;
        public delegate void WidgetVisibleChangeHandler(bool bVisible, DimType dimType = DimType.Start);

        private WidgetLoader instanceLoader = null;

        /// <summary>
        /// Process of the latest IPC ShowMessageBox caller; ButtonHandler reports clicks to this
        /// process, so after two callers in a row, clicks from either box go to the second.
        /// </summary>
        private string stubId = null;
        internal event Action<PopupToast> ShowLauncherToastEvent = null;

        /// <summary>
        /// Without this registration Received is never invoked and IPC popup requests are ignored.
        /// </summary>
        public WidgetManager() {
            Singleton<IPC_Stub>.GetInstance().RegisterListener(this);
        }

        public void RegisterWidget(ExternalWidget widget) {
            FSLogger.DebugC("");
            // Contains compares with Equals, so re-registering the same widget throws instead of
            // adding a second entry.
            if (listWidget.Contains(widget)) throw new Exception($"Widget({widget}) is already registered in BPI");
            listWidget.Add(widget);
        }

        public void UnregisterWidget(ExternalWidget widget) {
            FSLogger.DebugC("");
            // Unregistering a widget that is not in the list empties the whole list, dropping
            // every other registration too.
            if (!listWidget.Contains(widget)) {
                FSLogger.ErrorC("Widget isn't registered -> clear all widget list!");
                if (listWidget.Count > 0)
                    listWidget.Clear();
            } else
                listWidget.Remove(widget);
        }

        /// <summary>
        /// Attached to the popup views in InitWidget; each visibility change is re-sent as an
        /// EVENT_POPUP_VISIBLE view event.
        /// </summary>
        internal void ChangeVisible(bool visible, DimType type = DimType.Start) {
            ViewEventHandler.GetInstance().SendViewEvent(ViewEvent.EVENT_POPUP_VISIBLE, new ViewEventArgs(visible, type));
        }
        internal void HideExternalWidget() {
            // Iterates a copy, so changes to listWidget made during an OnHide call do not disturb
            // the loop.
            List<ExternalWidget> listTmp = new List<ExternalWidget>(listWidget);
            listTmp.ForEach(item => item.OnHide());
        }

        /// <summary>
        /// Each call adds another subscription to the view singletons; DisposeWidget removes one of
        /// each.
        /// </summary>
        internal void InitWidget() {
            MessageBoxView.Instance.VisibleChangeHandler += ChangeVisible;
            ToastImagePopupView.Instance.VisibleChangeHandler += ChangeVisible;
            ToastInputTextPopupView.Instance.VisibleChangeHandler += ChangeVisible;

            ToastPopupView.Instance.ShowLauncherToastEvent += ShowLauncherToastPopup;
        }

        internal void InitWidgetLoader() {
            // Only the first call fetches the loader singleton, and CheckTime measures that first
            // call.
            if (instanceLoader == null)
                using (new CheckTime("Init WidgetLoader")) {
                    instanceLoader = Singleton<WidgetLoader>.GetInstance();
                }
        }

        /// <summary>
        /// Each handler is removed before its view is disposed; ToastDebugPopupView has no handler
        /// to remove.
        /// </summary>
        internal void DisposeWidget() {
            MessageBoxView.Instance.VisibleChangeHandler -= ChangeVisible;
            MessageBoxView.Instance.Dispose();

            ToastPopupView.Instance.ShowLauncherToastEvent -= ShowLauncherToastPopup;
            ToastPopupView.Instance.Dispose();

            ToastImagePopupView.Instance.VisibleChangeHandler -= ChangeVisible;
            ToastImagePopupView.Instance.Dispose();

            ToastDebugPopupView.Instance.Dispose();

            ToastInputTextPopupView.Instance.VisibleChangeHandler -= ChangeVisible;
            ToastInputTextPopupView.Instance.Dispose();
        }

        /// <summary>
        /// Releases the exit key that ShowMessageBox registers before showing a box.
        /// </summary>
        public void HideWidget() {
            MessageBoxView.Instance.Hide();
            ToastImagePopupView.Instance.Hide();
            ToastInputTextPopupView.Instance.Hide();
            KeyRegistrant.GetInstance().UnregisterExitKey();
        }

        /// <summary>
        /// Built-in views are hidden first, then every external widget gets OnHide.
        /// </summary>
        internal void HideAll() {
            HideWidget();
            HideExternalWidget();
        }

        public void ShowMessageBox(MessageBox msgBox) {
            FSLogger.InfoC("");
            // show message box after opening application
            if (CurrentState.Shown) {
                // The show is queued through FSEventManager.Send rather than run inline; the exit
                // key is registered just before the box appears.
                FSEventManager.Send((FSEventManager.Object o) => {
                    FSLogger.ErrorC("next loop");
                    KeyRegistrant.GetInstance().RegisterExitKey();
                    MessageBoxView.Instance.Show(msgBox);
                    // make message box to appear on top Z-order.
                    Window.Instance.Raise();
                }, null);
            } else {
                // Shown later by CheckDelayedMessageBox.
                delayedMessageBox = msgBox;
                FSLogger.InfoC("now not shown. Delay message box");
            }
        }

        public void ShowToastPopup(ToastPopup toastPopup) {
            FSLogger.DebugC("");
            // TOP_FULL toasts are shown synchronously; every other position is queued through
            // FSEventManager.Send.
            if (toastPopup.ToastPosition() == ToastPopup.Position.TOP_FULL) {
                ToastPopupView.Instance.Show(toastPopup);
            } else {
                FSEventManager.Send((FSEventManager.Object o) => {
                    ToastPopupView.Instance.Show(toastPopup);
                }, null);
            }
        }

        public void ShowLauncherToastPopup(PopupToast toast)
        {
            // With no subscriber the toast is dropped silently.
            ShowLauncherToastEvent?.Invoke(toast);
        }

        internal void HideImageToastPopup() {
            ToastPopupView.Instance.HideImageToastPopup();
        }

        internal void HideToastPopup() {
            ToastPopupView.Instance.HideToastPopup();
        }

        internal void UpdateImageToastPopup(bool isPartial) {
            ToastPopupView.Instance.UpdateImageToastPopup(isPartial);
        }

        public void ShowToastDebugPopup(ToastPopup toastPopup) {
            FSLogger.DebugC("");
            // Outside develop mode nothing is shown and only the message is logged.
            if (FSSystemProperty.IsDevelopMode) {
                FSEventManager.Send((FSEventManager.Object o) => {
                    // A toast without an image URL goes to the debug view, one with an image goes
                    // to the image toast view.
                    if (toastPopup.ImageUrl() == null)
                        ToastDebugPopupView.Instance.Show(toastPopup);
                    else
                        ToastImagePopupView.Instance.Show(toastPopup);
                }, null);
            }
            else {
                FSLogger.DebugC("It is not develope mode. Do not show error pop up");
                FSLogger.ErrorC("Error msg: %s1", toastPopup.Message());
            }
        }

        /// <summary>
        /// Unlike the public ShowMessageBox, this shows the box directly, without queuing and
        /// without registering the exit key, then clears the slot so it shows only once.
        /// </summary>
        public void CheckDelayedMessageBox() {
            if (delayedMessageBox != null) {
                MessageBoxView.Instance.Show(delayedMessageBox);
                delayedMessageBox = null;
            }
        }

        internal void ShowPopupForAppRecorveryAtBoot() {
            using (new CheckTime("ShowPopupForAppRecorveryAtBoot")) {
                try {
                    // The recovery box is requested only when the performance mode is 1 and the
                    // marker file exists; any exception is logged and swallowed.
                    FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.PERFORMANCE_MODE, out int perfmode);
                    bool isFile = File.Exists("/tmp/app_recovery_at_boot");
                    FSLogger.InfoC("perfmode = %d1, isFile = %s1", perfmode, (isFile) ? "T" : "F");
                    if (perfmode == 1 && isFile) {
                        List<MessageBox.Button> buttons = new List<MessageBox.Button> {
                            new MessageBox.Button("Check")
                        };
                        MessageBox msgBox = new MessageBox("App Recovery Mode Run", "", buttons);
                        ShowMessageBox(msgBox);
                    }
                }
                catch (Exception e) {
                    FSLogger.Error(e);
                }
            }
        }

        /// <summary>
        /// Matches on the exact simple name of the runtime type and returns at the first match.
        /// </summary>
        internal bool IsExternalMangoWidgetExist() {
            foreach(ExternalWidget widget in listWidget) {
                FSLogger.DebugC("%s1", widget.GetType().Name);
                if(widget.GetType().Name == "MangoAuthWidget") {
                    FSLogger.ErrorC("mango exists.");
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unknown function names are ignored; only the message box path records the caller in
        /// stubId.
        /// </summary>
        public void Received(string process, string funcName, Tizen.Applications.Bundle data) {
            FSLogger.DebugC("%s1", funcName);
            switch(funcName) {
                case "ShowMessageBox":
                    stubId = process;
                    ShowMessageBox(data);
                    break;
                case "ShowToastPopup":
                    ShowToastPopup(data);
                    break;
            }
        }
        /// <summary>
        /// The button index and box ID are read back from the view at click time; a negative index
        /// sends no callback.
        /// </summary>
        private void ButtonHandler() {
            int buttonIndex = MessageBoxView.Instance.SelectedButtonIndex;
            int msgBoxId = MessageBoxView.Instance.CurrentMsgBoxID;
            FSLogger.DebugC("%d1 : ", buttonIndex);
            if (buttonIndex < 0) {
                FSLogger.ErrorC("Wrong selected index");
                return;
            }
            Singleton<IPCManager>.GetInstance().InvokeMsgBoxButtonCB(msgBoxId, buttonIndex, stubId);
        }
        /// <summary>
        /// TryGetItem leaves a missing value null, and int.Parse(null) throws, which the catch
        /// below logs. So a bundle missing MSGFOCUSINDEX, MSGDIMTYPE, MSGBUTTONNUM, MsgBoxId or
        /// MsgBoxType shows nothing, while title, contents and images may be absent. Numbers are
        /// parsed with invariant culture and NumberStyles.Any, so surrounding spaces and a sign are
        /// accepted.
        /// </summary>
        private void ShowMessageBox(Tizen.Applications.Bundle data) {
            try {
                data.TryGetItem("MSGTITLE", out string title);
                data.TryGetItem("MSGCONTENTS", out string content);
                data.TryGetItem("MSGFOCUSINDEX", out string tmpIndex);
                int focusIndex = int.Parse(tmpIndex, NumberStyles.Any, CultureInfo.InvariantCulture);
                data.TryGetItem("MSGIMG", out string img_resource);
                data.TryGetItem("MSGICON", out string icon_resource);
                data.TryGetItem("MSGDIMTYPE", out string tmpDimType);
                DimType dimType = (DimType)int.Parse(tmpDimType, NumberStyles.Any, CultureInfo.InvariantCulture);
                data.TryGetItem("MSGBUTTONNUM", out string tmpNumber);
                int buttonNumber = int.Parse(tmpNumber, NumberStyles.Any, CultureInfo.InvariantCulture);
                List<MessageBox.Button> buttons = new List<MessageBox.Button>();
                // For MSGBUTTONNUM "2" the keys BUTTON0 and BUTTON1 are read; a missing key still
                // adds a button with a null label.
                for (int i = 0; i < buttonNumber; i++) {
                    string key = "BUTTON" + i.ToString();
                    data.TryGetItem(key, out string buttonStr);
                    // Every button shares ButtonHandler, so any click is forwarded over IPC.
                    buttons.Add(new MessageBox.Button(buttonStr, ButtonHandler));
                }

                MessageBox msgBox = new MessageBox(title, content, buttons, focusIndex, dimType);
                data.TryGetItem("MsgBoxId", out string tmpMsgID);
                int msgId = int.Parse(tmpMsgID, NumberStyles.Any, CultureInfo.InvariantCulture);
                msgBox.ID = msgId;
                data.TryGetItem("MsgBoxType", out string tmpMsgType);
                MessageBox.MsgType msgType = (MessageBox.MsgType)int.Parse(tmpMsgType, NumberStyles.Any, CultureInfo.InvariantCulture);
                msgBox.SetType(msgType);
                // Extra contents are optional: a missing key or a count of zero or less skips
                // them; for "3", MsgExtraContent0 to MsgExtraContent2 are read.
                if (data.TryGetItem("MsgExtraNum", out tmpNumber)) {
                    int extraNumber = int.Parse(tmpNumber, NumberStyles.Any, CultureInfo.InvariantCulture);
                    if (extraNumber > 0) {
                        List<string> extraContents = new List<string>();
                        for (int i = 0; i < extraNumber; i++) {
                            string key = "MsgExtraContent" + i.ToString();
                            data.TryGetItem(key, out string extraContent);
                            extraContents.Add(extraContent);
                        }
                        msgBox.SetExtraContents(extraContents);
                    }
                }
                if (!string.IsNullOrEmpty(img_resource)) {
                    msgBox.SetImage(img_resource);
                }
                if (!string.IsNullOrEmpty(icon_resource)) {
                    msgBox.SetIconImage(icon_resource);
                }
                // Goes through the public overload, so a box that arrives before the app is shown
                // is delayed.
                ShowMessageBox(msgBox);
            }
            catch (Exception e) {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// TOASTTYPE, TOASTPOS and TOASTTIME are required; missing or unparsable values throw and
        /// are logged, and no toast is shown.
        /// </summary>
        private void ShowToastPopup(Tizen.Applications.Bundle data) {
            try {
                data.TryGetItem("TOASTMSG", out string message);
                data.TryGetItem("TOASTIMG", out string img_resource);
                data.TryGetItem("TOASTBGIMG", out string bgImg_resource);
                data.TryGetItem("TOASTTYPE", out string tmpType);
                ToastPopup.Type type = (ToastPopup.Type)int.Parse(tmpType, NumberStyles.Any, CultureInfo.InvariantCulture);
                data.TryGetItem("TOASTPOS", out string tmpPos);
                ToastPopup.Position toastPosition = (ToastPopup.Position)int.Parse(tmpPos, NumberStyles.Any, CultureInfo.InvariantCulture);
                data.TryGetItem("TOASTTIME", out string tmpTime);
                // uint.Parse throws OverflowException on a negative time, which the catch handles.
                uint time = uint.Parse(tmpTime, NumberStyles.Any, CultureInfo.InvariantCulture);
                ToastPopup toastPopup = new ToastPopup(message, type, toastPosition, time);
                if (!string.IsNullOrEmpty(img_resource))
                    toastPopup.SetImageUrl(img_resource);
                if (!string.IsNullOrEmpty(bgImg_resource))
                    toastPopup.SetBGImageUrl(bgImg_resource);
                // If no ViewController is resolved, the state update is skipped and the toast is
                // still shown.
                Singleton.Resolve<ViewController>()?.ShowToastPopupState();
                ShowToastPopup(toastPopup);
            }
            catch (Exception e) {
                FSLogger.Exception(e);
            }
        }
    }
}
