/*
 * Builds a bottom popup that lists playable content and lets the user pick one. Create builds the
 * popup with a single OK button and places it in a base layout aligned top-right. InitItemList
 * must then run to build the option list and attach it to the popup, because Show and Destroy use
 * OptionList without a null check. Show starts the playlist timer and focuses the requested row.
 * The timer firing, the OK button, or the Back or Menu key all tear the view down through Destroy,
 * while Up and Down restart the timer. A click sends a content-changed event carrying the clicked
 * row index.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.BaseComponents;
using System.Collections.Generic;


namespace Tizen.TV.App.DemoPlayer
{
    class DemPlayListView : DemoViewBase
    {
        private PopupBottom PlayListPopup = null;
        private ListOption OptionList = null;

        public DemPlayListView() : base()
        {
        }

        public override bool Create()
        {
            DemoLog.Info("");

            PlayListPopup = new PopupBottom("P_PopupBasicBottom_01")
            {
                Name = DemoTextResources.TextResources.DemoResources.COM_SID_DEMO,
                TitleText = DemoTextResources.TextResources.DemoResources.COM_SID_DEMO
            };
            PlayListPopup.UnitSize = new UnitSize(120, 95); // 120 / 95%
            PlayListPopup.ButtonCount = 1;

            PlayListPopup.ButtonEvent += OnPopupButtonEvent;
            PlayListPopup.KeyEvent += OnPopupKeyEvent;
            PlayListPopup.SetButtonText(0, DemoTextResources.TextResources.DemoResources.SID_OK);
            PlayListPopup.FocusedButtonIndex = 0;

            CreateBaseLayout(PlayListPopup, Aligns.TopRight);

            return true;
        }

        public void InitItemList(List<string> curFileList)
        {
            DemoLog.Info("");

            OptionList = new ListOption("P_ListOption_02")
            {
                Name = "Demo Menu",
                ItemHeight = 10,
                MaxWrapItemNum = 5,
            };

            OptionList.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            OptionList.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;

            OptionList.BackgroundColor = Tizen.NUI.Color.Transparent;
            // Hides the list's own background element so the list draws nothing behind its rows
            // inside the popup.
            OptionList.GetElement("Background").Hide();

            List<ListOption.ItemData> items = new List<ListOption.ItemData>();
            ListOption.ItemData item;
            // With internal demo content an extra "Off" row comes first, which pushes every later
            // row down by one; Show adds the same offset when choosing the row to focus.
            if (DemoDeviceManager.GetInstance().InternalDemoContent())
            {
                item = new ListOption.ItemData()
                {
                    MainText = DemoTextResources.TextResources.DemoResources.SID_OFF
                };
                items.Add(item);
            }
            item = new ListOption.ItemData()
            {
                MainText = DemoTextResources.TextResources.DemoResources.COM_HTS_SID_PLAY_ALL
            };
            items.Add(item);

            // File names follow "Play All" in list order, so file i sits at row i + 2 when the
            // "Off" row exists and at row i + 1 otherwise.
            for (int i = 0; i < curFileList.Count; i++)
            {
                item = new ListOption.ItemData()
                {
                    MainText = curFileList[i]
                };
                items.Add(item);
            }

            OptionList.AddData(items);
            OptionList.ItemClickEvent += OnListItemClickEvent;

            PlayListPopup.AddToCustom(OptionList);
        }

        /// <summary>
        /// UserData is a row index counted without the "Off" row; for example, UserData 1 with
        /// internal content focuses row 2.
        /// </summary>
        public override bool Show(int UserData = 0)
        {
            int SelectedItemIndex = UserData;

            // When this timer fires, OnDemoTimer destroys the view, so the popup closes itself if
            // left alone.
            AddTimer(ENDEMO_TIMER_ID.DEMO_TIMER_PLAYLIST_POPUP);

            base.Show();
            PlayListPopup?.Show();

            OptionList.RaiseToTop();
            if (DemoDeviceManager.GetInstance().InternalDemoContent())
            {
                SelectedItemIndex += 1;
            }
            OptionList.SelectItemIndex = SelectedItemIndex;
            OptionList.SetFocusTo(SelectedItemIndex);

            DemoLog.Info($"UserData = {UserData},SelectedItemIndex = {SelectedItemIndex}");
            return true;
        }
        public override void Destroy()
        {
            DemoLog.Info("");
            // The null check makes a second Destroy, such as the timer firing after OK already
            // closed the popup, return without doing anything, including skipping base.Destroy.
            if (null == PlayListPopup)
            {
                return;
            }
            PlayListPopup?.Hide();
            DeleteTimer(ENDEMO_TIMER_ID.DEMO_TIMER_PLAYLIST_POPUP);
            // The popup is detached from the base layout before it and the list are disposed and
            // base.Destroy disposes the layout.
            RemoveChildView(PlayListPopup);
            OptionList.ItemClickEvent -= OnListItemClickEvent;
            PlayListPopup.ButtonEvent -= OnPopupButtonEvent;
            PlayListPopup.KeyEvent -= OnPopupKeyEvent;

            OptionList.Dispose();
            OptionList = null;

            PlayListPopup.Dispose();
            PlayListPopup = null;
            base.Destroy();
        }

        protected override bool OnDemoTimer(object source, global::System.EventArgs e, ENDEMO_TIMER_ID TimerID)
        {
            DemoLog.Info("");

            Destroy();

            return false;
        }

        private void OnPopupButtonEvent(object sender, PopupBase.ButtonEventArgs e)
        {
            DemoLog.Info("ButtonIndex = " + e.ButtonIndex.ToString());

            if (sender is PopupBase)
            {
                if (PopupBase.EventTypes.ButtonClicked == e.EventType)
                {
                    // ButtonCount is 1, so index 0 is the OK button.
                    if (e.ButtonIndex == 0)
                    {
                        Destroy();
                    }
                }
            }
        }

        private bool OnPopupKeyEvent(object sender, View.KeyEventArgs e)
        {
            DemoLog.Info($"KeyName = {e.Key.KeyPressedName},KeyState = {e.Key.State}");

            if (sender is PopupBottom)
            {
                if (e.Key.State == Tizen.NUI.Key.StateType.Down)
                {
                    DemoCommon.ENDEMO_KEY_TYPE keyType = DemoUtil.GetKeyType(e.Key.KeyPressedName);
                    switch (keyType)
                    {
                        case DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_BACK:
                        case DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_MENU:
                            Destroy();
                            return true;
                        case DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_UP:
                        case DemoCommon.ENDEMO_KEY_TYPE.DEMO_KEY_DOWN:
                            // Navigation restarts the auto-close timer, so the popup closes only
                            // after a period with no Up or Down presses.
                            ResetTimer(ENDEMO_TIMER_ID.DEMO_TIMER_PLAYLIST_POPUP);
                            break;
                    }
                }
            }
            // Up, Down and all other keys return false, leaving them unconsumed by this handler.
            return false;
        }

        private void OnListItemClickEvent(object sender, ListBase.ItemClickEventArgs e)
        {
            DemoLog.Info("clicked item = " + e.ItemIndex.ToString());

            // The popup is only hidden here; its timer keeps running and later calls Destroy. The
            // event carries the raw row index, which still includes the "Off" and "Play All" rows.
            OptionList.SelectItemIndex = e.ItemIndex;

            PlayListPopup?.Hide();
            DemoEventManager.SendEvent(DEMO_EVENT_ID.DEMO_EVENT_CONTENT_CHANGED, e.ItemIndex);
        }
    }
}
