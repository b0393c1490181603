/*
 * Lays out and restyles the parts of a text list item using the merged attribute record
 * textItemAttrs, the style type from StyleTypeState, and the focus, selection and selection-mode
 * fields. ApplyAttributes runs one apply step per part in a fixed order: background, list line,
 * icons, texts, embedded components, check box and animation. The shown steps return early when
 * their attributes or view are missing. Main icon and main text geometry branch on the same style
 * type. Configured sizes are reduced by gaps, fixed text heights, style offsets and ratios, and
 * the check box's used width shifts the icon horizontally. Text colours can also be remapped to
 * theme colour chips by slot index.
 */
using System.Runtime;
using System.Runtime.InteropServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    public partial class TextItem : Control
    {
        /// <summary>
        /// Every step reads textItemAttrs and the item's state fields at call time, so changes to
        /// either only show after this runs again.
        /// </summary>
        private void ApplyAttributes()
        {
            TNLog.I("Apply Attributes");
            ApplyBgView();
            ApplyListLineView();
            ApplyMainIcon();
            ApplyCheckIcon();
            ApplyInformationIcon();
            ApplyMainText();
            ApplySubText1();
            ApplySubText2();
            ApplyIconText();
            ApplyComponents();
            ApplyCheckBox();
            ApplyAnimation();
        }

        /// <summary>
        /// Focus takes priority over selection. Without focus, the selected image is used only for
        /// WhiteSingleline05 and WhiteSingleline06, or for the three Expand types when selectedType
        /// is Optional (&amp;&amp; binds tighter than ||, so Optional is checked per Expand type).
        /// Every other case falls back to Normal.
        /// </summary>
        private void ApplyBgView()
        {
            if (backgroundView == null)
            {
                return;
            }

            TNLog.I("Apply BGView");
            if (isFocused)
            {
                UpdateBGImage(CurrentState.Focused);
            }
            else
            {
                TypeState type = StyleTypeState();
                if (isSelected && ((type == TypeState.WhiteSingleline05) || (type == TypeState.WhiteSingleline06) ||
                    type == TypeState.WhiteSingleline01_Expand && selectedType == SelectedTypes.Optional ||
                    type == TypeState.WhiteSingleline02_Expand && selectedType == SelectedTypes.Optional ||
                    type == TypeState.WhiteMultiline01_Expand && selectedType == SelectedTypes.Optional))
                {
                    // A focus-out animation that is still playing is stopped with Cancel before
                    // the selected image is set, so it does not keep running over it.
                    if (focusOutAni != null && focusOutAni.State == AnimationPlayer.States.Playing)
                    {
                        focusOutAni.Stop(AnimationPlayer.EndActions.Cancel);
                    }

                    UpdateBGImage(CurrentState.Selected);
                }
                else
                {
                    UpdateBGImage(CurrentState.Normal);
                }
            }

            // Opacity is reset to fully opaque after every branch, undoing any earlier fade of the
            // background.
            backgroundView.Opacity = 1.0f;
        }

        /// <summary>
        /// InitializeListLineView runs before the null checks, so the view can exist even when no
        /// list-line attributes are set. Image, size and padding are each applied only when
        /// present, so an absent field leaves the view's previous value in place.
        /// </summary>
        private void ApplyListLineView()
        {
            InitializeListLineView();
            TNLog.I("Apply ListLineView");
            if (textItemAttrs.ListLineImageAttrs == null || listLineView == null)
            {
                return;
            }

            if (textItemAttrs.ListLineImageAttrs.ResourceURL != null)
            {
                string url = textItemAttrs.ListLineImageAttrs.ResourceURL;
                TNLog.I("url = " + url);

                listLineView.SetImage(url);
            }

            if (textItemAttrs.ListLineImageAttrs.Size != null)
            {
                float width = textItemAttrs.ListLineImageAttrs.Size.Width;
                float height = textItemAttrs.ListLineImageAttrs.Size.Height;
                TNLog.I("width = " + width + ", height = " + height);

                // The float size is truncated by the int cast, so 120.7 becomes 120. The padding
                // is a fixed 16 on the left and right and is only set together with the size.
                listLineView.Size2D = new Size2D((int)width, (int)height);
                listLineView.Padding = new Extents(16, 16, 0, 0);
            }
        }

        /// <summary>
        /// Image source priority is mainIconURL first, then MainIconAttrs.ResourceURL. When
        /// mainIconSize is set, it overrides the attribute size and the position is computed from
        /// the style type; otherwise size and position come straight from the attributes.
        /// </summary>
        private void ApplyMainIcon()
        {
            if (textItemAttrs.MainIconAttrs == null)
            {
                return;
            }

            InitializeMainIcon();
            TNLog.I("Apply MainIcon");
            if (mainIconURL != null)
            {
                TNLog.I("mainIconURL = " + mainIconURL);

                mainIcon.SetImage(mainIconURL);
            }
            else
            {
                if (textItemAttrs.MainIconAttrs.ResourceURL != null)
                {
                    string url = textItemAttrs.MainIconAttrs.ResourceURL;
                    TNLog.I("MainIconAttrs.ResourceURL = " + url);

                    mainIcon.SetImage(url);
                }
            }

            TypeState type = StyleTypeState();
            TNLog.I("typeState = " + type);
            if (mainIconSize != null)
            {
                int width = mainIconSize.Width;
                int height = mainIconSize.Height;
                TNLog.I("mainIconSize, width = " + width + ", height = " + height);

                mainIcon.Size2D = new Size2D(width, height);

                float bgHeight = this.Size2D.Height;
                float x = 0;
                float y = 0;
                if (type != TypeState.WhiteMultiline05)
                {
                    if (textItemAttrs.parentGap != null)
                    {
                        x = (float)textItemAttrs.parentGap;
                    }

                    if ((type == TypeState.WhiteMultiline01 || type == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Small)
                    {
                        float mainTextHeightX = 0;
                        if (textItemAttrs.mainTextHeight != null)
                        {
                            mainTextHeightX = (float)textItemAttrs.mainTextHeight;
                        }

                        float subText1HeightX = 0;
                        if (textItemAttrs.subText1Height != null)
                        {
                            subText1HeightX = (float)textItemAttrs.subText1Height;
                        }
                        
                        float mainSubTextGapX = 0;
                        if (textItemAttrs.mainSubTextGap != null)
                        {
                            mainSubTextGapX = (float)textItemAttrs.mainSubTextGap;
                        }

                        // Centres the whole text block (main text, gap, sub text) in the item,
                        // then centres the icon on the main-text line. For example, bgHeight 120,
                        // mainTextHeight 40, subText1Height 30, gap 10 and icon 24 give
                        // (120-40-30-10)/2 + (40-24)/2 = 20 + 8 = 28. Missing heights and gap
                        // count as 0.
                        y = (bgHeight - mainTextHeightX - subText1HeightX - mainSubTextGapX) / 2 + (mainTextHeightX - height) / 2;
                    }
                    else
                    {
                        // Plain vertical centring: bgHeight 100 and icon height 40 give y = 30.
                        y = (bgHeight - height) / 2;
                    }

                    TNLog.I("mainIconHeight = " + height + ", x = " + x + ", y = " + y);
                }
                else
                {
                    // WhiteMultiline05 ignores parentGap and the centring rules and uses the
                    // configured position as is; without a Position, both x and y stay 0.
                    if (textItemAttrs.MainIconAttrs.Position != null)
                    {
                        x = (float)textItemAttrs.MainIconAttrs.Position.X;
                        y = (float)textItemAttrs.MainIconAttrs.Position.Y;
                    }
                }
                TNLog.I("x = " + x + ", y = " + y);

                // UsedSpaceByCheckBox is added so the icon starts past any space the check box
                // occupies.
                mainIcon.Position = new Position(x + UsedSpaceByCheckBox(), y, 0);
            }
            else
            {
                // Size and position are each set only when present, so a missing one keeps the
                // icon's previous value.
                if (textItemAttrs.MainIconAttrs.Size != null)
                {
                    float width = (float)textItemAttrs.MainIconAttrs.Size.Width;
                    float height = (float)textItemAttrs.MainIconAttrs.Size.Height;
                    TNLog.I("MainIconAttrs.Size, width = " + width + ", height = " + height);

                    mainIcon.Size2D = new Size2D((int)width, (int)height);
                }

                if (textItemAttrs.MainIconAttrs.Position != null)
                {
                    float x = (float)textItemAttrs.MainIconAttrs.Position.X;
                    float y = (float)textItemAttrs.MainIconAttrs.Position.Y;
                    TNLog.I("x = " + x + ", y = " + y);

                    mainIcon.Position = new Position(x + UsedSpaceByCheckBox(), y, 0);
                }
            }

            TNLog.I("isMainIconEnabled = " + isMainIconEnabled);
            // For these types, visibility follows isMainIconEnabled. A large icon on
            // WhiteMultiline01 types is always shown. Every other type leaves visibility
            // unchanged.
            if (type == TypeState.WhiteSingleline01 || type == TypeState.WhiteSingleline01_Expand ||
                type == TypeState.WhiteSingleline03 || type == TypeState.WhiteSingleline05 || type == TypeState.WhiteSingleline06 ||
                (type == TypeState.WhiteMultiline01 || type == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Small)
            {
                if (isMainIconEnabled)
                {
                    mainIcon.Show();
                }
                else
                {
                    mainIcon.Hide();
                }
            }
            else if ((type == TypeState.WhiteMultiline01 || type == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Large)
            {
                mainIcon.Show();
            }

            // The position above is computed left to right, so for RTL it is recomputed by
            // RelayoutMainIcon afterwards.
            if (uiDirection == UIDirection.RTL)
            {
                RelayoutMainIcon();
            }
        }

        /// <summary>
        /// The view is created before the sub-steps run. Size comes first, so mainText.Size2D and
        /// mainTextWidth are set before position, content, scrolling and markup are applied.
        /// </summary>
        private void ApplyMainText()
        {
            if (textItemAttrs.MainTextAttrs == null)
            {
                return;
            }

            InitializeMainText();
            TNLog.I("Apply MainText");
            ApplyMainTextSize();
            ApplyMainTextPosition();
            ApplyMainTextContent();
            ApplyMainTextCommonAttrs();
            UpdateMainTextScroll();
            ApplyMainTextMarkup();
        }

        /// <summary>
        /// Derives the main text width by taking the configured width and removing the space the
        /// style uses for other parts (UsedSpaceForStyle), except for WhiteMultiline05, where the
        /// offset stays 0. The height is taken unchanged.
        /// </summary>
        private void ApplyMainTextSize()
        {
            if (mainText == null || textItemAttrs.MainTextAttrs == null)
            {
                return;
            }

            TNLog.I("Apply MainText Size");
            TypeState type = StyleTypeState();
            float offsetWidth = 0.0f;
            if (type != TypeState.WhiteMultiline05)
            {
                offsetWidth = UsedSpaceForStyle(type);
                TNLog.I("offsetWidth = " + offsetWidth);
            }

            float width = 0.0f;
            float height = 0.0f;
            if (textItemAttrs.MainTextAttrs.Size != null)
            {
                width = textItemAttrs.MainTextAttrs.Size.Width;
                height = textItemAttrs.MainTextAttrs.Size.Height;
                TNLog.I("width = " + width + ", height = " + height);
            }

            if (type == TypeState.WhiteSingleline03 || type == TypeState.WhiteSingleline04 ||
                type == TypeState.WhiteSingleline05)
            {
                // With no subText1, WhiteSingleline05 lets the main text take the sub text's space
                // and adds the unused gap back: width 800, offset 200 and gap 20 give 800 - 200 +
                // 20 = 620.
                if (type == TypeState.WhiteSingleline05 && subText1 == null)
                {
                    float mainSubTextGapX = 0;
                    if (textItemAttrs.mainSubTextGap != null)
                    {
                        mainSubTextGapX = (float)textItemAttrs.mainSubTextGap;
                    }

                    width = width - offsetWidth + mainSubTextGapX;
                    TNLog.I("width = " + width + "type is WhiteSingleline05, subText1 is null, mainText will extend to the SubText1's space.");
                }
                else
                {
                    // Ratio priority is mainTextOccupyRatio, then textAreaRatio, then 1.0. For
                    // example, width 800, offset 200 and ratio 0.6 give (800 - 200) * 0.6 = 360.
                    float mainTextAreaRatio = 1.0f;
                    if (mainTextOccupyRatio != null)
                    {
                        mainTextAreaRatio = (float)mainTextOccupyRatio;
                    }
                    else
                    {
                        if (textItemAttrs.textAreaRatio != null)
                        {
                            mainTextAreaRatio = (float)textItemAttrs.textAreaRatio;
                        }
                    }

                    width = (width - offsetWidth) * mainTextAreaRatio;
                    TNLog.I("width = " + width + ", ratio = " + mainTextAreaRatio);
                }
            }
            else
            {
                // These types only subtract the offset. In Optional selection mode, the check
                // icon's space is added back, which is nonzero only for the two Expand cases
                // handled in UsedSpaceForCheckIcon. Types in neither list keep the configured
                // width.
                if (type == TypeState.WhiteSingleline01 || type == TypeState.WhiteSingleline01_Expand ||
                    type == TypeState.WhiteSingleline02 || type == TypeState.WhiteSingleline02_Expand ||
                    type == TypeState.WhiteSingleline06 ||
                    type == TypeState.WhiteMultiline01 || type == TypeState.WhiteMultiline01_Expand ||
                    type == TypeState.WhiteMultiline02 || type == TypeState.WhiteMultiline03)
                {
                    width = width - offsetWidth;
                    if (selectedType == SelectedTypes.Optional)
                    {
                        width += UsedSpaceForCheckIcon(type);
                    }
                }
            }

            TNLog.I("result Size, width = " + width + ", height = " + height);
            // The view gets an int size truncated toward zero, while mainTextWidth keeps the
            // unrounded float.
            mainText.Size2D = new Size2D((int)width, (int)height);
            mainTextWidth = width;
        }

        /// <summary>
        /// Index 0 maps to the main text, 1 to sub text 1, 2 to sub text 2 and 3 to the icon text.
        /// Short arrays, null entries and views that don't exist are skipped, but textsColor itself
        /// must not be null.
        /// </summary>
        private void ChangeAllTextColorchip(string[] textsColor)
        {
            if(mainText != null && textsColor.Length > 0 && textsColor[0] != null)
            {
                ThemeHelper.Instance.MapColorChip(mainText, "TextColor", textsColor[0]);
            }

            if(subText1 != null && textsColor.Length > 1 && textsColor[1] != null)
            {
                ThemeHelper.Instance.MapColorChip(subText1, "TextColor", textsColor[1]);
            }

            if(subText2 != null && textsColor.Length > 2 && textsColor[2] != null)
            {
                ThemeHelper.Instance.MapColorChip(subText2, "TextColor", textsColor[2]);
            }

            if(iconText != null && textsColor.Length > 3 && textsColor[3] != null)
            {
                ThemeHelper.Instance.MapColorChip(iconText, "TextColor", textsColor[3]);
            }
        }

        /// <summary>
        /// Returns the check icon width plus siblingGap, only for WhiteSingleline01_Expand and for
        /// WhiteMultiline01_Expand with a small main icon; all other types get 0. For example,
        /// siblingGap 12 and icon width 40 return 52. Missing attributes count as 0.
        /// </summary>
        private float UsedSpaceForCheckIcon(TypeState state)
        {
            float width = 0;

            if (state == TypeState.WhiteSingleline01_Expand ||
                (state == TypeState.WhiteMultiline01_Expand && mainIconType == MainIconTypes.Small))
            {
                float LastX = 0;
                if (textItemAttrs.CheckIconAttrs != null)
                {
                    if (textItemAttrs.CheckIconAttrs.Size != null)
                    {
                        LastX = textItemAttrs.CheckIconAttrs.Size.Width;
                    }
                }

                float gap = 0;
                if (textItemAttrs.siblingGap != null)
                {
                    gap = (float)textItemAttrs.siblingGap;
                }

                width = gap + LastX;
            }

            return width;
        }
    }
}
