/*
 * Shows a ListOption as a popup on its own top-level layer that covers the whole window and takes
 * all touch and hover input. It reports the chosen index through Selected and the focused index
 * through Focused. Return, an Execute or Click item event, Back, or a tap on the covering layout
 * all end in Hide. Hide disposes the list and layers, removes the TTS callback, and may give focus
 * back to the component passed in. The spoken text for the first tile focused after opening is
 * prefixed with the tuple's title string and the item count.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using System;
using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.App.ChannelList.ChannelListTextResources;
using static Tizen.TV.FLUX.Component.ListBase;

namespace Tizen.TV.App.ChannelList.Common
{
    public class OptionListView
    {

        private bool TTSFirstEntry = true;
        private string TTSFirstEntryString = "";
        /// <summary>
        /// Key under which the speech callback is registered in the constructor and removed in
        /// Hide.
        /// </summary>
        public static string TTSItemName {
            get => "Item0-";
        }

        private ListOption listOption = null;
        private Component parent = null;
        private FluxView rootLayout = null;
        private Layer dimView = null;

        /// <summary>
        /// When false, an accepted choice leaves focus where the Selected handler puts it instead
        /// of returning it to the parent.
        /// </summary>
        private bool moveFocusOnAccept = true;
        /// <summary>
        /// Set by ChooseItem before Hide runs, so Hide can tell a choice apart from Back or a tap
        /// outside.
        /// </summary>
        private bool accepted = false;

        public event EventHandler<uint> Selected;
        public event EventHandler<uint> Focused;

        public Component Parent { get => parent; }

        public OptionListView((ListOption,string) listOptionTuple, Component afterFocusTo, bool moveFocusOnAccept = true)
        {
            listOption = listOptionTuple.Item1;
            listOption.DrawMode = DrawModeType.Overlay2D;
            parent = afterFocusTo;
            Logger.Debug($"parent='{parent}' with drawmode");
            this.moveFocusOnAccept = moveFocusOnAccept;

            listOption.KeyEvent += OnListOptionKeyEvent;
            listOption.ItemClickEvent += OnListOptionItemClickEvent;
            listOption.ListEvent += OnListEvent;
            listOption.Name = "ListOption";

            // Must run before the Add below, because rootLayout is created inside CreateDimView.
            CreateDimView();
            rootLayout.Add(listOption);
            listOption.UpdateLayout();

            EventManager.Instance.SendEvent(Event.OptionListVisible, null);

            TTSManager.Instance.AddTTSCallback(TTSItemName, ttsFunction);
            // Reset so that the first tile spoken after opening carries the title and the item
            // count.
            TTSFirstEntry = true;
            TTSFirstEntryString = listOptionTuple.Item2;
        }

        public void Dispose() {
            Logger.Debug("");
            Hide();
        }

        /// <summary>
        /// Only the first call after opening prepends "title," and the formatted item count; every
        /// later call returns just the tile's MainText. Components other than TextTileSingleLine
        /// yield an empty string.
        /// </summary>
        string ttsFunction(Component component, object data)
        {
            Logger.Debug("");
            if (!(component is TextTileSingleLine)) {
                Logger.Fatal("component is not TextTileBase", "ttsFunction");
                return "";
            }
            string retStr = "";
            if (TTSFirstEntry) {
                TTSFirstEntry = false;
                retStr = TTSFirstEntryString + ",";
                retStr += String.Format(ChannelListTextResources.TextResources.Resources.TV_SID_MIX_ITEMS, listOption.NumOfItem) + ",";
            }
            var tileItem = component as TextTileSingleLine;
            retStr += tileItem.MainText;
            return retStr;
        }

        private void CreateDimView(){
            Logger.Debug("");
            // Guards against creating a second layer for the same popup.
            if(dimView != null){
                return;
            }
            dimView = new Layer(){
                Name = "dimLayer",
            };
            dimView.RaiseToTop();
            Window.Instance.AddLayer(dimView);

            rootLayout = new FluxView(){
                Name = "popupLayout",
            };
            rootLayout.SizeWidth = Window.Instance.Size.Width;
            rootLayout.SizeHeight = Window.Instance.Size.Height;
            dimView.Add(rootLayout);
            rootLayout.TouchEvent += OnPopupLayoutTouchEvent;
            // Consuming touch and hover on the layer stops the views beneath the popup from
            // receiving them while it is open.
            dimView.SetTouchConsumed(true);
            dimView.SetHoverConsumed(true);
        }

        public void SetDataList(List<ListOption.ItemData> list)
        {
            Logger.Debug($"set DataList = {list}");
            listOption.DataList = list;
        }

        public void SetFocusTo(int focused)
        {
            Logger.Debug($"set focus to {focused}");
            // Negative indexes and indexes above NumOfItem fall back to 0; with 5 items, 7 and -1
            // both focus item 0, while 5 is passed through.
            if (focused > listOption.NumOfItem || focused < 0) {
                Logger.Error($"{focused} is too big/small for {listOption.NumOfItem} items");
                focused = 0;
            }
            listOption.SetFocusTo(focused);
        }

        public void SetSelectedItemIndex(int focused)
        {
            Logger.Debug($"set focus to {focused}");
            // Only the upper bound is checked; a too-large index leaves the current selection
            // unchanged.
            if (focused > listOption.NumOfItem) {
                Logger.Error($"{focused} is too big (> {listOption.NumOfItem})");
            }else{
                listOption.SelectItemIndex = focused;
            }
        }
        private void ChooseItem(int index)
        {
            Logger.Debug($"select index: {index}");
            // Set before Selected is raised and before Hide, which reads it to decide whether to
            // move focus.
            accepted = true;
            Selected?.Invoke(this, (uint)index);
            Hide();
        }
        private bool OnListOptionKeyEvent(object sender, View.KeyEventArgs e)
        {
            Logger.Debug($"{e.Key.KeyPressedName}, {e.Key.State}");
            // Arrow keys are reported as handled in both key states.
            if (e.Key.KeyPressedName == "Left" ||
                e.Key.KeyPressedName == "Right" ||
                e.Key.KeyPressedName == "Up" ||
                e.Key.KeyPressedName == "Down"
            ){
                Logger.Debug("Blocking arrow keys");
                return true;
            }

            if (e.Key.State == Key.StateType.Down) {
                // Back closes the popup without raising Selected; accepted stays false, so focus
                // returns to the parent.
                if (e.Key.KeyPressedName == "XF86Back") {
                    var item = sender as ListOption;
                    if (item != null) {
                        Hide();
                    }
                    return true;
                } else if (e.Key.KeyPressedName == "Return"){
                    Logger.Debug("");
                    var item = sender as ListOption;
                    if (item != null) {
                        // Chooses the list's selected index, not necessarily the focused tile.
                        ChooseItem(item.SelectItemIndex);
                        return true;
                    }
                }
            }
            return false;
        }

        void OnListOptionItemClickEvent(object sender, ItemClickEventArgs arg)
        {
            Logger.Debug($"arg.ItemIndex = {arg.ItemIndex}, arg.Type={arg.Type}");
            if(arg.Type == "Execute" || arg.Type == "Click"){
                Logger.Debug("");
                ChooseItem(arg.ItemIndex);
            }
        }

        void OnListEvent(object sender, ListEventArgs e)
        {
            Logger.Debug($"e.EventType={e.EventType}");
            if (e.EventType == ListEventType.ItemFocused) {
                Logger.Debug($"data[0]={((object[])e.data)[0]}, data[1]={((object[])e.data)[1]}");
                Logger.Debug($"param[2]={e.param[2]}, param[3]={e.param[3]}");
                // The focused index is taken from param[3]; negative values are not reported.
                if(e.param[3] >= 0){
                    Focused?.Invoke(this, (uint)e.param[3]);
                }
            }
        }

        /// <summary>
        /// Safe to repeat for the list and layers, because each is nulled after disposal. Every
        /// call still removes the TTS callback and sends OptionListHidden. Focus is moved at most
        /// once, because parent is cleared.
        /// </summary>
        public void Hide()
        {
            Logger.Debug("");
            TTSManager.Instance.RemoveTSCallback(TTSItemName);
            if(listOption != null){
                listOption.KeyEvent -= OnListOptionKeyEvent;
                listOption.ItemClickEvent -= OnListOptionItemClickEvent;
                listOption.ListEvent -= OnListEvent;
                rootLayout?.Remove(listOption);
                listOption.Dispose();
                listOption = null;
            }
            if (rootLayout != null){
                rootLayout.TouchEvent -= OnPopupLayoutTouchEvent;
                dimView?.Remove(rootLayout);
                rootLayout.Dispose();
                rootLayout = null;
            }
            if (dimView != null){
                Window.Instance.RemoveLayer(dimView);
                dimView.Dispose();
                dimView = null;
            }
            Logger.Debug($"parent = '{parent}'");
            if (parent != null) {
                // Focus goes back to the parent after Back or a tap outside, and after a choice
                // only when moveFocusOnAccept is true.
                if (moveFocusOnAccept || !accepted) {
                    Logger.Debug($"Moving focus");
                    FocusManager.Instance.SetCurrentFocusView(parent);
                } else{
                    Logger.Debug($"moveFocusOnAccept={moveFocusOnAccept}, accepted={accepted}");
                }
                parent = null;
            }
            EventManager.Instance.SendEvent(Event.OptionListHidden, null);
        }

        private bool OnPopupLayoutTouchEvent (object source, View.TouchEventArgs e){
            Logger.Debug($"e.Touch.GetMouseButton(0)={e.Touch.GetMouseButton(0)}");

            // Non-primary buttons are swallowed without closing the popup.
            if(e.Touch.GetMouseButton(0) != MouseButton.Primary){
                return true;
            }
            // A primary-button release that reaches the full-window layout closes the popup as a
            // cancel; the press alone does nothing.
            if (e.Touch.GetState(0) == PointStateType.Up){
                Hide();
            }else if(e.Touch.GetState(0) == PointStateType.Down){
                //Do nothing
            }
            return true;
        }

    }
}
