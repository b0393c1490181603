/*
 * Shows short on-screen notices on the TV UI in three forms, chosen by the position carried in
 * each ToastPopup. A MIDDLE notice is built as a PopupToast and passed to ShowLauncherToastEvent
 * without being placed here. Other text notices go on a private top layer, inside a holder
 * component that either fills the window or forms a strip above the bottom edge beside the folded
 * sidebar. IMAGE and BGIMAGE notices use the nested ImageToastPopup, which is kept and updated
 * across calls instead of being rebuilt. One shared timer, rearmed by each non-MIDDLE Show,
 * removes the text notice when it ticks, and a window resize handler recomputes the holder and
 * image toast geometry.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal class ToastPopupView : IDisposable
    {
        /// <summary>
        /// Created on first access through Instance; every later access returns this same object.
        /// </summary>
        private static ToastPopupView instance;
        public static ToastPopupView Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ToastPopupView();
                }
                return instance;
            }
        }

        /// <summary>
        /// Receives the MIDDLE toast, which this class never adds to a layer; subscribers decide
        /// where it appears. It is still removed and disposed by the next DestroyPopup.
        /// </summary>
        internal event Action<PopupToast> ShowLauncherToastEvent = null;
        /// <summary>
        /// Creates the single shared timer with a 3000 ms interval; Show overwrites the interval
        /// with GetInterval before each start.
        /// </summary>
        private ToastPopupView()
        {
            if (timer == null)
            {
                timer = new Timer(3000);
                timer.Tick += OnToastPopupTimerTick;
            }
        }

        /// <summary>
        /// currentPosition is set before any other step because IsImageToastPopupCase, AngleChanged
        /// and the timer tick all read it.
        /// </summary>
        public void Show(ToastPopup toastPopup)
        {
            FSLogger.InfoC("%s1", FSLogger.GetEnumName(toastPopup.ToastPosition()));
            currentPosition = toastPopup.ToastPosition();

            // wakeup을 처리하는 경우 AppKill 인지 바로 Show 할지 몰라, 일단 state 체크 후 Show 한다
            string focusedID = CurrentState.FocusedTile?.ID ?? "";
            // In DIM show mode an IMAGE or BGIMAGE notice is dropped unless the settings tile has
            // focus. This returns before DestroyPopup, so any text notice already shown stays up.
            if (CurrentState.GetShowModeState(CurrentState.CurrentMode) == ShowModeState.DIM
                && IsImageToastPopupCase() && focusedID!= GUIDef.SETTING_TILE_ID)
            {
                FSLogger.ErrorC("ignore home&%s1", FSLogger.GetEnumName(currentPosition));
                return;
            }

            // Removes only the previous text toast and its holder and stops the timer; the image
            // toast is left in place so it can be updated below.
            DestroyPopup();

            // The MIDDLE branch starts no timer, so this toast lasts until the next Show or
            // HideToastPopup.
            if (currentPosition == ToastPopup.Position.MIDDLE)
            {
                FSLogger.DebugC("IsWait = %s1, message=%s2", (MessageBoxView.Instance.IsWaitToastPopup ? "T" : "F"), toastPopup.Message());
                CreateToast(GetLineCount(toastPopup.Message()), false);
                toast.MessageText = toastPopup.Message();
                toast.ParentOrigin = ParentOrigin.TopCenter;
                toast.UpdateLayout();
                ShowLauncherToastEvent?.Invoke(toast);

                // Play TTS
                // IMAGE, ALERT popup일때는 ttsPlay 지시한 자리에서 wait(global 요청이면 안함)
                TtsPlayer.Play(toastPopup.Message(),
                    MessageBoxView.Instance.IsWaitToastPopup ? TtsPlayer.ContentPosition.Front : TtsPlayer.ContentPosition.Back);
            }
            else
            {
                // The layer and the resize subscription are made once and reused by every later
                // Show, so AngleChanged is attached only once.
                if (layer == null)
                {
                    layer = new Layer();
                    Window.Instance.AddLayer(layer);
                    Window.Instance.Resized += new EventHandler<Window.ResizedEventArgs>(AngleChanged);
                }
                layer.RaiseToTop();

                if (IsImageToastPopupCase())
                {
                    FSLogger.InfoC("%s1 / %s2", toastPopup.ImageUrl(), toastPopup.BGImageUrl());

                    // An image toast needs both an icon URL and a background URL. With IMAGE and
                    // either one missing, nothing new is drawn, yet the TTS and timer steps below
                    // still run.
                    if (!string.IsNullOrEmpty(toastPopup.ImageUrl()) && !string.IsNullOrEmpty(toastPopup.BGImageUrl()))
                    {
                        // A new image toast starts at opacity 0 and fades in from
                        // ImageBox_ResourceReady once its icon has loaded.
                        if (imageToast == null)
                        {
                            imageToast = new ImageToastPopup(toastPopup.Message(), toastPopup.ImageUrl(), toastPopup.BGImageUrl(), toastPopup.ToastPosition());
                            layer.Add(imageToast);
                            imageToast.UpdateLayout();
                        }
                        else
                        {
                            bool isUpdated = imageToast.UpdateInfo(toastPopup.Message(), toastPopup.ImageUrl(), toastPopup.BGImageUrl());
                            // UpdateInfo returns false when the icon URL is unchanged, so no new
                            // load will raise ResourceReady; size and fade-in must be triggered
                            // here instead. On true the reload fades it in.
                            if (!isUpdated)
                            {
                                imageToast.UpdateSize();
                                imageToast.ShowImageToast();
                            }
                        }
                    }
                    else if (currentPosition == ToastPopup.Position.BGIMAGE)    // for home (there isn't image to show on background icon area)
                    {
                        // Returns before TTS and the timer, so a BGIMAGE request without both
                        // images has no effect apart from the DestroyPopup above.
                        return; // 항상 bg+image만 발송. 그게 아니면 별도로 처리하지 않고 모두 무시
                    }
                }
                else
                {
                    // The measured line count picks the single-line or multi-line toast template.
                    // LT passes center as true, giving a full-window holder with the toast
                    // centred; other positions get the bottom strip.
                    int lineCount = GetLineCount(toastPopup.Message());
                    CreatePopup(lineCount, toastPopup.ToastPosition() == ToastPopup.Position.LT);
                    toast.MessageText = toastPopup.Message();
                    toast.UpdateLayout();
                    toast.Show();
                }

                FSLogger.DebugC("IsWait = %s1, message=%s2", (MessageBoxView.Instance.IsWaitToastPopup ? "T" : "F"), toastPopup.Message());

                // Play TTS
                // ALERT popup일때는 ttsPlay 지시한 자리에서 wait(global 요청이면 안함)
                TtsPlayer.Play(toastPopup.Message(),
                    MessageBoxView.Instance.IsWaitToastPopup ? TtsPlayer.ContentPosition.Front : TtsPlayer.ContentPosition.Back);

                // Run Timer
                timer.Interval = GetInterval(toastPopup.ToastPosition(), toastPopup.Timeout());
                timer.Start();
            }
        }

        private bool IsImageToastPopupCase()
        {
            return currentPosition == ToastPopup.Position.IMAGE || currentPosition == ToastPopup.Position.BGIMAGE;
        }

        /// <summary>
        /// Recomputes the holder geometry with the same formulas CreatePopup uses, so both must
        /// change together. In RTL the strip starts at x 0 instead of after the folded sidebar, and
        /// its height is 70 in portrait mode or 84 otherwise.
        /// </summary>
        void AngleChanged(object sender, Window.ResizedEventArgs e)
        {
            if (rect != null && toast != null)
            {
                rect.UnitPosition = currentPosition == ToastPopup.Position.LT
                                       ? new UnitPosition(0, 0)
                                       : new UnitPosition(SystemProperty.Instance.UIDirection == UIDirection.RTL ? 0 : GUIDef.SIDEBAR_FOLDED_WIDTH, 0);
                rect.UnitSize = currentPosition == ToastPopup.Position.LT
                                       ? new UnitSize(GUIDef.WINDOW_WIDTH, GUIDef.WINDOW_HEIGHT)
                                       : new UnitSize(GUIDef.WINDOW_WIDTH - GUIDef.SIDEBAR_FOLDED_WIDTH, CurrentState.PortraitMode ? 70 : 84);
                rect.UpdateLayout();
            }
            if (imageToast != null)
            {
                imageToast.UpdateSize();
            }
        }

        /// <summary>
        /// Fades the image toast out without disposing it, so a later Show can reuse and update it.
        /// </summary>
        public void HideImageToastPopup()
        {
            imageToast?.HideImageToast();
        }

        public void HideToastPopup()
        {
            DestroyPopup();
        }

        /// <summary>
        /// Re-applies the image toast position and layout; it does nothing when no image toast
        /// exists.
        /// </summary>
        public void UpdateImageToastPopup(bool isPartial)
        {
            if (imageToast != null)
            {
                imageToast.UpdateSize();
            }
        }

        /// <summary>
        /// Measures the message by laying it out in a temporary multi-line text box 104 units wide
        /// at size T28, reads LineCount, then disposes the box. A result above 1 selects the taller
        /// toast template.
        /// </summary>
        private int GetLineCount(string message)
        {
            var textBox = new TextBox("C_TextBoxMultiLine_01");
            textBox.UnitSize = new UnitSize(104 /*120-16(PADDING_LEFT+PAYINGCARDING_RIGHT)*/, 10);
            textBox.MultiLine = true;
            textBox.PointSize = Constant.T28;
            textBox.HorizontalAlign = HorizontalAlignment.Begin;
            textBox.Text = message;
            textBox.TextWeight = "QuavilorOneUI_500";
            var lineCount = textBox.LineCount;
            textBox.Dispose();
            return lineCount;
        }

        /// <summary>
        /// Expects layer to exist, since Show creates it before this call. The holder is created
        /// once per popup lifetime, and the toast is added to it only when freshly created.
        /// </summary>
        private void CreatePopup(int lineCount, bool center = true)
        {
            if (rect == null)
            {
                rect = new Component
                {
                    UnitPosition = center
                                ? new UnitPosition(0, 0)
                                : new UnitPosition(SystemProperty.Instance.UIDirection == UIDirection.RTL ? 0 : GUIDef.SIDEBAR_FOLDED_WIDTH, 0),
                    UnitSize = center
                            ? new UnitSize(GUIDef.WINDOW_WIDTH, GUIDef.WINDOW_HEIGHT)
                            : new UnitSize(GUIDef.WINDOW_WIDTH - GUIDef.SIDEBAR_FOLDED_WIDTH, CurrentState.PortraitMode ? 70 : 84)
                };
                layer.Add(rect);
            }

            if (toast == null)
            {
                CreateToast(lineCount, center);
                rect.Add(toast);
            }
        }

        /// <summary>
        /// Does nothing if a toast already exists, so a second call cannot replace its template.
        /// Show destroys the old toast first, so a fresh one is built on each call.
        /// </summary>
        private void CreateToast(int lineCount, bool center = true)
        {
            if (toast == null)
            {
                if (lineCount > 1)
                {
                    toast = new PopupToast("P_PopupToast_03");
                }
                else
                {
                    toast = new PopupToast("P_PopupToast_01");
                }

                toast.Name = "EdenToast";
                toast.UnitSize = new UnitSize(110 /*INCLUDE LT STRIP WIDTH /120-(PADDING_LEFT+PAYINGCARDING_RIGHT)*/, 10);
                toast.Focusable = false; // Toast는 Focus를 타지 않도록한다.
                toast.PositionUsesPivotPoint = true;

                // Centred toasts sit in the middle of the holder; non-centred ones are anchored to
                // its bottom centre.
                toast.ParentOrigin = center ? ParentOrigin.Center : ParentOrigin.BottomCenter;
                toast.PivotPoint = center ? PivotPoint.Center : PivotPoint.BottomCenter;
            }
        }

        /// <summary>
        /// Can be called repeatedly: each part is checked for null and cleared, and the timer is
        /// stopped. It never touches the layer or the image toast.
        /// </summary>
        private void DestroyPopup()
        {
            FSLogger.InfoC("destroy");

            if (toast != null)
            {
                toast.Unparent();
                toast.Dispose();
                toast = null;
            }

            if (rect != null)
            {
                if (layer != null)
                {
                    layer?.Remove(rect);
                }
                rect.Dispose();
                rect = null;
            }

            timer?.Stop();
        }

        /// <summary>
        /// Releases the popup first, then the layer together with its resize subscription, then the
        /// image toast, then the timer with its tick handler detached.
        /// </summary>
        public void Dispose()
        {
            DestroyPopup();
            if (layer != null)
            {
                Window.Instance.Resized -= AngleChanged;
                Window.Instance.RemoveLayer(layer);
                layer.Dispose();
                layer = null;
            }

            if (imageToast != null)
            {
                layer?.Remove(imageToast);
                imageToast.Dispose();
                imageToast = null;
            }

            if (timer != null)
            {
                timer.Stop();
                timer.Tick -= OnToastPopupTimerTick;
                timer.Dispose();
                timer = null;
            }
        }

        private Timer timer = null;
        private Layer layer = null;
        private PopupToast toast = null;
        private Component rect = null;
        private ImageToastPopup imageToast = null;
        private ToastPopup.Position currentPosition = ToastPopup.Position.LT;

        /// <summary>
        /// For BGIMAGE the tick does nothing and returns true, which keeps the NUI timer repeating;
        /// for any other position the popup is destroyed, which also stops the timer.
        /// </summary>
        private bool OnToastPopupTimerTick(object o, Timer.TickEventArgs args)
        {
            if (currentPosition == ToastPopup.Position.BGIMAGE)
            {
                return true;
            }
            else
            {
                DestroyPopup();
                return true;
            }
        }

        /// <summary>
        /// A non-zero timeout replaces the per-position default, and TTS triples the result. For
        /// example, IMAGE with timeout 0 and TTS on gives 10000 × 3 = 30000 ms, while LT with
        /// timeout 4000 and TTS off gives 4000 ms.
        /// </summary>
        private uint GetInterval(ToastPopup.Position position, uint timeout)
        {
            uint interval = 0;
            switch (position)
            {
                case ToastPopup.Position.MIDDLE:
                    interval = 5000;
                    break;
                case ToastPopup.Position.IMAGE:
                    interval = 10000;
                    break;
                default:
                    interval = 3000;
                    break;
            }

            if (timeout != 0)
            {
                interval = timeout;
            }

            // tts 읽어주는동안 충분한 시간을 줘야한다
            if (TtsPlayer.FlagEnable())
            {
                interval *= 3;
            }

            return interval;
        }

        /// <summary>
        /// A horizontal flex layout holding a background frame with an icon on the left and up to
        /// two lines of text on the right. It starts transparent and only becomes visible through
        /// ShowImageToast.
        /// </summary>
        private class ImageToastPopup : Layout
        {
            private Layout layoutBG;
            private Layout layoutIcon;
            private Layout layoutText;
            private ImageBox imgBox;
            private TextBox txtBox;

            private string urlIcon;
            private string urlBG;

            private string text;
            private FluxAnimation imageAnimation;
            private ToastPopup.Position position;

            private readonly UnitSize defaultSize = new UnitSize(71, 24); // 2 + 21 + 2 + 43 + 3

            public ImageToastPopup(string text, string urlIcon, string urlBG, ToastPopup.Position position) : base(LayoutTypes.FlexH)
            {
                Opacity = 0;

                this.text = text;
                this.urlIcon = urlIcon;
                this.urlBG = urlBG;
                this.position = position;

                // for fullscreen
                if (position == ToastPopup.Position.IMAGE)
                {
                    UnitSize = new UnitSize(GUIDef.WINDOW_WIDTH, GUIDef.WINDOW_HEIGHT);
                    UnitPosition = new UnitPosition(0, 0);
                    LayoutParam.Padding.Top = 6; // 12-6 GUI
                    LayoutParam.Padding.Left = 6; // 12-6 GUI
                    LayoutParam.Padding.Right = 6; // 12-6 GUI
                    LayoutParam.Align = Aligns.RightCenter;
                }
                // for bgicon : notibar
                else if (position == ToastPopup.Position.BGIMAGE)
                {
                    UnitSize = defaultSize;
                    UnitPosition = GetUnitPosition();
                }

                // The background frame carries the background image and contains both the icon
                // area and the text area.
                layoutBG = new Layout(LayoutTypes.Frame)
                {
                    UnitSize = defaultSize,
                    BackgroundImage = urlBG
                };
                layoutBG.LayoutParam.ItemGap = 0;

                Add(layoutBG);

                layoutIcon = new Layout
                {
                    UnitSize = new UnitSize(21, 23),
                };
                layoutIcon.LayoutParam.Padding.Left = 2;
                layoutIcon.LayoutParam.Padding.Top = 2;

                layoutBG.Add(layoutIcon);

                // The icon load is asynchronous; ResourceReady drives the first fade-in.
                imgBox = new ImageBox(urlIcon)
                {
                    UnitSize = new UnitSize(19, 19),
                };
                layoutIcon.Add(imgBox);
                imgBox.ResourceReady += ImageBox_ResourceReady;

                layoutText = new Layout
                {
                    UnitSize = new UnitSize(48, 23),
                };

                layoutText.LayoutParam.Padding.Top = 2;
                layoutText.LayoutParam.Padding.Left = 2;
                layoutText.LayoutParam.Padding.Right = 3;

                layoutBG.Add(layoutText);

                // OverflowOption 2 together with the 43×20 box limits how much text fits beside
                // the icon.
                txtBox = new TextBox("C_TextBoxMultiLine_01")
                {
                    UnitSize = new UnitSize(43, 20),
                    ThemeTextColorChip = "CC_Basic1100",
                    MultiLine = true,
                    PointSize = Constant.T24,
                    HorizontalAlign = HorizontalAlignment.Begin,
                    VerticalAlign = VerticalAlignment.Center,
                    OverflowOption = 2,
                    TextWeight = "QuavilorOneUI_400",
                    Text = text,
                };
                layoutText.Add(txtBox);

                UpdateSize();
            }

            /// <summary>
            /// Reuses one animation object for both directions and clears it first, so a fade-out
            /// cancels a running fade-in and vice versa. The fade-out takes 200 ms, and the fade-in
            /// in ShowImageToast takes 300 ms.
            /// </summary>
            public void HideImageToast()
            {
                if (imageAnimation == null)
                {
                    imageAnimation = new FluxAnimation(300);
                }

                imageAnimation.Clear();
                imageAnimation.AnimateTo(this, "Opacity", 0, 0 /* delay */, 200, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
                imageAnimation.Play();
            }

            public void ShowImageToast()
            {
                if (imageAnimation == null)
                {
                    imageAnimation = new FluxAnimation(300);
                }

                imageAnimation.Clear();
                imageAnimation.AnimateTo(this, "Opacity", 1, 0 /* delay */, 300, GUIDef.ALPHAFUNCTION_FLUX_BASIC);
                imageAnimation.Play();
            }

            /// <summary>
            /// Only a successful load fades the toast in; if the icon fails to load, the toast
            /// stays invisible.
            /// </summary>
            private void ImageBox_ResourceReady(object sender, ImageBox.ResourceReadyEventArgs e)
            {
                if (imgBox.LoadingStatus == ImageBox.LoadingStatusTypes.Ready)
                {
                    ShowImageToast();
                }
            }

            // true: 호출되어진 곳(=호출하는 곳에서 CompositeImageAndUpdateIconStatus 로 합성할 수 있도록 update가 필요)
            // false: 이 함수내에서 바로 show/merge 함수를 호출해주면 됨
            public bool UpdateInfo(string text, string urlIcon, string urlBG)
            {
                if (string.Compare(txtBox.Text, text, StringComparison.InvariantCulture) != 0)
                {
                    txtBox.Text = text;
                }

                if (string.Compare(imgBox.ResourceUrl, urlIcon, StringComparison.InvariantCulture) != 0)
                {
                    imgBox.ResourceUrl = urlIcon;
                    if (string.Compare(layoutBG.BackgroundImage, urlBG, StringComparison.InvariantCulture) != 0)
                    {
                        layoutBG.BackgroundImage = urlBG;
                    }
                    return true;
                }
                else
                {
                    if (string.Compare(layoutBG.BackgroundImage, urlBG, StringComparison.InvariantCulture) != 0)
                    {
                        layoutBG.BackgroundImage = urlBG;
                    }

                    return false;
                }
            }

            /// <summary>
            /// Only BGIMAGE needs repositioning because its corner depends on UI direction and
            /// portrait mode; IMAGE always covers the whole window.
            /// </summary>
            public void UpdateSize()
            {
                if (position == ToastPopup.Position.BGIMAGE)
                {
                    UnitPosition = GetUnitPosition();
                }
                layoutBG.UpdateLayout();
            }

            /// <summary>
            /// In LTR the toast sits 10 units from the right edge: x = WINDOW_WIDTH − 71 − 10. In
            /// RTL it sits at x 10. y = WINDOW_HEIGHT − 41 − 24 in landscape, or WINDOW_HEIGHT − 58
            /// − 24 in portrait.
            /// </summary>
            private UnitPosition GetUnitPosition()
            {
                int posX, posY;
                int PADING = 10;    // 흰색 key가 hidden_cover아래에서 잘릴 수 있으니 약간 띄운다

                if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
                {
                    posX = PADING;
                }
                else
                {
                    posX = GUIDef.WINDOW_WIDTH - defaultSize.Width - PADING;
                }

                int BTM_OFFSET = CurrentState.PortraitMode ? 58 : 41;
                posY = GUIDef.WINDOW_HEIGHT - BTM_OFFSET - defaultSize.Height;

                return new UnitPosition(posX, posY);
            }

            /// <summary>
            /// Child views are released only on explicit disposal. The ResourceReady handler is
            /// detached before the icon box is disposed, so no fade-in can run on a disposed view.
            /// </summary>
            protected override void Dispose(DisposeTypes type)
            {
                if (Disposed)
                {
                    return;
                }

                if (type == DisposeTypes.Explicit)
                {
                    EraseUtil.DisposeAndErase(ref txtBox);
                    EraseUtil.DisposeAndErase(ref layoutText);
                    if (imgBox != null)
                    {
                        imgBox.ResourceReady -= ImageBox_ResourceReady;
                    }
                    EraseUtil.DisposeAndErase(ref imgBox);
                    EraseUtil.DisposeAndErase(ref layoutIcon);
                    EraseUtil.DisposeAndErase(ref layoutBG);
                    EraseUtil.DisposeAndErase(ref txtBox);
                    EraseUtil.DisposeAndEraseAni(ref imageAnimation);
                }

                base.Dispose(type);
            }
        }
    }
}
