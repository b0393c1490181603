/*
 * Builds, once per singleton, a hidden full-screen layer holding a toast card with a title, an
 * icon, a message, dividers and a channel number, laid out differently in portrait. Show fills or
 * hides each part from the ToastPopup, loads its image and runs three opacity stages on the card.
 * First comes a 200 ms fade-in, but only when the layer was hidden. Next comes a 4000 ms hold that
 * animates toward full opacity, and when that hold finishes, a 200 ms fade-out hides the layer. A
 * new Show during any stage restarts the hold, so toasts that arrive in quick succession keep the
 * card up.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// Toast image popup view
    /// </summary>
    public class ToastImagePopupView: Singleton<ToastImagePopupView>
    {
        /// <summary>
        /// Milliseconds for both the fade-in and the fade-out.
        /// </summary>
        private const int START_POPUP_TIMER = 200;
        /// <summary>
        /// Seconds; PopupEndAnimation multiplies this by 1000, so the hold lasts 4000 ms.
        /// </summary>
        private const int TOAST_SHOW_DURATION_TIMER = 4;
        /// <summary>
        /// Used only when PopupEndAnimation is asked to fade out.
        /// </summary>
        private const int TOAST_HIDE_DURATION_TIMER = 3;

        /* UI Property */
        private View RootView;
        /// <summary>
        /// Card that holds every other part and is the target of all three animations.
        /// </summary>
        private View toast_image_bg;
        private View toast_image_text_bg;
        private TextLabel toast_title_desc_text;
        private ImageView toast_image;
        private TextLabel toast_desc_text;
        private View toast_divider_v;
        private View toast_divider_h;
        private TextLabel toast_chnumber_text;

        /* Animation */
        private Animation startViewAnim;
        private Animation endViewAnim;
        private Animation exitViewAnim;

        /// <summary>
        /// Constructor
        /// </summary>
        public ToastImagePopupView()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST]");

            RootView = new View
            {
                Name = ResourceDef.toast_image_popup_screen_code,
                WidthSpecification = LayoutParamPolicies.MatchParent,
                HeightSpecification = LayoutParamPolicies.MatchParent,
                BackgroundColor = new Color(0, 0, 0, 0)
            };

            // Starts transparent, matching the fade-in's starting value of 0.
            toast_image_bg = new View
            {
                WidthSpecification = LayoutParamPolicies.WrapContent,
                HeightSpecification = LayoutParamPolicies.WrapContent,
                BackgroundColor = ResourceDef.toast_text_bg_color,
                CornerRadius = ResourceDef.toast_image_popup_bg_corner,
                Position = ResourceDef.toast_image_popup_bg_start_xy,
                Opacity = 0.0f
            };
            RootView.Add(toast_image_bg);

            //String and image bg
            toast_image_text_bg = new View
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                BackgroundColor = ResourceDef.toast_text_bg_color,
                SizeWidth = 436,
                SizeHeight = 96
            };
            toast_image_bg.Add(toast_image_text_bg);

            //Title and Desc Text
            toast_title_desc_text = new TextLabel
            {
                WidthSpecification = (int)ResourceDef.toast_title_desc_width,
                FontFamily = ResourceDef.font_family,
                HorizontalAlignment = ResourceDef.desc_horizontal_alignment,
                VerticalAlignment = VerticalAlignment.Bottom,
                Ellipsis = true,
                PixelSize = ResourceDef.toast_title_desc_font_size,
                TextColor = ResourceDef.toast_desc_text_color,
                Position = ResourceDef.toast_title_desc_pos
            };
            toast_image_bg.Add(toast_title_desc_text);

            //Image Icon
            toast_image = new ImageView(ResourceDef.resource_path + ImgDef.m_popup_dtv_48)
            {
                WidthSpecification = ResourceDef.toast_image_width,
                HeightSpecification = ResourceDef.toast_image_height,
                FittingMode = FittingModeType.ShrinkToFit,
                Position = ResourceDef.toast_image_pos
            };
            toast_image_bg.Add(toast_image);

            //Desc Text
            toast_desc_text = new TextLabel
            {
                WidthSpecification = (int)ResourceDef.toast_desc_image_width,
                FontFamily = ResourceDef.font_family,
                HorizontalAlignment = ResourceDef.desc_horizontal_alignment,
                VerticalAlignment = VerticalAlignment.Bottom,
                Ellipsis = true,
                PixelSize = ResourceDef.toast_desc_text_font_size,
                TextColor = ResourceDef.toast_desc_text_color,
                Position = ResourceDef.toast_desc_pos
            };
            toast_image_bg.Add(toast_desc_text);
            // Portrait allows a two-line message; landscape keeps one line.
            if (CommonDef.IsPortrait())
            {
                toast_desc_text.Lines = 2;
                toast_desc_text.MultiLine = true;
            }
            else
            {
                toast_desc_text.Lines = 1;
            }
            toast_divider_v = new View
            {
                WidthSpecification = (int)ResourceDef.toast_divider_size_x,
                HeightSpecification = (int)ResourceDef.toast_divider_size_y,
                BackgroundColor = ResourceDef.toast_divider_color,
                Position = ResourceDef.toast_divider_pos_vi
            };
            toast_image_bg.Add(toast_divider_v);
            toast_divider_h = new View
            {
                WidthSpecification = (int)ResourceDef.toast_divider_size_yi,
                HeightSpecification = (int)ResourceDef.toast_divider_size_x,
                BackgroundColor = ResourceDef.toast_divider_color,
                Position = ResourceDef.toast_divider_pos_hi
            };
            toast_image_bg.Add(toast_divider_h);
            // The horizontal divider is hidden in landscape at build time; Show later shows or
            // hides both dividers depending on the channel number.
            if (!CommonDef.IsPortrait())
            {
                toast_divider_h.Hide();
            }

            toast_chnumber_text = new TextLabel
            {
                WidthSpecification = (int)ResourceDef.toast_number_image_width,
                HeightSpecification = (int)ResourceDef.toast_desc_text_height,
                FontFamily = ResourceDef.font_family,
                HorizontalAlignment = ResourceDef.chnumber_horizontal_alignment,
                VerticalAlignment = VerticalAlignment.Bottom,
                PixelSize = ResourceDef.toast_desc_text_font_size,
                TextColor = ResourceDef.toast_desc_text_color,
                Position = ResourceDef.toast_chnumber_posi
            };
            toast_image_bg.Add(toast_chnumber_text);

            // Portrait moves the title to the channel-number position and gives it the title size
            // and color instead of the description style.
            if (CommonDef.IsPortrait())
            {
                toast_title_desc_text.PixelSize = ResourceDef.toast_title_text_font_size;
                toast_title_desc_text.Position = ResourceDef.toast_channel_num_pos;
                toast_title_desc_text.TextColor = ResourceDef.toast_title_text_color;
                toast_image.Position = ResourceDef.toast_image1_pos;
            }

            // Added above win_layer and then hidden, so the view exists before the first toast and
            // Show only toggles it.
            AddViewOnWindow(RootView);
            RootView.RaiseAbove(win_layer);
            RootView.Hide();
        }

        /// <summary>
        /// Open Toast Popup
        /// </summary>
        public void Show(ToastPopup toastPopup)
        {
            CommLogger.InfoC("[PERFORMANCE_TEST]");

            // A null field hides its part; text set by an earlier toast stays on the hidden label.
            if (toastPopup.Title() != null)
            {
                toast_title_desc_text.Text = toastPopup.Title();
                toast_title_desc_text.Show();
            }
            else
            {
                toast_title_desc_text.Hide();
            }

            if (toastPopup.Message() != null)
            {
                toast_desc_text.Text = toastPopup.Message();
                toast_desc_text.Show();
                // In portrait a message grows the text background from 96 to 160, a height that
                // later toasts in this view then keep.
                if (CommonDef.IsPortrait())
                {
                    toast_image_text_bg.SizeHeight = 160f;
                }
            }
            else
            {
                toast_desc_text.Hide();
            }

            if (toastPopup.ChNumber() != null)
            {
                toast_divider_v.Show();
                toast_divider_h.Show();
                toast_chnumber_text.Text = toastPopup.ChNumber();
                toast_chnumber_text.Show();
                // In landscape the title position depends on whether the channel divider is shown;
                // in portrait the title sits at the channel-number position.
                if (!CommonDef.IsPortrait())
                {
                    toast_title_desc_text.Position = ResourceDef.toast_channel_num_po_has_divider;
                }
            }
            else
            {
                toast_divider_v.Hide();
                toast_divider_h.Hide();
                toast_chnumber_text.Hide();
                if (!CommonDef.IsPortrait())
                {
                    toast_title_desc_text.Position = ResourceDef.toast_title_pos_no_divider;
                }
                else
                {
                    toast_title_desc_text.Position = ResourceDef.toast_channel_num_pos;
                }
            }
            string url = toastPopup.ImageUrl();
            // Copies the image into the icon; Hide releases it with UnCopiedImage.
            SetCopiedImage(toast_image, url);

            // The fade-in plays only when the layer was hidden, so a toast arriving while another
            // is up changes the content without flashing.
            if (!RootView.IsVisible())
            {
                RootView.Show();
                PopupStartAnimation();
            }
            // Restarts the hold from the card's current opacity, which brings back a card caught
            // in the middle of its fade-out.
            PopupEndAnimation(false);
            // The exit fade starts when the hold ends; an earlier one still running is stopped.
            exitViewAnim?.Stop();
            // A handler is added to each new hold animation, and EndViewAnim_Finished compares the
            // sender so that only the newest hold starts the fade-out.
            endViewAnim.Finished += EndViewAnim_Finished;
            LongPressView.ScreenBlocking(ResourceDef.screen_blocking_timer);
        }

        /// <summary>
        /// Close Toast Popup
        /// </summary>
        public bool Hide()
        {
            // Hides the layer at once, without animation, and releases the copied image; it
            // reports true in every case.
            if (RootView.IsVisible())
            {
                RootView.Hide();
            }
            UnCopiedImage(toast_image);
            return true;
        }

        private void PopupStartAnimation()
        {
            startViewAnim = new Animation(START_POPUP_TIMER);
            startViewAnim.Opacity(toast_image_bg, 0.0f, 1.0f, new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear));
            startViewAnim.Play();
        }

        private void PopupEndAnimation(bool fadeout)
        {
            if (endViewAnim != null)
            {
                endViewAnim.Stop();
            }

            // A fresh Animation each time, so handlers attached to an older hold stay with that
            // stopped object.
            endViewAnim = new Animation();

            if (fadeout)
            {
                endViewAnim.Opacity(toast_image_bg, toast_image_bg.Opacity, 0, new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear));
                endViewAnim.Duration = TOAST_HIDE_DURATION_TIMER;
            }
            else
            {
                endViewAnim.Opacity(toast_image_bg, toast_image_bg.Opacity, 1, new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear));
                // 4 * 1000 = 4000 ms. The opacity target is 1, so after the fade-in this stage
                // mostly holds the card visible.
                endViewAnim.Duration = TOAST_SHOW_DURATION_TIMER * 1000;
            }

            endViewAnim.Play();
        }

        private void PopupExitAnimation()
        {
            if (exitViewAnim != null)
            {
                exitViewAnim.Stop();
            }
            // Stops any earlier fade-out and fades from 1 to 0 over 200 ms with EaseOut; its
            // Finished handler hides the layer.
            exitViewAnim = new Animation(START_POPUP_TIMER);
            exitViewAnim.Opacity(toast_image_bg, 1.0f, 0.0f, new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseOut));
            exitViewAnim.Play();
            exitViewAnim.Finished += ExitViewAnim_Finished;
        }

        private void ExitViewAnim_Finished(object sender, EventArgs e)
        {
            RootView.Hide();
        }

        private void EndViewAnim_Finished(object sender, EventArgs e)
        {
            // A Finished signal from an older hold has a different sender and is ignored.
            if (sender == endViewAnim)
            {
                PopupExitAnimation();
            }
        }

        /// <summary>
        /// Update Image View
        /// </summary>
        public override void UpdateImg(string url)
        {
            CommLogger.InfoC($"[PERFORMANCE_TEST] url[{url}]");
            // Under listLock, every registered image drops its old copy before taking the new url.
            lock (listLock)
            {
                foreach (ImageView item in listImage)
                {
                    UnCopiedImage(item);
                    SetCopiedImage(item, url);
                }
            }
        }
    }
}
