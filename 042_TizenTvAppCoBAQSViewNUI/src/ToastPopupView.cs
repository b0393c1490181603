/*
 * Text toast counterpart of the image toast. It is a hidden full-screen layer with a card holding
 * the message, channel number, dividers and title, plus an icon area in landscape only. Show fills
 * or hides each part and, in landscape, attaches or detaches the icon by toast type. It then runs
 * the same three stages on the card: a 200 ms EaseIn fade-in when the layer was hidden, a 4000 ms
 * hold toward full opacity, and a 200 ms EaseOut fade-out whose end hides the layer. Before
 * restarting the hold, Show detaches the old animations' Finished handlers, so only the newest
 * hold can start a fade-out.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// Toast popup view
    /// </summary>
    public class ToastPopupView : Singleton<ToastPopupView>
    {
        /// <summary>
        /// Milliseconds for the fade-in and the fade-out.
        /// </summary>
        private const int START_POPUP_TIMER = 200;
        /// <summary>
        /// Hold time in seconds; converted to milliseconds for the Animation Duration.
        /// </summary>
        private const int TOAST_SHOW_DURATION_TIMER = 4;
        /// <summary>
        /// Used only when PopupEndAnimation fades out.
        /// </summary>
        private const int TOAST_HIDE_DURATION_TIMER = 3;

        /* UI Property */
        /* Root View*/
        private View RootView;
        private View toast_popup_bg;
        private View toast_text_bg;
        private TextLabel toast_desc_text;
        private TextLabel toast_chnumber_text;
        private View toast_divider_v;
        private View toast_divider_h;
        private TextLabel toast_title_text;
        private View toast_icon_bg;
        /// <summary>
        /// Public. It is built only in landscape, where Show may place it inside toast_icon_bg.
        /// </summary>
        public ImageView toast_icon;

        /* Animation */
        private Animation startViewAnim;
        private Animation endViewAnim;
        private Animation exitViewAnim;

        public ToastPopupView()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST]");

            RootView = new View
            {
                Name = ResourceDef.toast_popup_screen_code,
                WidthSpecification = LayoutParamPolicies.MatchParent,
                HeightSpecification = LayoutParamPolicies.MatchParent,
                BackgroundColor = new Color(0, 0, 0, 0)
            };

            // Starts transparent so the first fade-in runs from 0.
            toast_popup_bg = new View
            {
                WidthSpecification = LayoutParamPolicies.WrapContent,
                HeightSpecification = LayoutParamPolicies.WrapContent,
                BackgroundColor = ResourceDef.toast_text_bg_color,
                CornerRadius = ResourceDef.toast_popup_bg_corner,
                Position = ResourceDef.toast_popup_bg_start_xy,
                Opacity = 0.0f
            };
            RootView.Add(toast_popup_bg);

            toast_text_bg = new View
            {
                BackgroundColor = ResourceDef.toast_text_bg_color,
                SizeWidth = 404,
                SizeHeight = 96,
                CornerRadius = 10
            };
            toast_popup_bg.Add(toast_text_bg);

            toast_desc_text = new TextLabel
            {
                WidthSpecification = (int)ResourceDef.toast_desc_text_width,
                FontFamily = ResourceDef.font_family,
                HorizontalAlignment = ResourceDef.desc_horizontal_alignment,
                VerticalAlignment = VerticalAlignment.Bottom,
                Ellipsis = true,
                PixelSize = ResourceDef.toast_desc_text_font_size,
                TextColor = ResourceDef.toast_desc_text_color,
                Position = ResourceDef.toast_desc_pos
            };
            toast_popup_bg.Add(toast_desc_text);
            // Portrait allows two message lines; landscape keeps one.
            if (CommonDef.IsPortrait())
            {
                toast_desc_text.Lines = 2;
                toast_desc_text.MultiLine = true;
            }
            else
            {
                toast_desc_text.Lines = 1;
            }
            toast_chnumber_text = new TextLabel
            {
                WidthSpecification = (int)ResourceDef.toast_number_text_width,
                HeightSpecification = (int)ResourceDef.toast_desc_text_height,
                FontFamily = ResourceDef.font_family,
                HorizontalAlignment = ResourceDef.chnumber_horizontal_alignment,
                VerticalAlignment = VerticalAlignment.Bottom,
                PixelSize = ResourceDef.toast_desc_text_font_size,
                TextColor = ResourceDef.toast_desc_text_color,
                Position = ResourceDef.toast_chnumber_pos
            };
            toast_popup_bg.Add(toast_chnumber_text);
            toast_divider_v = new View
            {
                WidthSpecification = (int)ResourceDef.toast_divider_size_x,
                HeightSpecification = (int)ResourceDef.toast_divider_size_y,
                BackgroundColor = ResourceDef.toast_divider_color,
                Position = ResourceDef.toast_divider_pos_v
            };
            toast_popup_bg.Add(toast_divider_v);
            toast_divider_h = new View
            {
                WidthSpecification = (int)ResourceDef.toast_divider_size_y,
                HeightSpecification = (int)ResourceDef.toast_divider_size_x,
                BackgroundColor = ResourceDef.toast_divider_color,
                Position = ResourceDef.toast_divider_pos_h
            };
            toast_popup_bg.Add(toast_divider_h);
            // In landscape the horizontal divider starts hidden; Show toggles both dividers
            // depending on the channel number.
            if (!CommonDef.IsPortrait())
            {
                toast_divider_h.Hide();
            }

            toast_title_text = new TextLabel
            {
                WidthSpecification = (int)ResourceDef.toast_title_text_width,
                FontFamily = ResourceDef.font_family,
                HorizontalAlignment = ResourceDef.title_horizontal_alignment,
                VerticalAlignment = VerticalAlignment.Bottom,
                Ellipsis = true,
                PixelSize = ResourceDef.toast_title_text_font_size,
                Position = ResourceDef.toast_title_pos
            };
            toast_popup_bg.Add(toast_title_text);
            // Portrait gives the title the description color. The else branch below also builds
            // the icon area, so the icon views exist only in landscape.
            if (CommonDef.IsPortrait())
            {
                toast_title_text.TextColor = ResourceDef.toast_desc_text_color;
            }
            else
            {

            // Fills the card behind the other parts. In portrait this view and toast_icon stay
            // null, and Show touches them only when not in portrait.
            toast_icon_bg = new View
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                BackgroundColor = ResourceDef.toast_image_bg_color,
            };
            toast_popup_bg.Add(toast_icon_bg);

            // Not added to a parent here; Show adds it to toast_icon_bg for image-icon toasts and
            // removes it otherwise.
            toast_icon = new ImageView(ResourceDef.resource_path + ImgDef.m_popup_watch_tv_48)
            {
                WidthSpecification = (int)ResourceDef.toast_icon_width,
                HeightSpecification = (int)ResourceDef.toast_icon_height,
                FittingMode = FittingModeType.ShrinkToFit,
                Position = ResourceDef.toast_icon_pos
            };

                toast_title_text.TextColor = ResourceDef.toast_title_text_color;
            }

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

            if (toastPopup.Title() != null)
            {
                toast_title_text.Text = toastPopup.Title();
                toast_title_text.Show();
                // The text background height follows the orientation only when a title is present;
                // without a title it keeps the last height set.
                toast_text_bg.SizeHeight = CommonDef.IsPortrait() ? 160f : 96f;
             }
            else
            {
                toast_title_text.Hide();
            }

            if (toastPopup.Message() != null)
            {
                toast_desc_text.Text = toastPopup.Message();
                toast_desc_text.Show();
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
            }
            else
            {
                toast_divider_v.Hide();
                toast_divider_h.Hide();
                toast_chnumber_text.Hide();
            }

            if(!CommonDef.IsPortrait())
            {
                // Only a toast whose type equals ResourceDef.IMAGE_ICON gets its image copied into
                // the icon and the icon attached; any other type detaches the icon.
                if (ResourceDef.IMAGE_ICON.Equals(toastPopup.ToastType()))
                {
                    string url = toastPopup.ImageUrl();
                    SetCopiedImage(toast_icon, url);
                    toast_icon_bg.Add(toast_icon);
                }
                else
                {
                    toast_icon_bg.Remove(toast_icon);
                }
            }

            // The fade-in plays only when the layer was hidden; a toast arriving while another is
            // up just changes the content.
            if (!RootView.IsVisible())
            {
                RootView.Show();
                PopupStartAnimation();
            }

            // Handlers come off the previous hold and fade-out first, so whatever those stopped
            // animations may still signal cannot start a fade-out or hide the layer under the new
            // toast.
            if (endViewAnim != null)
            {
                endViewAnim.Finished -= EndViewAnim_Finished;
            }
            if (exitViewAnim != null)
            {
                exitViewAnim.Finished -= ExitViewAnim_Finished;
                exitViewAnim.Stop();
            }
            PopupEndAnimation(false);
            // The exit fade starts when the hold animation ends, and any earlier one is stopped,
            // so each new toast restarts the hold before the 200 ms fade-out.
            endViewAnim.Finished += EndViewAnim_Finished;
            LongPressView.ScreenBlocking(ResourceDef.screen_blocking_timer);
        }

        /// <summary>
        /// Close Toast Popup
        /// </summary>
        public bool Hide()
        {
            // Hides immediately without animation and releases the icon's copied image; it reports
            // true in every case.
            if (RootView.IsVisible())
            {
                RootView.Hide();
            }
            UnCopiedImage(toast_icon);

            return true;
        }

        private void PopupStartAnimation()
        {
            startViewAnim = new Animation(START_POPUP_TIMER);
            startViewAnim.Opacity(toast_popup_bg, 0.0f, 1.0f, new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseIn));
            startViewAnim.Play();
        }

        private void PopupEndAnimation(bool fadeout)
        {
            if (endViewAnim != null)
            {
                endViewAnim.Stop();
            }

            // A fresh Animation on each call, so a handler removed from or left on an older hold
            // stays with that object.
            endViewAnim = new Animation();

            if (fadeout)
            {
                endViewAnim.Opacity(toast_popup_bg, toast_popup_bg.Opacity, 0, new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear));
                endViewAnim.Duration = TOAST_HIDE_DURATION_TIMER;
            }
            else
            {
                endViewAnim.Opacity(toast_popup_bg, toast_popup_bg.Opacity, 1, new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear));
                // 4 * 1000 = 4000 ms toward opacity 1, which keeps the card up for the hold.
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
            // Fades the card from 1 to 0 over 200 ms with EaseOut; its end hides the layer.
            exitViewAnim = new Animation(START_POPUP_TIMER);
            exitViewAnim.Opacity(toast_popup_bg, 1.0f, 0.0f, new AlphaFunction(AlphaFunction.BuiltinFunctions.EaseOut));
            exitViewAnim.Play();
            exitViewAnim.Finished += ExitViewAnim_Finished;
        }

        private void ExitViewAnim_Finished(object sender, EventArgs e)
        {
            RootView.Hide();
        }

        private void EndViewAnim_Finished(object sender, EventArgs e)
        {
            // Needs no sender check, because Show detaches this handler from each older hold
            // before adding it to the new one.
            PopupExitAnimation();
        }

        /// <summary>Whether the toast is shown.</summary>
        public bool IsShow => RootView.IsVisible();
    }
}
