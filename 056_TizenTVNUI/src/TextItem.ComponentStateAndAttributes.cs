/*
 * Lays out and updates the child views of a TextItem list row and defines the attribute classes
 * that style it. The Update and Apply methods read the current style type from StyleTypeState()
 * and call only the size, position and scroll steps that apply to that type. Each step reads from
 * the shared textItemAttrs object and the cached component fields, and does nothing when those are
 * null. The Relayout methods set each child's anchors for the current text direction and flip the
 * sign of its x offset. The nested attribute classes each have a copy constructor that Clone()
 * calls to duplicate a style.
 */
namespace Tizen.TV.NUI
{
    using Tizen.NUI;
    using Tizen.NUI.BaseComponents;
    using global::System.Diagnostics;
    using Tizen.System;


    /// <summary>
    /// TextItem.
    /// </summary>
    public partial class TextItem : Control
    {
        /// <summary>
        /// Re-sizes and re-positions the text parts and the check icon after the main icon changes.
        /// Which parts are touched depends only on the type state. For example, WhiteMultiline02
        /// passes all four groups below, so main text, sub text 1, sub text 2, the check icon and
        /// the icon text are all updated.
        /// </summary>
        private void UpdateComponentsByMainIconEnabled()
        {
            // Read once and reused by every branch below, so all the checks see the same type
            // state.
            TypeState typeState = StyleTypeState();
            TNLog.I("typeState = " + typeState.ToString());

            // With no resolved style type there is no layout rule to apply, so nothing is changed.
            if (typeState == TypeState.None)
            {
                return;
            }

            // Main text is updated for every known type. Each group follows the same order: size,
            // then position, then scroll.
            ApplyMainTextSize();
            ApplyMainTextPosition();
            UpdateMainTextScroll();

            // Only these single-line and multi-line types show sub text 1 under or beside the main
            // text.
            if (typeState == TypeState.WhiteSingleline03 || typeState == TypeState.WhiteSingleline04 || typeState == TypeState.WhiteSingleline05 ||
                typeState == TypeState.WhiteMultiline01 || typeState == TypeState.WhiteMultiline01_Expand || typeState == TypeState.WhiteMultiline02 || typeState == TypeState.WhiteMultiline03)
            {
                ApplySubText1Size();
                ApplySubText1Position();
                UpdateSubText1Scroll();
            }

            // Only the two multi-line types with a third line lay out sub text 2.
            if (typeState == TypeState.WhiteMultiline02 || typeState == TypeState.WhiteMultiline03)
            {
                ApplySubText2Size();
                ApplySubText2Position();
                UpdateSubText2Scroll();
            }

            // This set matches the types that ApplyCheckIconPosition places relative to the main
            // icon, plus WhiteMultiline01, which that method handles separately.
            if (typeState == TypeState.WhiteSingleline02 || typeState == TypeState.WhiteSingleline02_Expand || typeState == TypeState.WhiteSingleline04 ||
               typeState == TypeState.WhiteMultiline01 || typeState == TypeState.WhiteMultiline01_Expand || typeState == TypeState.WhiteMultiline02 || typeState == TypeState.WhiteMultiline03)
            {
                ApplyCheckIconPosition();
            }

            // Icon text is used only by WhiteSingleline04 and WhiteMultiline02.
            if (typeState == TypeState.WhiteSingleline04 || typeState == TypeState.WhiteMultiline02)
            {
                ApplyIconTextSize();
                ApplyIconTextPosition();
            }
        }

        /// <summary>
        /// Re-fits the text parts after the information icon is shown or hidden. Unlike the main
        /// icon path, it resizes but never moves the main text, and it leaves the check icon and
        /// icon text alone.
        /// </summary>
        private void UpdateComponentsByInformationIconEnabled()
        {
            TypeState typeState = StyleTypeState();

            // Same early exit as the main icon path: an unresolved type has no layout rule.
            if (typeState == TypeState.None)
            {
                return;
            }

            // For the four multi-line types the main text width is left unchanged. Only
            // single-line types resize the main text and refresh its scroll.
            if (typeState != TypeState.WhiteMultiline01 && typeState != TypeState.WhiteMultiline01_Expand && typeState != TypeState.WhiteMultiline02 && typeState != TypeState.WhiteMultiline03)
            {
                ApplyMainTextSize();
                UpdateMainTextScroll();
            }

            // These types get a full sub text 1 update, including position.
            if (typeState == TypeState.WhiteSingleline03 || typeState == TypeState.WhiteSingleline04 || typeState == TypeState.WhiteSingleline05 ||
                typeState == TypeState.WhiteMultiline01 ||  typeState == TypeState.WhiteMultiline01_Expand  )
            {
                ApplySubText1Size();
                ApplySubText1Position();
                UpdateSubText1Scroll();
            }

            // WhiteMultiline02 resizes sub text 1 without moving it, but resizes and moves sub
            // text 2. Both scrolls are refreshed after all the sizes are set.
            if (typeState == TypeState.WhiteMultiline02)
            {
                ApplySubText1Size();
                ApplySubText2Size();
                ApplySubText2Position();
                UpdateSubText1Scroll();
                UpdateSubText2Scroll();
            }
            else if (typeState == TypeState.WhiteMultiline03)
            {
                // WhiteMultiline03 only resizes sub text 1 and refreshes its scroll. Sub text 2 is
                // not touched on this path.
                ApplySubText1Size();
                UpdateSubText1Scroll();
            }
        }

        /// <summary>
        /// Works out where the check icon goes and moves it there. An explicit Position in
        /// CheckIconAttrs overrides the computed placement. Without one, the position is derived
        /// from the main icon geometry, or read from checkIconPosition for multi-line items with a
        /// small main icon. Any other type keeps (0, 0).
        /// </summary>
        private void ApplyCheckIconPosition()
        {
            // Without the icon view or its attributes there is nothing to place, so the method
            // stops here and RTL relayout is skipped as well.
            if (checkIcon == null || textItemAttrs.CheckIconAttrs == null)
            {
                return;
            }

            TNLog.I("Apply CheckIcon Position");

            // Default used when no rule below sets a value, for example WhiteSingleline01.
            float x = 0.0f;
            float y = 0.0f;

            // An explicit style position wins over every type-based rule, including the small-icon
            // case.
            if (textItemAttrs.CheckIconAttrs.Position != null)
            {
                x = textItemAttrs.CheckIconAttrs.Position.X;
                y = textItemAttrs.CheckIconAttrs.Position.Y;

                TNLog.I("CheckIconAttrs.Position, x = " + x.ToString() + ", y = " + y.ToString());
            }
            else
            {
                // The type is read only when no explicit position exists, because the rules below
                // depend on it.
                TypeState typeState = StyleTypeState();

                // WhiteMultiline01 and its Expand form take this branch only with a large main
                // icon. With a small one they fall to the checkIconPosition branch below.
                if (typeState == TypeState.WhiteSingleline02 || typeState == TypeState.WhiteSingleline02_Expand || typeState == TypeState.WhiteSingleline04 ||
                    ((typeState == TypeState.WhiteMultiline01 || typeState == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Large ) ||
                    typeState == TypeState.WhiteMultiline02 || typeState == TypeState.WhiteMultiline03)
                {
                    // The control's own height is used to centre the main icon vertically.
                    float controlHeight = base.Size2D.Height;
                    float parentGap = 0.0f;
                    float checkIconGap = 0.0f;

                    // Each gap and size falls back to 0 when unset, so a missing value shifts the
                    // icon rather than stopping the layout.
                    if (textItemAttrs.parentGap != null)
                    {
                        parentGap = textItemAttrs.parentGap.Value;
                    }

                    if (textItemAttrs.checkIconGap != null)
                    {
                        checkIconGap = textItemAttrs.checkIconGap.Value;
                    }

                    float checkIconWidth = 0.0f;
                    float checkIconHeight = 0.0f;
                    float mainIconWidth = 0.0f;
                    float mainIconHeight = 0.0f;

                    // The check icon size comes only from its style. If no size is set, a width of
                    // 0 is used in the formula.
                    if (textItemAttrs.CheckIconAttrs.Size != null)
                    {
                        checkIconWidth = textItemAttrs.CheckIconAttrs.Size.Width;
                        checkIconHeight = textItemAttrs.CheckIconAttrs.Size.Height;
                    }

                    // A runtime main icon size, when set, takes precedence over the styled
                    // MainIconAttrs size.
                    if (mainIconSize != null)
                    {
                        mainIconWidth = mainIconSize.Width;
                        mainIconHeight = mainIconSize.Height;
                        TNLog.I("mainIconSize != null, mainIconWidth = " + mainIconWidth.ToString() + ", mainIconHeight = " + mainIconHeight.ToString());
                    }
                    else
                    {
                        // Both levels are null-checked. If neither size is available, the main
                        // icon counts as 0 by 0.
                        if (textItemAttrs.MainIconAttrs != null)
                        {
                            if (textItemAttrs.MainIconAttrs.Size != null)
                            {
                                mainIconWidth = textItemAttrs.MainIconAttrs.Size.Width;
                                mainIconHeight = textItemAttrs.MainIconAttrs.Size.Height;
                                TNLog.I("MainIconAttrs.Size != null, mainIconWidth = " + mainIconWidth.ToString() + ", mainIconHeight = " + mainIconHeight.ToString());
                            }
                        }
                    }

                    // Worked example: parentGap 20, main icon width 60, check icon width 24, gap 4
                    // and 0 from UsedSpaceByCheckBox() give x = 20 + 60 - 24 - 4 + 0 = 52, which
                    // puts the check icon's right edge 4 in from the main icon's right edge.
                    x = parentGap + mainIconWidth - checkIconWidth - checkIconGap + UsedSpaceByCheckBox();
                    // With control height 100 and main icon height 60, y = (100 - 60) / 2 + 4 =
                    // 24. That is 4 below the top of the vertically centred main icon.
                    y = (controlHeight - mainIconHeight) / 2.0f + checkIconGap;

                    TNLog.I("x = " + x.ToString() + ", y = " + y.ToString());
                }
                else if ((typeState == TypeState.WhiteMultiline01 || typeState == TypeState.WhiteMultiline01_Expand) && mainIconType == MainIconTypes.Small)
                {
                    // For the small-icon multi-line case a fixed position from the logic
                    // attributes is used. If it is null, (0, 0) is kept.
                    if (textItemAttrs.checkIconPosition != null)
                    {
                        x = textItemAttrs.checkIconPosition.X;
                        y = textItemAttrs.checkIconPosition.Y;
                    }
                }
            }

            // Always applied in the left-to-right frame. The z coordinate is always 0.
            checkIcon.Position = new Position(x, y, 0.0f);

            // In right-to-left layouts the icon is mirrored after its left-to-right position is
            // set, so the position above must be assigned first.
            if (this.uiDirection == UIDirection.RTL)
            {
                RelayoutCheckIcon();
            }
        }

        /// <summary>
        /// Copies the cached boolean switchState to the switch view. true maps to OnState and false
        /// to OffState. Nothing happens if the switch was never created.
        /// </summary>
        private void UpdateSwitchState()
        {
            if (switchObj == null)
            {
                return;
            }

            TNLog.I("Update Switch state = " + switchState.ToString());
            // The cached flag is the source of truth and is pushed to the view on every call.
            switchObj.CurrentState = switchState ? Switch.OnOffStates.OnState : Switch.OnOffStates.OffState;
        }

        /// <summary>
        /// Pushes the cached slider minimum to the slider view. A null value leaves the slider's
        /// own minimum in place.
        /// </summary>
        private void UpdateSliderMinValue()
        {
            // Returns early when either the view or the cached value is missing, so calling this
            // before the slider exists is harmless.
            if (slider == null || sliderMinValue == null)
            {
                return;
            }

            TNLog.I("Update Slider min value = " + sliderMinValue.ToString());
            slider.MinValue = sliderMinValue.Value;
        }

        /// <summary>
        /// Same pattern as the minimum: the cached maximum is applied only when both it and the
        /// slider exist.
        /// </summary>
        private void UpdateSliderMaxValue()
        {
            if (slider == null || sliderMaxValue == null)
            {
                return;
            }

            TNLog.I("Update Slider max value = " + sliderMaxValue.ToString());
            slider.MaxValue = sliderMaxValue.Value;
        }

        /// <summary>
        /// Applies the cached current slider value when both it and the slider exist. This method
        /// does not check the value against the minimum or maximum.
        /// </summary>
        private void UpdateSliderCurrentValue()
        {
            if (slider == null || sliderCurrentValue == null)
            {
                return;
            }

            TNLog.I("Update Slider current value = " + sliderCurrentValue.ToString());
            slider.CurrentValue = sliderCurrentValue.Value;
        }

        /// <summary>
        /// Pushes the cached progress bar maximum when both it and the view exist. Otherwise it
        /// does nothing.
        /// </summary>
        private void UpdateProgressBarMaxValue()
        {
            if (progressBarMaxValue == null || progressBar == null)
            {
                return;
            }

            TNLog.I("Update ProgressBar max value = " + progressBarMaxValue.Value.ToString());
            progressBar.MaxValue = progressBarMaxValue.Value;
        }

        /// <summary>
        /// Pushes the cached progress bar minimum under the same null rules as the maximum.
        /// </summary>
        private void UpdateProgressBarMinValue()
        {
            if (progressBarMinValue == null || progressBar == null)
            {
                return;
            }

            TNLog.I("Update ProgressBar min value = " + progressBarMinValue.Value.ToString());
            progressBar.MinValue = progressBarMinValue.Value;
        }

        /// <summary>
        /// Pushes the cached current progress value under the same null rules, without any range
        /// check.
        /// </summary>
        private void UpdateProgressBarCurrentValue()
        {
            if (progressBarCurrentValue == null || progressBar == null)
            {
                return;
            }

            TNLog.I("Update ProgressBar current value = " + progressBarCurrentValue.Value.ToString());
            progressBar.CurrentValue = progressBarCurrentValue.Value;
        }

        /// <summary>
        /// Sets progress bar visibility from focus, and only for WhiteMultiline02 items. Every
        /// other type, or a missing progress bar, leaves visibility unchanged.
        /// </summary>
        private void UpdateProgressBarByState()
        {
            TypeState typeState = StyleTypeState();

            if (typeState == TypeState.WhiteMultiline02 && progressBar != null)
            {
                // With a ProgressBar component, the bar shows only while the item is focused. With
                // ComponentTypes.None it is always hidden. Any other component type leaves it as
                // it was.
                if (componentTypes == ComponentTypes.ProgressBar)
                {
                    if (isFocused == true)
                    {
                        progressBar.Show();
                    }
                    else
                    {
                        progressBar.Hide();
                    }
                }
                else if (componentTypes == ComponentTypes.None)
                {
                    // A bar left over from an earlier component type is hidden here instead of
                    // being removed.
                    progressBar.Hide();
                }
            }
        }

        /// <summary>
        /// Re-anchors the check box for the current text direction and mirrors its horizontal
        /// offset. Neither branch guards against a repeated call, so two calls with the same
        /// direction negate the offset twice and restore it.
        /// </summary>
        private void RelayoutCheckBox()
        {
            if (checkBox == null)
            {
                return;
            }

            // With PositionUsesPivotPoint set, the anchors chosen below decide which corner the x
            // offset is measured from.
            checkBox.PositionUsesPivotPoint = true;
            // If uiDirection is neither RTL nor LTR, only the pivot flag above changes.
            if (uiDirection == UIDirection.RTL)
            {
                checkBox.ParentOrigin = ParentOrigin.TopRight;
                checkBox.PivotPoint = PivotPoint.TopRight;
                // Example: an offset of 30 from the left becomes -30 from the right edge, which
                // moves the view 30 inward from that edge.
                checkBox.PositionX = -checkBox.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                checkBox.ParentOrigin = ParentOrigin.TopLeft;
                checkBox.PivotPoint = PivotPoint.TopLeft;
                // Also negated when switching back to LTR, so an RTL offset of -30 returns to 30
                // from the left.
                checkBox.PositionX = -checkBox.PositionX;
            }
        }

        /// <summary>
        /// Same anchor and sign-flip rule as RelayoutCheckBox, applied to the main icon. Each call
        /// negates PositionX again.
        /// </summary>
        private void RelayoutMainIcon()
        {
            if (mainIcon == null)
            {
                return;
            }

            mainIcon.PositionUsesPivotPoint = true;
            if (uiDirection == UIDirection.RTL)
            {
                mainIcon.ParentOrigin = ParentOrigin.TopRight;
                mainIcon.PivotPoint = PivotPoint.TopRight;
                mainIcon.PositionX = -mainIcon.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                mainIcon.ParentOrigin = ParentOrigin.TopLeft;
                mainIcon.PivotPoint = PivotPoint.TopLeft;
                mainIcon.PositionX = -mainIcon.PositionX;
            }
        }

        /// <summary>
        /// Same anchor and sign-flip rule, applied to the main text view. An unset direction only
        /// sets PositionUsesPivotPoint.
        /// </summary>
        private void RelayoutMainText()
        {
            if (mainText == null)
            {
                return;
            }

            mainText.PositionUsesPivotPoint = true;
            if (uiDirection == UIDirection.RTL)
            {
                mainText.ParentOrigin = ParentOrigin.TopRight;
                mainText.PivotPoint = PivotPoint.TopRight;
                mainText.PositionX = -mainText.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                mainText.ParentOrigin = ParentOrigin.TopLeft;
                mainText.PivotPoint = PivotPoint.TopLeft;
                mainText.PositionX = -mainText.PositionX;
            }
        }

        /// <summary>
        /// Same anchor and sign-flip rule, applied to sub text 1.
        /// </summary>
        private void RelayoutSubText1()
        {
            if (subText1 == null)
            {
                return;
            }

            subText1.PositionUsesPivotPoint = true;
            if (uiDirection == UIDirection.RTL)
            {
                subText1.ParentOrigin = ParentOrigin.TopRight;
                subText1.PivotPoint = PivotPoint.TopRight;
                subText1.PositionX = -subText1.PositionX;
            }
            else if (uiDirection == UIDirection.LTR)
            {
                subText1.ParentOrigin = ParentOrigin.TopLeft;
                subText1.PivotPoint = PivotPoint.TopLeft;
                subText1.PositionX = -subText1.PositionX;
            }
        }

        /// <summary>
        /// BGImageAttributes.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public class BGImageAttributes : ViewAttributes
        {
            /// <summary>
            /// BGImageAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public string[] URLArray = new string[3];

            /// <summary>
            /// BGImageAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Vector4[] Border = new Vector4[3];

            /// <summary>
            /// BGImageAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Vector4[] BorderFor9Patch = new Vector4[3];

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public BGImageAttributes()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public BGImageAttributes(BGImageAttributes attrs) : base(attrs)
            {
                // A null source leaves the three new arrays at length 3 with every slot null.
                if (attrs == null)
                {
                    return;
                }

                // Exactly three entries are copied from the source, so a shorter source array
                // throws IndexOutOfRangeException and extra entries are ignored.
                if (attrs.URLArray != null)
                {
                    // Strings are immutable, so copying the references fully separates the URLs.
                    this.URLArray[0] = attrs.URLArray[0];
                    this.URLArray[1] = attrs.URLArray[1];
                    this.URLArray[2] = attrs.URLArray[2];
                }

                // The Vector4 references themselves are copied, so the clone and the source share
                // the same border objects.
                if (attrs.Border != null)
                {
                    this.Border[0] = attrs.Border[0];
                    this.Border[1] = attrs.Border[1];
                    this.Border[2] = attrs.Border[2];
                }

                // Same three-slot copy as Border, also sharing the Vector4 instances.
                if (attrs.BorderFor9Patch != null)
                {
                    this.BorderFor9Patch[0] = attrs.BorderFor9Patch[0];
                    this.BorderFor9Patch[1] = attrs.BorderFor9Patch[1];
                    this.BorderFor9Patch[2] = attrs.BorderFor9Patch[2];
                }
            }

            /// <summary>
            /// Clone on TextItem.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public override ViewAttributes Clone()
            {
                // Runs the copy constructor, so the clone gets new arrays that hold the same
                // border objects as the source.
                return new BGImageAttributes(this);
            }
        }

        /// <summary>
        /// InformationIconAttributes.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public class InformationIconAttributes
        {
            /// <summary>
            /// InformationIconAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ImageAttributes[] IconAttributesArray = new ImageAttributes[4];

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public InformationIconAttributes()
            {
                // Fills all four slots so a new instance never holds null icon entries. The copy
                // constructor below does not chain to this one.
                for (int i = 0; i < 4; i++)
                {
                    IconAttributesArray[i] = new ImageAttributes();
                }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public InformationIconAttributes(InformationIconAttributes attrs)
            {
                // With a null source all four slots stay null, because the field initializer only
                // creates an empty array.
                if (attrs == null)
                {
                    return;
                }

                // A null source array leaves all four slots null.
                if (attrs.IconAttributesArray != null)
                {
                    // Copies at most four entries. With six source entries, only indices 0 to 3
                    // are copied. With two, slots 2 and 3 stay null.
                    int arraySize = attrs.IconAttributesArray.Length;
                    if (arraySize > 4)
                    {
                        arraySize = 4;
                    }

                    // An empty source array copies nothing.
                    if (arraySize > 0)
                    {
                        for (int i = 0; i < arraySize; i++)
                        {
                            // A slot is given a default instance before the source check, so a
                            // null source entry becomes a fresh ImageAttributes instead of staying
                            // null.
                            if (IconAttributesArray[i] == null)
                            {
                                IconAttributesArray[i] = new ImageAttributes();
                            }

                            if (attrs.IconAttributesArray[i] != null)
                            {
                                // Each entry is deep-copied through its own Clone(). If that
                                // result is not an ImageAttributes, the slot becomes null.
                                IconAttributesArray[i] = attrs.IconAttributesArray[i].Clone() as ImageAttributes;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Clone on TextItem.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public virtual InformationIconAttributes Clone()
            {
                // Virtual so that derived attribute types can return their own copy.
                return new InformationIconAttributes(this);
            }
        }

        /// <summary>
        /// ProgressBarViewAttributes.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public class ProgressBarViewAttributes : ViewAttributes
        {
            /// <summary>
            /// ProgressBarViewAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ProgressBar.Attributes ProgressBarAttrs = null;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ProgressBarViewAttributes()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ProgressBarViewAttributes(ProgressBarViewAttributes attrs) : base(attrs)
            {
                // A null source leaves ProgressBarAttrs null.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.ProgressBarAttrs != null)
                {
                    if (this.ProgressBarAttrs == null)
                    {
                        this.ProgressBarAttrs = new ProgressBar.Attributes();
                    }

                    // After this assignment the clone refers to the same ProgressBar.Attributes
                    // object as the source, so a change made through either one is visible through
                    // both.
                    this.ProgressBarAttrs = attrs.ProgressBarAttrs;
                }
            }

            /// <summary>
            /// Clone on TextItem.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public override ViewAttributes Clone()
            {
                return new ProgressBarViewAttributes(this);
            }
        }

        /// <summary>
        /// SwitchViewAttributes.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public class SwitchViewAttributes : ViewAttributes
        {
            /// <summary>
            /// SwitchViewAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Switch.Attributes SwitchAttrs = null;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public SwitchViewAttributes()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public SwitchViewAttributes(SwitchViewAttributes attrs) : base(attrs)
            {
                // A null source leaves SwitchAttrs null.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.SwitchAttrs != null)
                {
                    if (this.SwitchAttrs == null)
                    {
                        this.SwitchAttrs = new Switch.Attributes();
                    }

                    // The clone ends up sharing the source's Switch.Attributes instance, not a
                    // copy of it.
                    this.SwitchAttrs = attrs.SwitchAttrs;
                }
            }

            /// <summary>
            /// Clone on TextItem.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public override ViewAttributes Clone()
            {
                return new SwitchViewAttributes(this);
            }
        }

        /// <summary>
        /// SliderViewAttributes.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public class SliderViewAttributes : ViewAttributes
        {
            /// <summary>
            /// SliderViewAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Slider.Attributes SliderAttrs = null;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public SliderViewAttributes()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public SliderViewAttributes(SliderViewAttributes attrs) : base(attrs)
            {
                // A null source leaves SliderAttrs null.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.SliderAttrs != null)
                {
                    if (this.SliderAttrs == null)
                    {
                        this.SliderAttrs = new Slider.Attributes();
                    }

                    // The clone ends up sharing the source's Slider.Attributes instance, not a
                    // copy of it.
                    this.SliderAttrs = attrs.SliderAttrs;
                }
            }

            /// <summary>
            /// Clone on TextItem.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public override ViewAttributes Clone()
            {
                return new SliderViewAttributes(this);
            }
        }

        /// <summary>
        /// CheckBoxViewAttributes.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public class CheckBoxViewAttributes : ViewAttributes
        {
            /// <summary>
            /// CheckBoxViewAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public CheckBox.Attributes CheckBoxAttrs = null;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public CheckBoxViewAttributes()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public CheckBoxViewAttributes(CheckBoxViewAttributes attrs) : base(attrs)
            {
                // A null source leaves CheckBoxAttrs null.
                if (attrs == null)
                {
                    return;
                }

                if (attrs.CheckBoxAttrs != null)
                {
                    // Unlike the switch, slider and progress bar wrappers, this one deep-copies
                    // the nested attributes.
                    this.CheckBoxAttrs = attrs.CheckBoxAttrs.Clone() as CheckBox.Attributes;
                    // If Clone() returns something that is not CheckBox.Attributes, a default
                    // instance is used, so a non-null source never produces a null result.
                    if (this.CheckBoxAttrs == null)
                    {
                        this.CheckBoxAttrs = new CheckBox.Attributes();
                    }
                }
            }

            /// <summary>
            /// Clone on TextItem.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public override ViewAttributes Clone()
            {
                // Returns a copy whose check box attributes are independent of the source.
                return new CheckBoxViewAttributes(this);
            }
        }

        /// <summary>
        /// AnimationAttributes.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public class AnimationAttributes
        {
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public uint? FocusedInScaleDuration = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public uint? FocusedInOpacityDuration = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public uint? FocusedOutScaleDuration = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public uint? FocusedOutOpacityDuration = null;

            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? FocusInScale = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? FocusOutScale = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? FocusInOpacity = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? FocusOutOpacity = null;

            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public uint? DimOpacityDuration = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? DimInOpacity = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? DimOutOpacity = null;

            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public uint? SelectedDurationFirst = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public uint? SelectedDurationSecond = null;

            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? SelectedScaleFirst = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? SelectedScaleSecond = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? SelectedInOpacity = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? SelectedOutOpacity = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? SelectedInOffsetX = null;
            /// <summary>
            /// AnimationAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public float? SelectedOutOffsetX = null;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public AnimationAttributes()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public AnimationAttributes(AnimationAttributes attrs)
            {
                // A null source leaves every duration, scale, opacity and offset null.
                if (attrs == null)
                {
                    return;
                }

                // All fields are nullable value types, so plain assignment makes a fully
                // independent copy and keeps null meaning "not set".
                this.FocusedInScaleDuration = attrs.FocusedInScaleDuration;
                this.FocusedInOpacityDuration = attrs.FocusedInOpacityDuration;
                this.FocusedOutScaleDuration = attrs.FocusedOutScaleDuration;
                this.FocusedOutOpacityDuration = attrs.FocusedOutOpacityDuration;

                // Focus scales and opacities are copied separately from their durations. Each can
                // be null on its own.
                this.FocusInScale = attrs.FocusInScale;
                this.FocusOutScale = attrs.FocusOutScale;
                this.FocusInOpacity = attrs.FocusInOpacity;
                this.FocusOutOpacity = attrs.FocusOutOpacity;

                // The dim duration and the dim opacities are copied as a group.
                this.DimOpacityDuration = attrs.DimOpacityDuration;
                this.DimInOpacity = attrs.DimInOpacity;
                this.DimOutOpacity = attrs.DimOutOpacity;

                // The selected-state fields come in first and second pairs plus in and out values.
                // All are copied one to one.
                this.SelectedDurationFirst = attrs.SelectedDurationFirst;
                this.SelectedDurationSecond = attrs.SelectedDurationSecond;
                this.SelectedScaleFirst = attrs.SelectedScaleFirst;
                this.SelectedScaleSecond = attrs.SelectedScaleSecond;
                this.SelectedInOpacity = attrs.SelectedInOpacity;
                this.SelectedOutOpacity = attrs.SelectedOutOpacity;
                this.SelectedInOffsetX = attrs.SelectedInOffsetX;
                this.SelectedOutOffsetX = attrs.SelectedOutOffsetX;
            }

            /// <summary>
            /// Clone on TextItem.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public virtual AnimationAttributes Clone()
            {
                // Returns an independent copy, since every field is a nullable value.
                return new AnimationAttributes(this);
            }
        }

        /// <summary>
        /// TextItem Attributes class.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        new public partial class Attributes : Control.Attributes
        {
            /* Attributes for components */

            /// <summary>
            /// Attributes for BGImageAttributes.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public BGImageAttributes BGImageAttrs = null;

            /// <summary>
            /// Attributes for ListLineImageAttrs.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ImageAttributes ListLineImageAttrs = null;

            /// <summary>
            /// Attributes for MainIconAttrs.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ImageAttributes MainIconAttrs = null;

            /// <summary>
            /// Attributes for MainTextAttrs.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public TextAttributes MainTextAttrs = null;

            /// <summary>
            /// Attributes for SubText1Attrs.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public TextAttributes SubText1Attrs = null;

            /// <summary>
            /// Attributes for SubText2Attrs.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public TextAttributes SubText2Attrs = null;

            /// <summary>
            /// Attributes for IconTextAttrs.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public TextAttributes IconTextAttrs = null;

            /// <summary>
            /// Attributes for CheckIconAttrs.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ImageAttributes CheckIconAttrs = null;

            /// <summary>
            /// Attributes for InformationIconAttrs.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public InformationIconAttributes InformationIconAttrs = null;

            /// <summary>
            /// Attributes for ProgressBarViewAttrs.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public ProgressBarViewAttributes ProgressBarViewAttrs = null;

            /// <summary>
            /// Attributes for SwitchViewAttrs.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public SwitchViewAttributes SwitchViewAttrs = null;

            /// <summary>
            /// Attributes for SliderViewAttrs.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public SliderViewAttributes SliderViewAttrs = null;

            /// <summary>
            /// Attributes for CheckBoxViewAttrs.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public CheckBoxViewAttributes CheckBoxViewAttrs = null;

            /// <summary>
            /// Attributes for AnimationAttrs.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public AnimationAttributes AnimationAttrs = null;

            /* Attributes for logic */

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal TypeState? typeState = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal float? parentGap = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal float? siblingGap = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal float? siblingGap2 = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal float? informationGap = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal string mainTextStyle = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal string subText1Style = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal string subText2Style = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal string iconTextStyle = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal float? textAreaRatio = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal float? mainSubTextGap = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal float? iconTextGap = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal float? checkIconGap = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal bool? enlargeState = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal bool? highContrastState = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal float? mainTextHeight = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal float? subText1Height = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal float? checkIconWidth = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal Position checkIconPosition = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal Color bgColorForSelectedOptional = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal string normalOptionalURL = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal Vector4 normalOptionalBorder = null;

            /// <summary>
            /// Attributes for logic.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            internal Vector4 normalOptionalBorderFor9Patch = null;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Attributes()
            {
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            public Attributes(Attributes attrs) : base(attrs)
            {
                // A null source leaves every component and logic field at null.
                if (attrs == null)
                {
                    return;
                }

                // The nested component attributes are copied first by these two helpers. The logic
                // fields follow.
                SetAtttibutesForImageTextIcon(attrs);
                SetAtttibutesForComponents(attrs);

                // Nullable values and strings copied here are independent of the source. typeState
                // decides which layout branches above will run.
                this.typeState = attrs.typeState;
                this.parentGap = attrs.parentGap;
                this.siblingGap = attrs.siblingGap;
                this.siblingGap2 = attrs.siblingGap2;
                this.informationGap = attrs.informationGap;
                this.mainTextStyle = attrs.mainTextStyle;
                this.subText1Style = attrs.subText1Style;
                this.subText2Style = attrs.subText2Style;
                this.iconTextStyle = attrs.iconTextStyle;
                this.textAreaRatio = attrs.textAreaRatio;
                this.mainSubTextGap = attrs.mainSubTextGap;
                this.iconTextGap = attrs.iconTextGap;
                this.checkIconGap = attrs.checkIconGap;
                this.enlargeState = attrs.enlargeState;
                this.highContrastState = attrs.highContrastState;
                this.mainTextHeight = attrs.mainTextHeight;
                this.subText1Height = attrs.subText1Height;
                this.checkIconWidth = attrs.checkIconWidth;
                // Position and Color are reference types, so the clone shares these objects with
                // the source. checkIconPosition is the fixed check icon spot used for small main
                // icons.
                this.checkIconPosition = attrs.checkIconPosition;
                this.bgColorForSelectedOptional = attrs.bgColorForSelectedOptional;

                // A null source border leaves this field null.
                if (attrs.normalOptionalBorder != null)
                {
                    if (this.normalOptionalBorder == null)
                    {
                        this.normalOptionalBorder = new Vector4();
                    }

                    // The new Vector4 created just above is replaced here, so the clone holds the
                    // source's own border object.
                    this.normalOptionalBorder = attrs.normalOptionalBorder;
                }

                // Same rule as normalOptionalBorder: a null source leaves the field null.
                if (attrs.normalOptionalBorderFor9Patch != null)
                {
                    if (this.normalOptionalBorderFor9Patch == null)
                    {
                        this.normalOptionalBorderFor9Patch = new Vector4();
                    }

                    // This field also ends up referring to the source's Vector4 instance.
                    this.normalOptionalBorderFor9Patch = attrs.normalOptionalBorderFor9Patch;
                }

                // The URL string is copied last. A null source URL gives null.
                this.normalOptionalURL = attrs.normalOptionalURL;
            }
        }
    }
}
