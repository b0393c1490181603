/*
 * Lays out, fills and styles several child views of a TextItem: the second sub-text label, the
 * icon-text label, the main text label and the check icon. Size and position methods start from
 * values in textItemAttrs, or zero when those are absent, and then override them with formulas
 * chosen by the current StyleTypeState, built from gaps, the main icon width and the checkbox
 * width. ApplyIconText and ApplyCheckIcon first create their view and then run their steps in a
 * fixed order. Content methods prefer an explicitly set content string over the attribute text.
 * The scroll methods turn auto-scrolling on only for a focused item whose text is wider than its
 * label.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// TextItem control which includes texts, an icon, and a checkbox.
    /// </summary>
    /// <since_tizen> 7 </since_tizen>
    public partial class TextItem : Control
    {
        /// <summary>
        /// Starts from SubText2Attrs.Size, or 0 x 0 when it is absent. For WhiteMultiline02 the
        /// width is reduced to the share left after the text-area ratio. For WhiteMultiline03 the
        /// space used by the main icon and checkbox is subtracted. Every other state keeps the
        /// attribute width unchanged.
        /// </summary>
        private void ApplySubText2Size()
        {
            // Returns before touching subText2 when either the label or its attributes are
            // missing, so callers can invoke it unconditionally.
            if (subText2 == null || textItemAttrs.SubText2Attrs == null)
                return;
            TNLog.I("Apply SubText2 Size");

            float width = 0.0f;
            float height = 0.0f;
            if (textItemAttrs.SubText2Attrs.Size != null)
            {
                width = textItemAttrs.SubText2Attrs.Size.Width;
                height = textItemAttrs.SubText2Attrs.Size.Height;
                TNLog.I("SubText2Attrs.Size, width = " + width + ", height = " + height);
            }

            float offsetWidth = 0.0f;
            // The style state selects which width formula applies below. Height is never adjusted
            // and always comes from the attributes.
            TextItem.TypeState state = StyleTypeState();
            if (state == TextItem.TypeState.WhiteMultiline02)
            {
                offsetWidth = UsedSpaceForStyle2(state);

                TNLog.I("offsetWidth = " + offsetWidth);

                // When textAreaRatio is unset, ratio stays at 1.0. The factor (1.0f - ratio) then
                // becomes 0, so the computed width is 0.
                float ratio = 1.0f;
                if (textItemAttrs.textAreaRatio != null)
                {
                    ratio = textItemAttrs.textAreaRatio.Value;
                }
                // Example: Size.Width 1000, offsetWidth 200 and ratio 0.6 give (1000 - 200) * 0.4
                // = 320.
                width = (width - offsetWidth) * (1.0f - ratio);

                TNLog.I("ratio = " + ratio + ", width = " + width);
            }
            else if (state == TextItem.TypeState.WhiteMultiline03)
            {
                // Example: with main-icon space 96 and checkbox space 0, an attribute width of 900
                // becomes 804.
                offsetWidth = UsedSpaceByMainIcon(state) + UsedSpaceByCheckBox();
                TNLog.I("offsetWidth = " + offsetWidth + ", width = " + width);
                width -= offsetWidth;
            }


            TNLog.I("result Size, width = " + width + ", height = " + height);

            // The cast to int truncates the fractional part, so a computed width of 320.7 is
            // applied as 320.
            subText2.Size2D = new Size2D((int)width, (int)height);
        }

        /// <summary>
        /// The starting x and y come from SubText2Attrs.Position, or 0 when it is absent. Only x is
        /// recomputed for the two multiline states. y always keeps its attribute value.
        /// </summary>
        private void ApplySubText2Position()
        {
            if (subText2 == null || textItemAttrs.SubText2Attrs == null)
                return;

            TNLog.I("Apply SubText2 Position");

            float x = 0.0f;
            float y = 0.0f;

            if (textItemAttrs.SubText2Attrs.Position != null)
            {
                x = textItemAttrs.SubText2Attrs.Position.X;
                y = textItemAttrs.SubText2Attrs.Position.Y;
                TNLog.I("SubText2Attrs.Position, x = " + x + ", y = " + y);
            }

            TextItem.TypeState state = StyleTypeState();
            if (state == TextItem.TypeState.WhiteMultiline02)
            {
                float siblingGap = 0.0f;
                if (textItemAttrs.siblingGap != null)
                {
                    siblingGap = textItemAttrs.siblingGap.Value;
                }
                // Places subText2 immediately after subText1 on the same row. Example:
                // subText1PosX 40, subText1Width 320 and siblingGap 16 give x = 376. It reads
                // whatever values the subText1PosX and subText1Width fields hold at the moment
                // this runs.
                x = subText1PosX + subText1Width + siblingGap;
            }
            else if (state == TextItem.TypeState.WhiteMultiline03) 
            {
                float parentGap = 0.0f;
                if (textItemAttrs.parentGap != null)
                {
                    parentGap = textItemAttrs.parentGap.Value;
                }
                float siblingGap2 = 0.0f;
                if (textItemAttrs.siblingGap2 != null)
                {
                    siblingGap2 = textItemAttrs.siblingGap2.Value;
                }
                // A runtime mainIconSize takes precedence over MainIconAttrs.Size. If neither is
                // available, the icon contributes 0 width.
                float mainIconWidth = 0.0f;
                if (mainIconSize != null)
                {
                    mainIconWidth = mainIconSize.Width;
                }
                else
                {
                    if (textItemAttrs.MainIconAttrs!=null)
                    {
                        if(textItemAttrs.MainIconAttrs.Size!=null)
                        {
                            mainIconWidth = textItemAttrs.MainIconAttrs.Size.Width;
                        }
                    }
                }

                // Example: parentGap 24, mainIconWidth 80, siblingGap2 12 and no checkbox space
                // give x = 116.
                x = parentGap + mainIconWidth + siblingGap2 + UsedSpaceByCheckBox();
            }

            TNLog.I("result Position, x = " + x + ", y = " + y);

            // The left-to-right position is assigned first, because in RTL mode RelayoutSubText2
            // runs afterwards and works from this assigned position.
            subText2.Position = new Position(x, y);
            if (uiDirection == UIDirection.RTL)
            {
                RelayoutSubText2();
            }

        }

        /// <summary>
        /// Only alignments and background colour that are present in SubText2Attrs are copied;
        /// missing ones leave the label's current values untouched. The remaining attributes are
        /// then applied through either the style path or the generic path.
        /// </summary>
        private void ApplySubText2CommonAttrs()
        {
            if (subText2 == null || textItemAttrs.SubText2Attrs == null)
                return;
            TNLog.I("Apply SubText2 FontStyle");

            if (textItemAttrs.SubText2Attrs.HorizontalAlignment != null)
            {
                HorizontalAlignment hAlign = textItemAttrs.SubText2Attrs.HorizontalAlignment.Value;
                TNLog.I("hAlign = " + hAlign);
                subText2.HorizontalAlignment = hAlign;
            }
            if (textItemAttrs.SubText2Attrs.VerticalAlignment != null)
            {
                TNLog.I("VerticalAlign = " + textItemAttrs.SubText2Attrs.VerticalAlignment);
                subText2.VerticalAlignment = textItemAttrs.SubText2Attrs.VerticalAlignment ?? subText1.VerticalAlignment;
            }

            if (textItemAttrs.SubText2Attrs.BackgroundColor != null)
            {
                float r = textItemAttrs.SubText2Attrs.BackgroundColor.R;
                float g = textItemAttrs.SubText2Attrs.BackgroundColor.G;
                float b = textItemAttrs.SubText2Attrs.BackgroundColor.B;
                float a = textItemAttrs.SubText2Attrs.BackgroundColor.A;
                TNLog.I("BackgroundColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);
                subText2.BackgroundColor = new Color(r, g, b, a);
            }

            // A configured subText2Style takes precedence. In that case Control.ApplyAttributes is
            // not called with SubText2Attrs at all.
            if (textItemAttrs.subText2Style != null)
            {
                ApplySubText2WithStyle();
            }
            else
            {
                Control.ApplyAttributes(subText2, textItemAttrs.SubText2Attrs);
            }
        }

        /// <summary>
        /// Auto-scroll is enabled only when sliding is enabled, neither enlarge nor high-contrast
        /// mode is on, the item is focused, and the text needs more width than the label has. Every
        /// other combination disables it.
        /// </summary>
        private void UpdateSubText2Scroll()
        {
            if (subText2 == null || !isSubTextSlidingEnabled)
                return;

            bool enlargeState = false;
            bool highContrastState = false;
            // A missing textItemAttrs, or unset enlarge and high-contrast values, are treated as
            // false.
            if (textItemAttrs != null)
            {
                if (textItemAttrs.enlargeState != null)
                {
                    enlargeState = textItemAttrs.enlargeState.Value;
                }
                if (textItemAttrs.highContrastState != null)
                {
                    highContrastState = textItemAttrs.highContrastState.Value;
                }
            }

            if (enlargeState || highContrastState)
            {
                subText2.EnableAutoScroll = false;
            }
            else
            {
                TNLog.I("subText2.Text = " + subText2.Text + ", isFocused = " + isFocused);

                // NaturalSize2D.Width is the width the text would need without wrapping, while
                // SizeWidth is the width actually given to the label.
                float naturalWidth = subText2.NaturalSize2D.Width;
                float settingWidth = subText2.SizeWidth;
                TNLog.I("naturalWidth = " + naturalWidth + ", settingWidth = " + settingWidth);

                if (isFocused)
                {
                    // Example: a natural width of 450 against a label width of 320 enables
                    // scrolling. Equal widths of 320 and 320 leave it disabled, because the
                    // comparison is strict.
                    if (naturalWidth > settingWidth)
                    {
                        subText2.EnableAutoScroll = true;
                    }
                    else
                    {
                        subText2.EnableAutoScroll = false;
                    }
                }
                else
                {
                    subText2.EnableAutoScroll = false;
                }
            }
        }

        /// <summary>
        /// An explicitly set subText2Content overrides SubText2Attrs.Text. When both are null, the
        /// label's existing text is left as it is.
        /// </summary>
        private void ApplySubText2Content()
        {
            if (subText2 == null)
                return;

            TNLog.I("Apply SubText2 content");
            if (subText2Content != null)
            {
                TNLog.I("subText2Content = " + subText2Content);
                subText2.Text = subText2Content;
            }
            else
            {
                if (textItemAttrs.SubText2Attrs != null)
                {
                    if (textItemAttrs.SubText2Attrs.Text != null)
                    {
                        var textContent = textItemAttrs.SubText2Attrs.Text;
                        TNLog.I("SubText2Attrs.Text = " + textContent);
                        subText2.Text = textContent;
                    }
                }
            }
        }

        /// <summary>
        /// Nothing happens when IconTextAttrs is null. Otherwise the view is created first, and
        /// then size, position, content and common attributes are applied in that order.
        /// </summary>
        private void ApplyIconText()
        {
            if (textItemAttrs.IconTextAttrs == null)
                return;
            InitializeIconText();
            TNLog.I("Apply IconText");

            ApplyIconTextSize();
            ApplyIconTextPosition();
            ApplyIconTextContent();
            ApplyIconTextCommonAttrs();
        }
    
        /// <summary>
        /// The height always comes from IconTextAttrs.Size, or 0 when it is absent. For any state
        /// other than None, the width is replaced by one derived from the main icon width.
        /// </summary>
        private void ApplyIconTextSize()
        {
            if (iconText == null || textItemAttrs.IconTextAttrs == null)
                return;

            TNLog.I("Apply IconText Size");

            float width = 0.0f;
            float height = 0.0f;

            if (textItemAttrs.IconTextAttrs.Size != null)
            {
                width = textItemAttrs.IconTextAttrs.Size.Width;
                height = textItemAttrs.IconTextAttrs.Size.Height;
            }
            TextItem.TypeState state = StyleTypeState();
            if (state != TextItem.TypeState.None)
            {
                float mainIconWidth = 0.0f;
                if (mainIconSize != null)
                {
                    mainIconWidth = mainIconSize.Width;
                }
                else
                {
                    if (textItemAttrs.MainIconAttrs != null)
                    {
                        if (textItemAttrs.MainIconAttrs.Size != null)
                        {
                            mainIconWidth = textItemAttrs.MainIconAttrs.Size.Width;
                        }
                    }
                }

                float iconTextGap = 0.0f;
                if (textItemAttrs.iconTextGap != null)
                {
                    iconTextGap = textItemAttrs.iconTextGap.Value;
                }
                // The gap is removed from both sides. Example: a main icon width of 80 and an
                // iconTextGap of 8 give 80 - 16 = 64. When no icon width is known, the result is
                // negative whenever iconTextGap is positive.
                width = mainIconWidth - (iconTextGap * 2.0f);
            }

            TNLog.I("result Size, iconTextWidth = " + width + ", iconTextHeight = " + height);

            // The cast to int truncates fractional pixels.
            iconText.Size2D = new Size2D((int)width, (int)height);
        }

        private void ApplyIconTextPosition()
        {
            if (iconText == null || textItemAttrs.IconTextAttrs == null)
                return;
            TNLog.I("Apply IconText Size");

            float x = 0.0f;
            float y = 0.0f;

            if (textItemAttrs.IconTextAttrs.Position != null)
            {
                x = textItemAttrs.IconTextAttrs.Position.X;
                y = textItemAttrs.IconTextAttrs.Position.Y;
            }

            TextItem.TypeState state = StyleTypeState();
            // In the None state the attribute position is kept unchanged. In every other state x
            // is rebuilt from the gaps and the checkbox space, while y stays from the attributes.
            if (state != TextItem.TypeState.None)
            {
                float parentGap = 0.0f;
                if (textItemAttrs.parentGap != null)
                {
                    parentGap = textItemAttrs.parentGap.Value;
                }
                float iconTextGap = 0.0f;
                if (textItemAttrs.iconTextGap != null)
                {
                    iconTextGap = textItemAttrs.iconTextGap.Value;
                }
                // Example: parentGap 24, iconTextGap 8 and no checkbox space give x = 32.
                x = parentGap + iconTextGap + UsedSpaceByCheckBox();
            }

            TNLog.I("result Position, iconTextX = " + x + ", iconTextY = " + y);

            iconText.Position = new Position(x, y);

            // As with subText2, the left-to-right position must be set before RelayoutIconText
            // adjusts it for RTL.
            if (uiDirection == UIDirection.RTL)
            {
                RelayoutIconText();
            }
        }

        /// <summary>
        /// Follows the same pattern as the subText2 attributes, but sets no background colour here.
        /// A configured iconTextStyle replaces the generic Control.ApplyAttributes call.
        /// </summary>
        private void ApplyIconTextCommonAttrs()
        {
            if (iconText == null || textItemAttrs.IconTextAttrs == null)
                return;

            TNLog.I("Apply IconText FontStyle");

            if (textItemAttrs.IconTextAttrs.HorizontalAlignment != null)
            {
                HorizontalAlignment hAlign = textItemAttrs.IconTextAttrs.HorizontalAlignment.Value;
                TNLog.I("hAlign = " + hAlign);
                iconText.HorizontalAlignment = hAlign;
            }
            if (textItemAttrs.IconTextAttrs.VerticalAlignment != null)
            {
                TNLog.I("VerticalAlign = " + textItemAttrs.IconTextAttrs.VerticalAlignment);
                iconText.VerticalAlignment = textItemAttrs.IconTextAttrs.VerticalAlignment ?? subText1.VerticalAlignment;
            }

            if (textItemAttrs.iconTextStyle != null)
            {
                ApplyIconTextWithStyle();
            }
            else
            {
                Control.ApplyAttributes(iconText, textItemAttrs.IconTextAttrs);
            }
        }

        /// <summary>
        /// An explicit iconTextContent wins over IconTextAttrs.Text. With neither set, the current
        /// text is kept.
        /// </summary>
        private void ApplyIconTextContent()
        {
            if (iconText == null)
                return;

            TNLog.I("Apply IconText content");

            if (iconTextContent != null)
            {
                TNLog.I("iconTextContent = " + iconTextContent);
                iconText.Text = iconTextContent;
            }
            else
            {
                if (textItemAttrs.IconTextAttrs != null)
                {
                    if (textItemAttrs.IconTextAttrs.Text != null)
                    {
                        var textContent = textItemAttrs.IconTextAttrs.Text;
                        TNLog.I("IconTextAttrs.Text = " + textContent);
                        iconText.Text = textContent;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the horizontal space the main icon takes in the row: its width plus a gap, or 0
        /// when it takes none. The first six state groups count only when isMainIconEnabled is
        /// true. The remaining states, which include the large-icon multiline layouts, count
        /// regardless of that flag.
        /// </summary>
        private float MainIconWidthUsed(TextItem.TypeState state)
        {
            TNLog.I("isMainIconEnabled = " + isMainIconEnabled + ", state = " + state);

            float usedWidth = 0.0f;
            // Without MainIconAttrs the result is 0 in every state, even when mainIconSize is set.
            if (textItemAttrs.MainIconAttrs == null)
                return usedWidth;

            if ((isMainIconEnabled && state == TextItem.TypeState.WhiteSingleline01) ||
                (isMainIconEnabled && state == TextItem.TypeState.WhiteSingleline01_Expand) ||
                (isMainIconEnabled && state == TextItem.TypeState.WhiteSingleline03) ||
                (isMainIconEnabled && state == TextItem.TypeState.WhiteSingleline05) ||
                (isMainIconEnabled && state == TextItem.TypeState.WhiteSingleline06) ||
                (isMainIconEnabled && (state == TextItem.TypeState.WhiteMultiline01 || state == TextItem.TypeState.WhiteMultiline01_Expand) && mainIconType == TextItem.MainIconTypes.Small) ||
                (state == TextItem.TypeState.WhiteSingleline02 ||
                state == TextItem.TypeState.WhiteSingleline02_Expand ||
                state == TextItem.TypeState.WhiteSingleline04 ||
                (((state == TextItem.TypeState.WhiteMultiline01 || state == TextItem.TypeState.WhiteMultiline01_Expand) && mainIconType == TextItem.MainIconTypes.Large) ||
                state == TextItem.TypeState.WhiteMultiline02 ||
                state == TextItem.TypeState.WhiteMultiline03)))
            {
                float siblingGap = 0.0f;
                // Large-icon multiline layouts, WhiteMultiline02 and WhiteMultiline03 use
                // siblingGap2. Every other qualifying state uses siblingGap.
                if (
                    (state == TextItem.TypeState.WhiteMultiline01 || state == TextItem.TypeState.WhiteMultiline01_Expand) && mainIconType == TextItem.MainIconTypes.Large ||
                    state == TextItem.TypeState.WhiteMultiline02 ||
                    state == TextItem.TypeState.WhiteMultiline03
                   )
                {
                    if (textItemAttrs.siblingGap2 != null)
                    {
                        siblingGap = textItemAttrs.siblingGap2.Value;
                    }
                }
                else
                {
                    if (textItemAttrs.siblingGap != null)
                    {
                        siblingGap = textItemAttrs.siblingGap.Value;
                    }
                }
                TNLog.I("siblingGap = " + siblingGap);
                float mainIconWidth = 0.0f;
                if (mainIconSize != null)
                {
                    mainIconWidth = mainIconSize.Width;
                    TNLog.I("mainIconWidth = " + mainIconWidth);
                }
                else
                {
                    // MainIconAttrs is known to be non-null here because of the early return
                    // above.
                    if (textItemAttrs.MainIconAttrs.Size != null)
                    {
                        mainIconWidth = textItemAttrs.MainIconAttrs.Size.Width;
                        TNLog.I("mainIconWidth = " + mainIconWidth);
                    }
                }
                // Example: WhiteSingleline01 with the icon enabled, an icon width of 60 and a
                // siblingGap of 16 gives 76. The same state with the icon disabled gives 0, while
                // WhiteSingleline02 gives 76 either way.
                usedWidth = mainIconWidth + siblingGap;

                TNLog.I("usedWidth = " + usedWidth);
            }
            return usedWidth;
        }

        /// <summary>
        /// Copies alignment and background colour from MainTextAttrs when they are present. It then
        /// uses mainTextStyle when one is configured, and otherwise applies MainTextAttrs
        /// generically.
        /// </summary>
        private void ApplyMainTextCommonAttrs()
        {
            if ((textItemAttrs.MainTextAttrs == null) || (mainText == null))
                return;
            TNLog.I("Apply MainText FontStyle");
            if (textItemAttrs.MainTextAttrs.HorizontalAlignment != null)
            {
                HorizontalAlignment hAlign = textItemAttrs.MainTextAttrs.HorizontalAlignment.Value;
                TNLog.I("hAlign = " + hAlign);
                mainText.HorizontalAlignment = hAlign;
            }
            if (textItemAttrs.MainTextAttrs.VerticalAlignment != null)
            {
                TNLog.I("VerticalAlign = " + textItemAttrs.MainTextAttrs.VerticalAlignment);
                mainText.VerticalAlignment = textItemAttrs.MainTextAttrs.VerticalAlignment ?? mainText.VerticalAlignment;
            }

            if (textItemAttrs.MainTextAttrs.BackgroundColor != null)
            {
                float r = textItemAttrs.MainTextAttrs.BackgroundColor.R;
                float g = textItemAttrs.MainTextAttrs.BackgroundColor.G;
                float b = textItemAttrs.MainTextAttrs.BackgroundColor.B;
                float a = textItemAttrs.MainTextAttrs.BackgroundColor.A;
                TNLog.I("BackgroundColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);
                mainText.BackgroundColor = new Color(r, g, b, a);
            }

            if (textItemAttrs.mainTextStyle != null)
            {
                ApplyMainTextWithStyle();
            }
            else
            {
                Control.ApplyAttributes(mainText, textItemAttrs.MainTextAttrs);
            }
        }

        /// <summary>
        /// Uses the same focus and width rule as UpdateSubText2Scroll, but it is not gated by
        /// isSubTextSlidingEnabled, so the main text can scroll whenever the other conditions hold.
        /// </summary>
        private void UpdateMainTextScroll()
        {
            if (mainText == null)
                return;

            bool enlargeState = false;
            bool highContrastState = false;
            if (textItemAttrs != null)
            {
                if (textItemAttrs.enlargeState != null)
                {
                    enlargeState = textItemAttrs.enlargeState.Value;
                }
                if (textItemAttrs.highContrastState != null)
                {
                    highContrastState = textItemAttrs.highContrastState.Value;
                }
            }

            if (enlargeState || highContrastState)
            {
                mainText.EnableAutoScroll = false;
            }
            else
            {
                TNLog.I("mainText.Text = " + mainText.Text + ", isFocused = " + isFocused);

                float naturalWidth = mainText.NaturalSize2D.Width;
                float settingWidth = mainText.SizeWidth;
                TNLog.I("naturalWidth = " + naturalWidth + ", settingWidth = " + settingWidth);

                if (isFocused)
                {
                    // The comparison is strict, so text exactly as wide as the label does not
                    // scroll.
                    if (naturalWidth > settingWidth)
                    {
                        mainText.EnableAutoScroll = true;
                    }
                    else
                    {
                        mainText.EnableAutoScroll = false;
                    }
                }
                else
                {
                    mainText.EnableAutoScroll = false;
                }
            }
        }

        /// <summary>
        /// A mainTextContent that has been set overrides MainTextAttrs.Text. When both are null,
        /// the label keeps its current text.
        /// </summary>
        private void ApplyMainTextContent()
        {
            if (mainText == null)
                return;

            if (mainTextContent != null)
            {
                TNLog.I("mainTextContent = " + mainTextContent);
                mainText.Text = mainTextContent;
            }
            else
            {
                if (textItemAttrs.MainTextAttrs != null)
                {
                    if (textItemAttrs.MainTextAttrs.Text != null)
                    {
                        var textContent = textItemAttrs.MainTextAttrs.Text;
                        TNLog.I("textItemAttrs.MainTextAttrs.Text = " + textContent);
                        mainText.Text = textContent;
                    }
                }
            }
        }

        /// <summary>
        /// Returns without creating anything when CheckIconAttrs is null. Otherwise it creates the
        /// icon view, then sets the image and size, then the position and opacity, in that order.
        /// </summary>
        private void ApplyCheckIcon()
        {
            if (textItemAttrs.CheckIconAttrs == null)
                return;
            InitializeCheckIcon();

            TNLog.I("Apply CheckIcon");

            // The image is replaced only when a ResourceURL is given, so an unset URL keeps any
            // image already shown.
            if (textItemAttrs.CheckIconAttrs.ResourceURL != null)
            {
                string url = textItemAttrs.CheckIconAttrs.ResourceURL;
                TNLog.I("URL = " + url);

                checkIcon.SetImage(url);
            }

            if (textItemAttrs.CheckIconAttrs.Size != null)
            {
                float width = textItemAttrs.CheckIconAttrs.Size.Width;
                float height = textItemAttrs.CheckIconAttrs.Size.Height;
                TNLog.I("width = " + width + ", height = " + height);

                // The width and height are truncated to whole pixels by the int casts.
                checkIcon.Size2D = new Size2D((int)width, (int)height);
            }

            ApplyCheckIconPosition();

            UpdateCheckIconOpacity();
        }

    }
}
