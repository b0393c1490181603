/*
 * Builds the message box once per singleton. It has a full-screen root tinted with
 * message_box_bg_color, a rounded card with an icon, content and title labels, and a strip with
 * two VButtons that each hold a label. The focus callbacks switch each button between a
 * transparent background with white text and a mostly white background with dark text.
 * CbMessageBox fills in the texts, shows or hides the secondary button and moves focus, while this
 * class only lays out and styles the parts.
 */
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.QSView.NUI.VPop
{
    public class MessageBoxView : Singleton<MessageBoxView>
    {
        /// <summary>
        /// Filled by CbMessageBox.Show from each message box; the private setters keep these
        /// instances fixed after construction.
        /// </summary>
        public TextLabel MessageBoxContent { get; private set; }
        public TextLabel MessageBoxTitle { get; private set; }
        public ImageView MessageBoxImage { get; private set; } = new ImageView();
        /// <summary>
        /// Primary and secondary buttons; CbMessageBox attaches their Clicked handlers once.
        /// </summary>
        public VButton p_btn_primary { get; private set; }
        public VButton p_btn_secondary { get; private set; }
        /// <summary>
        /// Labels inside the buttons; the focus callbacks recolor them.
        /// </summary>
        public TextLabel MessageBoxPrimaryButton { get; private set; }
        public TextLabel MessageBoxSecondaryButton { get; private set; }
        /// <summary>
        /// Full-screen layer that CbMessageBox shows, hides and listens to for keys.
        /// </summary>
        public View RootView { get; private set; }

        public MessageBoxView()
        {
            CommLogger.InfoC("[PERFORMANCE_TEST]");

            RootView = new View()
            {
                Name = ResourceDef.message_box_screen_code,
                WidthSpecification = LayoutParamPolicies.MatchParent,
                HeightSpecification = LayoutParamPolicies.MatchParent,
                BackgroundColor = ResourceDef.message_box_bg_color
            };

            // Rounded card sized to its content and placed at message_box_xy.
            View p_mb_popup_bg = new View
            {
                WidthSpecification = LayoutParamPolicies.WrapContent,
                HeightSpecification = LayoutParamPolicies.WrapContent,
                BackgroundColor = ResourceDef.message_box_screen_bg_color,
                CornerRadius = 20,
                Position = ResourceDef.message_box_xy
            };
            RootView.Add(p_mb_popup_bg);

            ImageView messagebox_icon = new ImageView(ResourceDef.resource_path + ImgDef.m_cec_volume_m)
            {
                Position = ResourceDef.messagebox_icon_pos,
                SizeHeight = ResourceDef.messagebox_icon_size_h,
                SizeWidth = ResourceDef.messagebox_icon_size_w,
                FittingMode = FittingModeType.ShrinkToFit
            };
            p_mb_popup_bg.Add(messagebox_icon);

            MessageBoxContent = new TextLabel()
            {
                SizeWidth = ResourceDef.message_box_desc_text_width,
                PixelSize = ResourceDef.message_box_desc_text_font_size,
                HorizontalAlignment = ResourceDef.desc_horizontal_alignment,
                VerticalAlignment = VerticalAlignment.Bottom,
                FontFamily = ResourceDef.font_family,
                TextColor = ResourceDef.message_box_desc_text_color,
                Position = ResourceDef.message_box_desc_pos
            };
            p_mb_popup_bg.Add(MessageBoxContent);

            MessageBoxTitle = new TextLabel()
            {
                SizeWidth = ResourceDef.message_box_title_text_w,
                PixelSize = ResourceDef.message_box_title_text_font_size,
                HorizontalAlignment = ResourceDef.title_horizontal_alignment,
                VerticalAlignment = VerticalAlignment.Bottom,
                FontFamily = ResourceDef.font_family,
                TextColor = ResourceDef.message_box_title_text_color,
                Position = ResourceDef.message_box_title_pos
            };
            p_mb_popup_bg.Add(MessageBoxTitle);

            View p_mb_buttons_bg = new View()
            {
                WidthSpecification = ResourceDef.message_box_button_bg_width,
                HeightSpecification = ResourceDef.message_box_button_bg_height,
                BackgroundColor = new Color(8.0f / 255.0f, 7.0f / 255.0f, 1.0f / 255.0f, 0.2f),
                CornerRadius = 0.0f,
                Position = ResourceDef.message_box_button_bg_pos
            };
            p_mb_popup_bg.Add(p_mb_buttons_bg);

            View p_mb_buttons = new View()
            {
                WidthSpecification = ResourceDef.message_box_button_width,
                HeightSpecification = ResourceDef.message_box_button_height,
                BackgroundColor = Color.Transparent,
                CornerRadius = 28
            };
            p_mb_buttons_bg.Add(p_mb_buttons);

            // Each button is half of message_box_button_width minus 1 wide; with a width of 600,
            // integer division gives 299 per button, so the two buttons use 598 of the 600.
            p_btn_primary = new VButton()
            {
                SizeWidth = ResourceDef.message_box_button_width / 2 - 1,
                SizeHeight = ResourceDef.message_box_button_height,
                BackgroundColor = Color.Transparent,
            };
            p_mb_buttons.Add(p_btn_primary);

            // The primary keeps the default position at the container's origin, and the secondary
            // is placed at message_box_button_bg_secondary_pos.
            p_btn_secondary = new VButton()
            {
                SizeWidth = ResourceDef.message_box_button_width / 2 - 1,
                SizeHeight = ResourceDef.message_box_button_height,
                Position = ResourceDef.message_box_button_bg_secondary_pos,
                BackgroundColor = Color.Transparent
            };
            p_mb_buttons.Add(p_btn_secondary);

            // The callbacks read the button labels when they run, so assigning them before the
            // labels are created works as long as no focus change happens during construction.
            p_btn_primary.Unfocused = ((s, _p) =>
            {
                CommLogger.InfoC($"[PERFORMANCE_TEST] p_btn_primary.Unfocused()");
                (s as VButton).BackgroundColor = Color.Transparent;
                MessageBoxPrimaryButton.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            });

            // Focused means white at 0.8 alpha behind near-black text; CbMessageBox.ResetFocus
            // restores the unfocused values set just above.
            p_btn_primary.Focused = ((s, _p) =>
            {
                CommLogger.InfoC($"[PERFORMANCE_TEST] p_btn_primary.Focused()");
                (s as VButton).BackgroundColor = new Color(1.0f, 1.0f, 1.0f, 0.8f);
                MessageBoxPrimaryButton.TextColor = new Color(0.078f, 0.078f, 0.102f, 1.0f);
            });

            p_btn_secondary.Unfocused = ((s, _p) =>
            {
                CommLogger.InfoC($"[PERFORMANCE_TEST] p_btn_secondary.Unfocused()");
                (s as VButton).BackgroundColor = Color.Transparent;
                MessageBoxSecondaryButton.TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            });

            p_btn_secondary.Focused = ((s, _p) =>
            {
                CommLogger.InfoC($"[PERFORMANCE_TEST] p_btn_secondary.Focused()");
                (s as VButton).BackgroundColor = new Color(1.0f, 1.0f, 1.0f, 0.8f);
                MessageBoxSecondaryButton.TextColor = new Color(0.078f, 0.078f, 0.102f, 1.0f);
            });

            MessageBoxPrimaryButton = new TextLabel()
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f),
                PixelSize = ResourceDef.button_text_font_size,
                FontFamily = ResourceDef.font_family
            };
            p_btn_primary.Add(MessageBoxPrimaryButton);

            MessageBoxSecondaryButton = new TextLabel()
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                TextColor = new Color(1.0f, 1.0f, 1.0f, 1.0f),
                PixelSize = ResourceDef.button_text_font_size,
                FontFamily = ResourceDef.font_family
            };
            p_btn_secondary.Add(MessageBoxSecondaryButton);

            // Added to the window above win_layer and hidden until CbMessageBox.Show.
            AddViewOnWindow(RootView);
            RootView.RaiseAbove(win_layer);
            RootView.Hide();
        }
    }
}
