/*
 * Works out how much horizontal room a text item's main icon, check box, information icons and
 * trailing component take in each style state. It then uses those widths to place the main text
 * and to size, place, fill, style and scroll the first sub text. The state from StyleTypeState()
 * picks which width formula applies, and any optional size or gap missing from textItemAttrs
 * counts as zero. ApplySubText1 runs its steps in a fixed order: create, size, position, content,
 * common attributes, scroll. Its position step reads mainTextPosX, which ApplyMainTextPosition
 * stores. ApplySubText2 repeats the same sequence for the second sub text.
 */
using System.Diagnostics.CodeAnalysis;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public partial class TextItem
    {
        /// <summary>
        /// Starts from the main icon plus the check box, then adds whatever the state needs.
        /// WhiteSingleline06 adds the trailing component width and one siblingGap. The small-icon
        /// WhiteMultiline01 variants add checkIconWidth and siblingGap, while the other multiline
        /// states add nothing more. All remaining states add the information icons. Example for
        /// WhiteSingleline06: icon 60 + gap 20 = 80, check box hidden = 0, Switch width 100,
        /// siblingGap 20, giving 200.
        /// </summary>
        private float UsedSpaceForStyle(TextItem.TypeState state)
        {
            float widthUsed = 0;
            widthUsed = UsedSpaceByMainIcon(state) + UsedSpaceByCheckBox();

            TNLog.I("add UsedSpaceByMainIcon, widthUsed = " + widthUsed);

            if (state == TextItem.TypeState.WhiteSingleline06)
            {
                float siblingGap = 0;
                if (textItemAttrs.siblingGap.HasValue == true)
                {
                    siblingGap = textItemAttrs.siblingGap.Value;
                }

                // An explicit componentWidth replaces the attribute sizes. It is counted only when
                // componentTypes is not None, and in that case there is no fallback to the
                // attribute sizes.
                if (componentWidth != null)
                {
                    if (componentTypes != ComponentTypes.None)
                    {
                        widthUsed += componentWidth.Value;

                        TNLog.I("componentWidth = " + componentWidth.Value);
                    }
                }
                else
                {
                    // Without componentWidth, the width comes from the attributes of the chosen
                    // component type. Missing attributes add nothing, and missing Size adds 0.
                    if (componentTypes == ComponentTypes.ProgressBar)
                    {
                        if (textItemAttrs.ProgressBarViewAttrs != null)
                        {
                            float width = 0.0f;
                            if (textItemAttrs.ProgressBarViewAttrs.Size != null)
                            {
                                width = textItemAttrs.ProgressBarViewAttrs.Size.Width;
                            }
                            widthUsed += width;

                            TNLog.I("ProgressBar width = " + width);
                        }
                    }
                    else if (componentTypes == ComponentTypes.Switch)
                    {
                        if (textItemAttrs.SwitchViewAttrs != null)
                        {
                            float width = 0.0f;
                            if (textItemAttrs.SwitchViewAttrs.Size != null)
                            {
                                width = textItemAttrs.SwitchViewAttrs.Size.Width;
                            }
                            widthUsed += width;

                            TNLog.I("Switch width = " + width);
                        }
                    }
                    else if (componentTypes == ComponentTypes.Slider)
                    {
                        if (textItemAttrs.SliderViewAttrs != null)
                        {
                            float width = 0.0f;
                            if (textItemAttrs.SliderViewAttrs.Size != null)
                            {
                                width = textItemAttrs.SliderViewAttrs.Size.Width;
                            }
                            widthUsed += width;

                            TNLog.I("Slider width = " + width);
                        }
                    }
                }

                // The gap is added even when no component width was counted.
                widthUsed += siblingGap;

                return widthUsed;
            }
            else if (state == TextItem.TypeState.WhiteMultiline01 ||
                state == TextItem.TypeState.WhiteMultiline01_Expand ||
                state == TextItem.TypeState.WhiteMultiline02 ||
                state == TextItem.TypeState.WhiteMultiline03
                )
            {
                // Only the small-icon WhiteMultiline01 variants reserve the check icon and its gap
                // here. Information icons are not included for any multiline state;
                // UsedSpaceForStyle2 is the variant that adds them.
                if ((state == TextItem.TypeState.WhiteMultiline01 ||
                    state == TextItem.TypeState.WhiteMultiline01_Expand) &&
                    mainIconType == TextItem.MainIconTypes.Small)
                {
                    float checkIconWidth = 0;
                    if (textItemAttrs.checkIconWidth.HasValue)
                    {
                        checkIconWidth = textItemAttrs.checkIconWidth.Value;
                    }
                    float siblingGap = 0;
                    if (textItemAttrs.siblingGap.HasValue)
                    {
                        siblingGap = textItemAttrs.siblingGap.Value;
                    }
                    widthUsed += checkIconWidth + siblingGap;
                }

                return widthUsed;
            }
            else
            {
                // Reached by the single-line states other than WhiteSingleline06, and by any state
                // not listed above.
                widthUsed += UsedSpaceByInformationIcon(state);

                TNLog.I("add UsedSpaceByInformationIcon, widthUsed = " + widthUsed);

                return widthUsed;
            }

        }

        /// <summary>
        /// Returns siblingGap plus the check box width, but only while a check box exists and the
        /// item is editable; otherwise it returns 0. A null textItemAttrs is tolerated here and
        /// leaves both values at 0. Example: gap 20 and width 40 give 60 when editable, and 0 when
        /// not.
        /// </summary>
        private float UsedSpaceByCheckBox()
        {
            float usedSpace = 0.0f;
            float siblingGap = 0;
            if (textItemAttrs != null)
            {
                if (textItemAttrs.siblingGap.HasValue == true)
                {
                    siblingGap = textItemAttrs.siblingGap.Value;
                }
            }

            float width = 0.0f;
            if (textItemAttrs != null)
            {
                if (textItemAttrs.CheckBoxViewAttrs != null)
                {
                    if (textItemAttrs.CheckBoxViewAttrs.Size != null)
                    {
                        width = textItemAttrs.CheckBoxViewAttrs.Size.Width;
                    }
                }
            }

            // Gap and width are read regardless, but they only count in edit mode.
            if (checkBox != null && isEditabled == true)
            {
                usedSpace = siblingGap + width;
            }
            else
            {
                usedSpace = 0.0f;
            }
            return usedSpace;
        }

        /// <summary>
        /// The icon is counted only while isMainIconEnabled in these states:
        /// WhiteSingleline01/01_Expand/03/05/06 and the small-icon WhiteMultiline01 variants. It is
        /// counted whatever the flag in WhiteSingleline02/02_Expand/04, the large-icon
        /// WhiteMultiline01 variants, and WhiteMultiline02/03. Any other state returns 0.
        /// </summary>
        private float UsedSpaceByMainIcon(TextItem.TypeState state)
        {
            float usedSpace = 0.0f;
            if ((isMainIconEnabled == true &&
                (state == TextItem.TypeState.WhiteSingleline01 ||
                 state == TextItem.TypeState.WhiteSingleline01_Expand ||
                 state == TextItem.TypeState.WhiteSingleline03 ||
                 state == TextItem.TypeState.WhiteSingleline05 ||
                 state == TextItem.TypeState.WhiteSingleline06 ||
                 (
                 (state == TextItem.TypeState.WhiteMultiline01 ||
                  state == TextItem.TypeState.WhiteMultiline01_Expand) &&
                 mainIconType == TextItem.MainIconTypes.Small)
                ))
                || state == TextItem.TypeState.WhiteSingleline02
                || state == TextItem.TypeState.WhiteSingleline02_Expand
                || state == TextItem.TypeState.WhiteSingleline04
                || (
                (state == TextItem.TypeState.WhiteMultiline01 ||
                 state == TextItem.TypeState.WhiteMultiline01_Expand) &&
                mainIconType == TextItem.MainIconTypes.Large)
                || state == TextItem.TypeState.WhiteMultiline02
                || state == TextItem.TypeState.WhiteMultiline03
                )
            {
                float siblingGap = 0;
                // Large-icon multiline layouts use siblingGap2 after the icon, and every other
                // counted state uses siblingGap. Example: an icon 80 wide with siblingGap2 24
                // gives 104.
                if ((
                    (state == TextItem.TypeState.WhiteMultiline01 ||
                     state == TextItem.TypeState.WhiteMultiline01_Expand) &&
                    mainIconType == TextItem.MainIconTypes.Large)
                    || state == TextItem.TypeState.WhiteMultiline02
                    || state == TextItem.TypeState.WhiteMultiline03
                    )
                {
                    if (textItemAttrs.siblingGap2.HasValue)
                    {
                        siblingGap = textItemAttrs.siblingGap2.Value;
                    }
                }
                else
                {
                    if (textItemAttrs.siblingGap.HasValue)
                    {
                        siblingGap = textItemAttrs.siblingGap.Value;
                    }
                }

                // A mainIconSize set at runtime takes precedence over the size in MainIconAttrs.
                if (mainIconSize != null)
                {
                    float mainIconWidth = mainIconSize.Width;

                    usedSpace = mainIconWidth + siblingGap;
                    TNLog.I("mainIconSize != null, mainIconWidth = " + mainIconWidth +
                        ", siblingGap = " + siblingGap + ", usedSpace = " + usedSpace);
                }
                else
                {
                    // When neither size is known the result stays 0, so the gap is not counted on
                    // its own.
                    if (textItemAttrs.MainIconAttrs != null)
                    {
                        if (textItemAttrs.MainIconAttrs.Size != null)
                        {
                            float mainIconWidth = textItemAttrs.MainIconAttrs.Size.Width;

                            usedSpace = mainIconWidth + siblingGap;
                            TNLog.I("MainIconAttrs != null, mainIconWidth = " + mainIconWidth +
                                ", siblingGap = " + siblingGap + ", usedSpace = " + usedSpace);
                        }
                    }
                }
            }
            return usedSpace;
        }

        /// <summary>
        /// Returns 0 for a null or empty information icon array. Otherwise it adds gaps by state,
        /// then each icon's width from IconAttributesArray indexed by the same position. That array
        /// is therefore expected to hold at least as many entries as informationIconArray.
        /// </summary>
        private float UsedSpaceByInformationIcon(TextItem.TypeState state)
        {
            float widthUsed = 0.0f;
            if (informationIconArray != null)
            {
                int iconArrayLength = informationIconArray.Length;
                TNLog.I("iconArrayLength = " + iconArrayLength + ", state = " + state);
                if (iconArrayLength <= 0)
                {
                    return widthUsed;
                }

                float siblingGap = 0;
                if (textItemAttrs.siblingGap.HasValue)
                {
                    siblingGap = textItemAttrs.siblingGap.Value;
                }

                float informationGap = 0;
                if (textItemAttrs.informationGap.HasValue)
                {
                    informationGap = textItemAttrs.informationGap.Value;
                }

                // WhiteSingleline01/01_Expand/03 put an informationGap before every icon. Example:
                // 3 icons, informationGap 10 and widths of 30 give 30 + 90 = 120.
                if (state == TextItem.TypeState.WhiteSingleline01 ||
                    state == TextItem.TypeState.WhiteSingleline01_Expand ||
                    state == TextItem.TypeState.WhiteSingleline03
                    )
                {
                    widthUsed += iconArrayLength * informationGap;
                }
                else if (state == TextItem.TypeState.WhiteSingleline02 ||
                    state == TextItem.TypeState.WhiteSingleline02_Expand ||
                    state == TextItem.TypeState.WhiteSingleline04 ||
                    state == TextItem.TypeState.WhiteSingleline05 ||
                    state == TextItem.TypeState.WhiteMultiline01 ||
                    state == TextItem.TypeState.WhiteMultiline01_Expand ||
                    state == TextItem.TypeState.WhiteMultiline02 ||
                    state == TextItem.TypeState.WhiteMultiline03
                    )
                {
                    // These states lead with one siblingGap and put informationGap only between
                    // icons. Example: 3 icons, siblingGap 20, informationGap 10 and widths of 30
                    // give 20 + 20 + 90 = 130. Other states, such as WhiteSingleline06, add no
                    // gaps but still add the icon widths below.
                    widthUsed += siblingGap + (iconArrayLength - 1) * informationGap;
                }

                TNLog.I("widthUsed = " + widthUsed);
                for (int i = 0; i < iconArrayLength; i++)
                {
                    if (textItemAttrs.InformationIconAttrs != null)
                    {
                        if (textItemAttrs.InformationIconAttrs.IconAttributesArray != null)
                        {
                            if (textItemAttrs.InformationIconAttrs.IconAttributesArray[i] != null)
                            {
                                // An icon without attributes or Size adds no width, but its gap
                                // has already been counted above.
                                if (textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size != null)
                                {
                                    float width = textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size.Width;

                                    widthUsed += width;
                                    TNLog.I("i = " + i + ", width = " + width + ", usedSpace = " + widthUsed);
                                }
                            }
                        }
                    }
                }

            }

            return widthUsed;
        }

        /// <summary>
        /// Shifts the main text right by the space from MainIconWidthUsed and the check box, except
        /// in WhiteSingleline01, which keeps the attribute position. The resulting x is kept in
        /// mainTextPosX because SubText1PosX places the single-line sub text after it. This method
        /// must therefore run before ApplySubText1Position.
        /// </summary>
        private void ApplyMainTextPosition()
        {
            if (mainText == null || textItemAttrs.MainTextAttrs == null)
            {
                return;
            }
            float offsetX = 0;
            TextItem.TypeState state = StyleTypeState();
            TNLog.I("Apply MainText Position, typeState = " + state);
            if (state != TextItem.TypeState.WhiteSingleline01)
            {
                offsetX = MainIconWidthUsed(state) + UsedSpaceByCheckBox();
                TNLog.I("offsetX = " + offsetX);
            }

            float x = 0;
            float y = 0;
            if (textItemAttrs.MainTextAttrs.Position != null)
            {
                x = textItemAttrs.MainTextAttrs.Position.X;
                y = textItemAttrs.MainTextAttrs.Position.Y;
                TNLog.I("MainTextAttrs.Position, x = " + x + ", y = " + y);
            }

            // Example: attribute X of 40 plus an offset of 104 gives x = 144.
            x += offsetX;
            mainTextPosX = x;
            TNLog.I("result Position, x = " + x + ", y = " + y);
            mainText.Position = new Position(x, y);

            // The left-to-right position is set first, and only then is RelayoutMainText called
            // for right-to-left layouts.
            if (uiDirection == UIDirection.RTL)
            {
                RelayoutMainText();
            }
        }

        /// <summary>
        /// Nothing is created when there are no SubText1Attrs. Every later step returns early on a
        /// null subText1, so InitializeSubText1 has to come first. Scrolling comes last because it
        /// compares the text's natural width with the width set by the size step, using the text
        /// set by the content step.
        /// </summary>
        private void ApplySubText1()
        {
            if (textItemAttrs.SubText1Attrs == null)
            {
                return;
            }
            InitializeSubText1();

            TNLog.I("Apply SubText1");
            ApplySubText1Size();
            ApplySubText1Position();
            ApplySubText1Content();
            ApplySubText1CommonAttrs();
            UpdateSubText1Scroll();
        }

        /// <summary>
        /// Begins with the attribute size and narrows the width by state; any state not matched
        /// below keeps the attribute width as it is.
        /// </summary>
        private void ApplySubText1Size()
        {
            if (subText1 == null || textItemAttrs.SubText1Attrs == null)
            {
                return;
            }

            TNLog.I("Apply SubText1 Size");

            float width = 0.0f;
            float height = 0.0f;
            if (textItemAttrs.SubText1Attrs.Size != null)
            {
                width = textItemAttrs.SubText1Attrs.Size.Width;
                height = textItemAttrs.SubText1Attrs.Size.Height;
                TNLog.I("SubText1Attrs.Size, width = " + width + ", height = " + height);
            }

            float offsetWidth = 0;
            TextItem.TypeState state = StyleTypeState();
            if (state == TextItem.TypeState.WhiteSingleline03 ||
                state == TextItem.TypeState.WhiteSingleline04 ||
                state == TextItem.TypeState.WhiteSingleline05
                )
            {
                // The width left after icons and components is split between main text and sub
                // text. The ratio is the main text's share: mainTextOccupyRatio first, then
                // textAreaRatio, else 0, which gives the sub text all of it.
                offsetWidth = UsedSpaceForStyle(state);
                float ratio = 0;
                if (mainTextOccupyRatio.HasValue)
                {
                    ratio = mainTextOccupyRatio.Value;
                }
                else
                {
                    if (textItemAttrs.textAreaRatio.HasValue)
                    {
                        ratio = textItemAttrs.textAreaRatio.Value;
                    }
                }
                TNLog.I("offsetWidth = " + offsetWidth + ", ratio = " + ratio);
                // Example: width 1000, used space 200 and ratio 0.6 give (1000 - 200) * 0.4 = 320.
                width = (width - offsetWidth) * (1 - ratio);
            }
            else if ((
                (state == TextItem.TypeState.WhiteMultiline01 ||
                 state == TextItem.TypeState.WhiteMultiline01_Expand) &&
                mainIconType == TextItem.MainIconTypes.Large) ||
                state == TextItem.TypeState.WhiteMultiline02 ||
                state == TextItem.TypeState.WhiteMultiline03
                )
            {
                // These layouts subtract the main icon, check box and information icons together.
                offsetWidth = UsedSpaceForStyle2(state);
                TNLog.I("WhiteMultiline01 || WhiteMultiline01_Expand || WhiteMultiline02 || WhiteMultiline03, offsetWidth = " + offsetWidth);
                if (state == TextItem.TypeState.WhiteMultiline01 ||
                    state == TextItem.TypeState.WhiteMultiline01_Expand ||
                    state == TextItem.TypeState.WhiteMultiline03
                    )
                {
                    width -= offsetWidth;
                }
                else if (state == TextItem.TypeState.WhiteMultiline02)
                {
                    // WhiteMultiline02 scales the remaining width by textAreaRatio, which defaults
                    // to 1 (no scaling). Example: (1000 - 300) * 0.5 = 350.
                    float ratio = 1;
                    if (textItemAttrs.textAreaRatio.HasValue)
                    {
                        ratio = textItemAttrs.textAreaRatio.Value;
                    }
                    width = (width - offsetWidth) * ratio;
                }

                // subText1Width is updated only in this branch; other states leave its previous
                // value.
                subText1Width = width;
            }
            else if (
                (state == TextItem.TypeState.WhiteMultiline01 ||
                 state == TextItem.TypeState.WhiteMultiline01_Expand) &&
                mainIconType == TextItem.MainIconTypes.Small
                )
            {
                // With a small icon the sub text starts at the left edge (see SubText1PosX), so
                // only the information icons and check box are removed, not the main icon.
                width -= UsedSpaceByInformationIcon(state) + UsedSpaceByCheckBox();
            }

            TNLog.I("result Size, width = " + width + ", height = " + height);
            // The cast to int truncates, so 320.7 becomes 320.
            subText1.Size2D = new Size2D((int)width, (int)height);
        }

        /// <summary>
        /// Unlike UsedSpaceForStyle, this always sums all three parts, including the information
        /// icons in multiline states.
        /// </summary>
        private float UsedSpaceForStyle2(TextItem.TypeState state)
        {
            float widthUsed = 0;
            widthUsed = UsedSpaceByMainIcon(state);
            widthUsed += UsedSpaceByCheckBox();
            widthUsed += UsedSpaceByInformationIcon(state);

            return widthUsed;
        }

        /// <summary>
        /// y always comes from the attributes. In the listed states x is recomputed by SubText1PosX
        /// and also kept in subText1PosX. Other states keep the attribute x and leave subText1PosX
        /// unchanged.
        /// </summary>
        private void ApplySubText1Position()
        {
            if (subText1 == null || textItemAttrs.SubText1Attrs == null)
            {
                 return;
            }

            TNLog.I("Apply SubText1 Position");

            float x = 0;
            float y = 0;
            if (textItemAttrs.SubText1Attrs.Position != null)
            {
                x = textItemAttrs.SubText1Attrs.Position.X;
                y = textItemAttrs.SubText1Attrs.Position.Y;
            }

            TextItem.TypeState state = StyleTypeState();
            if (state == TextItem.TypeState.WhiteSingleline03 ||
                state == TextItem.TypeState.WhiteSingleline04 ||
                state == TextItem.TypeState.WhiteSingleline05 ||
                state == TextItem.TypeState.WhiteMultiline01 ||
                state == TextItem.TypeState.WhiteMultiline01_Expand ||
                state == TextItem.TypeState.WhiteMultiline02 ||
                state == TextItem.TypeState.WhiteMultiline03
                )
            {
                x = SubText1PosX(state);
                subText1PosX = x;
            }

            TNLog.I("result Position, x = " + x + ", y = " + y);
            subText1.Position = new Position(x, y);

            // As with the main text, the left-to-right position is set before RelayoutSubText1 is
            // called.
            if (uiDirection == UIDirection.RTL)
            {
                RelayoutSubText1();
            }
        }

        /// <summary>
        /// Returns 0 for unlisted states; its caller only uses it for the listed ones.
        /// </summary>
        private float SubText1PosX(TextItem.TypeState state)
        {
            float result = 0;
            float mainSubTextGap = 0;
            if (state == TypeState.WhiteSingleline03 ||
                state == TypeState.WhiteSingleline04 ||
                state == TypeState.WhiteSingleline05
                )
            {
                if (textItemAttrs.mainSubTextGap.HasValue)
                {
                    mainSubTextGap = textItemAttrs.mainSubTextGap.Value;
                }
                // Single-line layouts put the sub text right after the main text. Example:
                // mainTextPosX 144 + mainTextWidth 300 + gap 16 = 460. A stale mainTextPosX would
                // misplace it, so ApplyMainTextPosition must have run first.
                result = mainTextPosX + mainTextWidth + mainSubTextGap;
            }
            else if ((
                (state == TypeState.WhiteMultiline01 ||
                 state == TypeState.WhiteMultiline01_Expand) &&
                mainIconType == TextItem.MainIconTypes.Large) ||
                state == TypeState.WhiteMultiline02 ||
                state == TypeState.WhiteMultiline03)
            {
                float parentGap = 0;
                if (textItemAttrs.parentGap.HasValue)
                {
                    parentGap = textItemAttrs.parentGap.Value;
                }

                float siblingGap2 = 0;
                if (textItemAttrs.siblingGap2.HasValue)
                {
                    siblingGap2 = textItemAttrs.siblingGap2.Value;
                }

                float iconWidth = 0;
                if (mainIconSize != null)
                {
                    iconWidth = mainIconSize.Width;
                }
                else
                {
                    if (textItemAttrs.MainIconAttrs != null)
                    {
                        if (textItemAttrs.MainIconAttrs.Size != null)
                        {
                            iconWidth = textItemAttrs.MainIconAttrs.Size.Width;
                        }
                    }
                }
                // Large-icon multiline layouts start after the icon. Example: parentGap 24 + icon
                // 80 + siblingGap2 24 + hidden check box 0 = 128. The icon width is counted
                // whatever isMainIconEnabled says, matching UsedSpaceByMainIcon for these states.
                result = parentGap + iconWidth + siblingGap2 + UsedSpaceByCheckBox();
            }
            else if (
                (state == TextItem.TypeState.WhiteMultiline01 ||
                 state == TextItem.TypeState.WhiteMultiline01_Expand) &&
                mainIconType == TextItem.MainIconTypes.Small
                )
            {
                float parentGap = 0;
                if (textItemAttrs.parentGap.HasValue)
                {
                    parentGap = textItemAttrs.parentGap.Value;
                }
                // With a small icon the sub text starts at the parent edge, shifted only by the
                // check box.
                result = parentGap + UsedSpaceByCheckBox();
            }

            return result;
        }

        /// <summary>
        /// Sets alignment and background only when the attributes provide them, so absent values
        /// leave the label's current settings in place. Then exactly one of two paths applies the
        /// remaining attributes: ApplySubText1WithStyle when subText1Style is set, otherwise
        /// ApplyAttributes with SubText1Attrs.
        /// </summary>
        private void ApplySubText1CommonAttrs()
        {
            if (textItemAttrs.SubText1Attrs == null || subText1 == null)
            {
                return;
            }

            TNLog.I("Apply SubText1 FontStyle");
            if (textItemAttrs.SubText1Attrs.HorizontalAlignment != null)
            {
                HorizontalAlignment hAlign = (HorizontalAlignment)textItemAttrs.SubText1Attrs.HorizontalAlignment;
                TNLog.I("hAlign = " + hAlign);
                subText1.HorizontalAlignment = hAlign;
            }

            if (textItemAttrs.SubText1Attrs.VerticalAlignment != null)
            {
                TNLog.I("VerticalAlign = " + (VerticalAlignment)textItemAttrs.SubText1Attrs.VerticalAlignment);
                subText1.VerticalAlignment = textItemAttrs.SubText1Attrs.VerticalAlignment ?? subText1.VerticalAlignment;
            }

            if (textItemAttrs.SubText1Attrs.BackgroundColor != null)
            {
                float r = textItemAttrs.SubText1Attrs.BackgroundColor.R;
                float g = textItemAttrs.SubText1Attrs.BackgroundColor.G;
                float b = textItemAttrs.SubText1Attrs.BackgroundColor.B;
                float a = textItemAttrs.SubText1Attrs.BackgroundColor.A;
                TNLog.I("BackgroundColor, r = " + r + ", g = " + g + ", b = " + b + ", a = " + a);
                // The components are copied into a new Color instead of assigning the attribute
                // object itself.
                subText1.BackgroundColor = new Color(r, g, b, a);
            }

            if (textItemAttrs.subText1Style != null)
            {
                ApplySubText1WithStyle();
            }
            else
            {
                ApplyAttributes(subText1, textItemAttrs.SubText1Attrs);
            }
        }

        /// <summary>
        /// While sliding is disabled, EnableAutoScroll is left untouched. High contrast or enlarged
        /// display always turns scrolling off. Otherwise the text scrolls only while the item is
        /// focused and the text is wider than its box.
        /// </summary>
        private void UpdateSubText1Scroll()
        {
            if (subText1 == null || isSubTextSlidingEnabled == false)
            {
                return;
            }

            bool highContrastState = false;
            bool enlargeState = false;
            if (textItemAttrs != null)
            {
                if (textItemAttrs.enlargeState.HasValue == true)
                {
                    enlargeState = textItemAttrs.enlargeState.Value;
                }
                if (textItemAttrs.highContrastState.HasValue == true)
                {
                    highContrastState = textItemAttrs.highContrastState.Value;
                }
            }

            if (highContrastState == true || enlargeState == true)
            {
                subText1.EnableAutoScroll = false;
                return;
            }

            TNLog.I("subText1.Text = " + subText1.Text + ", isFocused = " + isFocused);
            // NaturalSize2D is the width the text wants, and SizeWidth is the width
            // ApplySubText1Size assigned. Example: 420 > 320 while focused turns scrolling on, and
            // equal widths leave it off.
            float naturalWidth = subText1.NaturalSize2D.Width;
            float settingWidth = subText1.SizeWidth;
            TNLog.I("naturalWidth = " + naturalWidth + ", settingWidth = " + settingWidth);

            if (isFocused == true)
            {
                if (naturalWidth > settingWidth)
                {
                    subText1.EnableAutoScroll = true;
                }
                else
                {
                    subText1.EnableAutoScroll = false;
                }
            }
            else
            {
                subText1.EnableAutoScroll = false;
            }
        }

        /// <summary>
        /// Content from subText1Content, set at runtime, wins over SubText1Attrs.Text. If both are
        /// null the current text stays. An empty string is not null, so it still replaces the text.
        /// </summary>
        private void ApplySubText1Content()
        {
            if (subText1 == null)
            {
                return;
            }

            TNLog.I("Apply SubText1 content");
            if (subText1Content != null)
            {
                TNLog.I("subText1Content = " + subText1Content);
                subText1.Text = subText1Content;
            }
            else
            {
                if (textItemAttrs.SubText1Attrs != null)
                {
                    if (textItemAttrs.SubText1Attrs.Text != null)
                    {
                        string textStr = textItemAttrs.SubText1Attrs.Text;
                        TNLog.I("SubText1Attrs.Text = " + textStr);
                        subText1.Text = textStr;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ApplySubText1 for the second sub text, with the same early return and the same
        /// step order.
        /// </summary>
        private void ApplySubText2()
        {
            if (textItemAttrs.SubText2Attrs == null)
            {
                return;
            }
            InitializeSubText2();

            TNLog.I("Apply SubText2");
            ApplySubText2Size();
            ApplySubText2Position();
            ApplySubText2Content();
            ApplySubText2CommonAttrs();
            UpdateSubText2Scroll();
        }

    }
}
