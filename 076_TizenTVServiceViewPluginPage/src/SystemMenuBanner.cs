/*
 * Draws a banner that fills its parent: an image on the left and a right-padded column with a
 * title and subtitle. ShowBanner builds any missing child the first time it is needed, then sets
 * the text and image only when they differ from what is shown. HideBanner disposes every child and
 * hides the banner, so the next ShowBanner builds them all again.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;


namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Frame layout, so its two child layouts are stacked on top of one another and each one fills
    /// the banner.
    /// </summary>
    class SystemMenuBanner : Layout
    {

        private Layout imageboxLayout = null;
        private ImageBox infoImageBox = null;

        private Layout textLayout = null;
        private TextBox titleTextBox = null;
        private TextBox subtitleTextBox = null;
        public SystemMenuBanner()
            : base(LayoutTypes.Frame)
        {

            LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
        }

        /// <summary>
        /// Disposes the children instead of only hiding them; ShowBanner's null checks then build
        /// new ones.
        /// </summary>
        public void HideBanner()
        {
            EraseUtil.DisposeAndErase(ref imageboxLayout);
            EraseUtil.DisposeAndErase(ref infoImageBox);
            EraseUtil.DisposeAndErase(ref textLayout);
            EraseUtil.DisposeAndErase(ref titleTextBox);
            EraseUtil.DisposeAndErase(ref subtitleTextBox);
            this.Hide();
        }

        public void ShowBanner(string title, string subtitle, string imageURL)
        {

            // Uses the home system color chip when the table defines it and falls back to
            // CC_Basic240; it assigns only when the current chip differs.
            if (ThemeBackgroundColorChip != (ColorChipTable.Instance.ExistColorChip("CC_Home_BG_System") ? "CC_Home_BG_System" : "CC_Basic240"))
            {
                ThemeBackgroundColorChip = ColorChipTable.Instance.ExistColorChip("CC_Home_BG_System") ? "CC_Home_BG_System" : "CC_Basic240";
            }
            if (imageboxLayout == null)
            {
                imageboxLayout = new Layout(LayoutTypes.FlexV)
                {
                    Name = "imageboxLayout",
                    LayoutParam =
                    {
                        Align = Aligns.LeftCenter,
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                        ItemGap = 0
                    }
                };
                this.Add(imageboxLayout);
                imageboxLayout.UpdateLayout();
            }
            if (infoImageBox == null)
            {
                // Fixed 67-unit width with full height, left-centered by its FlexV parent.
                infoImageBox = new ImageBox
                {
                    UnitSizeWidth = 67
                };
                infoImageBox.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Fixed;
                infoImageBox.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                imageboxLayout.Add(infoImageBox);
            }

            if (textLayout == null)
            {
                textLayout = new Layout(LayoutTypes.FlexV)
                {
                    Name = "TextLayout",
                    LayoutParam =
                    {
                        Align = Aligns.LeftCenter,
                        WidthResizePolicy = ResizePolicyTypes.FillToParent,
                        HeightResizePolicy = ResizePolicyTypes.FillToParent,
                        ItemGap = 0
                    }
                };
                // The right padding of 54 keeps the end-aligned title and subtitle clear of the
                // banner's right edge.
                textLayout.LayoutParam.Padding.Right = 54;
                this.Add(textLayout);
                textLayout.UpdateLayout();
            }
            if (titleTextBox == null)
            {
                titleTextBox = new TextBox("C_TextBoxSingleLine_01")
                {
                    Name = "infoTitle",
                    PointSize = Constant.T28,
                    HorizontalAlign = Tizen.NUI.HorizontalAlignment.End,
                    VerticalAlign = Tizen.NUI.VerticalAlignment.Center,
                    ThemeTextColorChip = "CC_Basic1100",
                    TextWeight = "QuavilorOneUI_700",
                    UnitSizeWidth = 94,
                    UnitSizeHeight = 6
                };
                textLayout.Add(titleTextBox);
            }
            if (subtitleTextBox == null)
            {
                subtitleTextBox = new TextBox("C_TextBoxSingleLine_01")
                {
                    Name = "infoSubtitle",
                    PointSize = Constant.T24,
                    HorizontalAlign = Tizen.NUI.HorizontalAlignment.End,
                    VerticalAlign = Tizen.NUI.VerticalAlignment.Center,
                    ThemeTextColorChip = "CC_Basic1100",
                    TextWeight = "QuavilorOneUI_500",
                    UnitSizeWidth = 94,
                    UnitSizeHeight = 5

                };
                textLayout.Add(subtitleTextBox);

            }
            // Assigning only on change avoids setting the same title, subtitle or URL again on
            // every ShowBanner call.
            if (titleTextBox != null && titleTextBox.Text != title)
            {
                titleTextBox.Text = title;
            }
            if (subtitleTextBox != null && subtitleTextBox.Text != subtitle)
            {
                subtitleTextBox.Text = subtitle;
            }

            if (infoImageBox != null && infoImageBox.ResourceUrl != imageURL)
            {
                infoImageBox.ResourceUrl = imageURL;
            }

            // Lay out the banner again after any new children or text, then make it visible, since
            // HideBanner may have hidden it.
            UpdateLayout();
            Show();
          

        }



    }

}
