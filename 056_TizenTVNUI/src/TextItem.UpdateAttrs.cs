/*
 * Applies visual state to a TextItem control and merges style settings into its stored
 * textItemAttrs object. UpdateBGImage picks the background image, size, nine-patch border and
 * colour for the current state. The selection updates show or hide the check icon and shift
 * informationRootView. The Initialize methods create child views lazily, keeping at most one of
 * progress bar, switch or slider. UpdateAttributes copies each non-null part of an incoming
 * Attributes into textItemAttrs, which the other methods later read, so the merge has to happen
 * before those reads can use new values.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public partial class TextItem : Control
    {
        /// <summary>
        /// Sets backgroundView for the given state, reading only textItemAttrs. It has two paths.
        /// The first serves a WhiteMultiline01_Expand item in Normal state with the Optional normal
        /// type, using the normalOptional fields, and returns. The second uses the per-state
        /// BGImageAttrs arrays, indexed by the numeric value of curState. If either view or
        /// attributes is missing it only logs and changes nothing.
        /// </summary>
        private void UpdateBGImage(CurrentState curState)
        {
            if (backgroundView == null || textItemAttrs == null)
            {
                TNLog.I("UpdateBGImage backgroundView is null or textItemAttrs is null ");
                return;
            }
            // The style type is fetched once and used both to pick the path and for the log line.
            TypeState type = StyleTypeState();
            TNLog.I("UpdateBGImage type: " + type + " curState" + curState);
            // The Optional path returns at its end, so the per-state arrays and the
            // background-colour reset below are skipped for it.
            if (curState == TextItem.CurrentState.Normal &&
                type == TextItem.TypeState.WhiteMultiline01_Expand &&
                normalType == TextItem.NormalTypes.Optional)
            {

                if (textItemAttrs.normalOptionalURL != null)
                {
                    var url = textItemAttrs.normalOptionalURL;
                    TNLog.I($"curState = {curState}, url = {url}");
                    backgroundView.SetImage(url);
                }

                // The border enlarges the background beyond the item on each side. For example, an
                // item of 400x100 with a border of {10, 5, 10, 5} gives a background of 420x110.
                // The float sums are truncated by the int casts.
                if (textItemAttrs.normalOptionalBorder != null)
                {
                    float left = textItemAttrs.normalOptionalBorder[0];
                    float top = textItemAttrs.normalOptionalBorder[1];
                    float right = textItemAttrs.normalOptionalBorder[2];
                    float bottom = textItemAttrs.normalOptionalBorder[3];
                    float width = Size2D.Width + left + right;
                    float height = Size2D.Height + top + bottom;
                    TNLog.I($"width = {width}, height = {height}, left = {left}, top = {top}, right = {right}, bottom = {bottom}");
                    backgroundView.Size2D = new Size2D((int)width, (int)height);
                }

                // The four values are read as left, right, bottom, top and passed to Rectangle in
                // that same order.
                if (textItemAttrs.normalOptionalBorderFor9Patch != null)
                {
                    int left = (int)textItemAttrs.normalOptionalBorderFor9Patch[0];
                    int right = (int)textItemAttrs.normalOptionalBorderFor9Patch[1];
                    int bottom = (int)textItemAttrs.normalOptionalBorderFor9Patch[2];
                    int top = (int)textItemAttrs.normalOptionalBorderFor9Patch[3];
                    TNLog.I($"left = {left}, right = {right}, bottom = {bottom}, top = {top}");
                    backgroundView.Border = new Rectangle(left, right, bottom, top);
                }
                return;
            }

            // Each per-state array is indexed with (int)curState. It must therefore have an entry
            // for every state value passed in, or the lookup throws. A null entry means that state
            // keeps whatever the view already has.
            if (textItemAttrs.BGImageAttrs != null)
            {
                if (textItemAttrs.BGImageAttrs.URLArray != null)
                {
                    if (textItemAttrs.BGImageAttrs.URLArray[(int)curState] != null)
                    {
                        var url = textItemAttrs.BGImageAttrs.URLArray[(int)curState];
                        TNLog.I($"curState = {curState}, url = {url}");
                        backgroundView.SetImage(url);
                    }
                    else
                    {
                        TNLog.I("textItemAttrs.BGImageAttrs.URLArray[(int)curState] is null");
                    }
                }
                else
                {
                    TNLog.I("textItemAttrs.BGImageAttrs.URLArray is null");
                }

                // Same size arithmetic as the Optional path, using this state's border entry:
                // width plus left and right, height plus top and bottom.
                if (textItemAttrs.BGImageAttrs.Border != null)
                {
                    if (textItemAttrs.BGImageAttrs.Border[(int)curState] != null)
                    {
                        float left = textItemAttrs.BGImageAttrs.Border[(int)curState][0];
                        float top = textItemAttrs.BGImageAttrs.Border[(int)curState][1];
                        float right = textItemAttrs.BGImageAttrs.Border[(int)curState][2];
                        float bottom = textItemAttrs.BGImageAttrs.Border[(int)curState][3];

                        float width = Size2D.Width + left + right;
                        float height = Size2D.Height + top + bottom;
                        TNLog.I($"width = {width}, height = {height}, left = {left}, top = {top}, right = {right}, bottom = {bottom}");
                        backgroundView.Size2D = new Size2D((int)width, (int)height);
                    }
                }

                // Same read order as above (left, right, bottom, top) and the same Rectangle
                // argument order, taken from this state's entry.
                if (textItemAttrs.BGImageAttrs.BorderFor9Patch != null)
                {
                    if (textItemAttrs.BGImageAttrs.BorderFor9Patch[(int)curState] != null)
                    {
                        int left = (int)textItemAttrs.BGImageAttrs.BorderFor9Patch[(int)curState][0];
                        int right = (int)textItemAttrs.BGImageAttrs.BorderFor9Patch[(int)curState][1];
                        int bottom = (int)textItemAttrs.BGImageAttrs.BorderFor9Patch[(int)curState][2];
                        int top = (int)textItemAttrs.BGImageAttrs.BorderFor9Patch[(int)curState][3];

                        TNLog.D($"left = {left}, right = {right}, bottom = {bottom}, top = {top}");
                        backgroundView.Border = new Rectangle(left, right, bottom, top);
                    }
                }

            }
            else
            {
                TNLog.I("textItemAttrs.BGImageAttrs is null");
            }

            // In Selected state with a selected colour configured, the image is cleared with an
            // empty URL so the solid colour shows alone. The early return keeps the transparent
            // reset below from overwriting that colour.
            if (curState == TextItem.CurrentState.Selected)
            {
                if (textItemAttrs.bgColorForSelectedOptional != null)
                {
                    float r = textItemAttrs.bgColorForSelectedOptional.R;
                    float g = textItemAttrs.bgColorForSelectedOptional.G;
                    float b = textItemAttrs.bgColorForSelectedOptional.B;
                    float a = textItemAttrs.bgColorForSelectedOptional.A;
                    TNLog.D($"r = {r}, g = {g}, b = {b}, a = {a}");
                    backgroundView.BackgroundColor = new Color(r, g, b, a);
                    backgroundView.SetImage(string.Empty);
                    return;
                }
            }

            // In every other case the background colour is made fully transparent, so only the
            // image, if any, is visible.
            backgroundView.BackgroundColor = new Color(0f, 0f, 0f, 0f);
        }

        /// <summary>
        /// Updates the check icon and information row after a change in selection or selected type.
        /// It acts only for the three expand types listed below and does nothing if checkIcon has
        /// not been created. The information row moves only for WhiteSingleline01_Expand, or for
        /// WhiteMultiline01_Expand with a small main icon. For WhiteSingleline02_Expand only the
        /// icon opacity changes.
        /// </summary>
        private void UpdateCheckIconBySelectedTypeChange()
        {
            if (checkIcon == null)
            {
                return;
            }

            TypeState type = StyleTypeState();
            if (type != TextItem.TypeState.WhiteSingleline01_Expand &&
                type != TextItem.TypeState.WhiteSingleline02_Expand &&
                type != TextItem.TypeState.WhiteMultiline01_Expand)
            {
                return;
            }

            // With the Optional selected type the check icon is always hidden and the row is moved
            // back to x = 0, whatever isSelected says.
            if (selectedType == TextItem.SelectedTypes.Optional)
            {
                if (type == TextItem.TypeState.WhiteSingleline01_Expand ||
                    (type == TextItem.TypeState.WhiteMultiline01_Expand && mainIconType == TextItem.MainIconTypes.Small))
                {
                    informationRootView.PositionX = 0;
                }
                checkIcon.Opacity = 0;
                return;
            }

            if (isSelected)
            {
                if (type == TextItem.TypeState.WhiteSingleline01_Expand ||
                    (type == TextItem.TypeState.WhiteMultiline01_Expand && mainIconType == TextItem.MainIconTypes.Small))
                {
                    // The offset defaults to 0 when no animation attributes or SelectedInOffsetX
                    // are configured. In that case a selected item shows the icon without moving
                    // the row.
                    float offsetX = 0;
                    if (textItemAttrs != null)
                    {
                        if (textItemAttrs.AnimationAttrs != null)
                        {
                            if (textItemAttrs.AnimationAttrs.SelectedInOffsetX.HasValue)
                            {
                                offsetX = textItemAttrs.AnimationAttrs.SelectedInOffsetX.Value;
                            }
                        }
                    }
                    // The row is moved toward the check icon's side. With an offset of 40, LTR
                    // puts it at 40 and RTL at -40. Any other direction value leaves PositionX
                    // unchanged.
                    if (uiDirection == UIDirection.LTR)
                    {
                        informationRootView.PositionX = offsetX;
                    }
                    else if (uiDirection == UIDirection.RTL)
                    {
                        informationRootView.PositionX = -offsetX;
                    }

                }
                checkIcon.Opacity = 1;
            }
            else
            {
                // Deselection undoes the shift made in the selected branch and hides the icon
                // again.
                if (type == TextItem.TypeState.WhiteSingleline01_Expand ||
                    (type == TextItem.TypeState.WhiteMultiline01_Expand && mainIconType == TextItem.MainIconTypes.Small))
                {
                    informationRootView.PositionX = 0;
                }
                checkIcon.Opacity = 0;
            }

        }

        /// <summary>
        /// Refreshes main text sizing after a change in selected type, for the two types where that
        /// change affects the text layout. The scroll update runs after the size is applied, so it
        /// works with the new size.
        /// </summary>
        private void UpdateMainTextSizeBySelectedTypeChange()
        {
            TypeState type = StyleTypeState();
            if (type != TextItem.TypeState.WhiteSingleline01_Expand &&
                type != TextItem.TypeState.WhiteMultiline01_Expand)
            {
                return;
            }

            ApplyMainTextSize();
            UpdateMainTextScroll();
        }

        /// <summary>
        /// Copies the markup flag onto the main text view. It does nothing if that view has not
        /// been created, so the flag has to be applied again once mainText exists.
        /// </summary>
        private void ApplyMainTextMarkup()
        {
            if (mainText != null)
            {
                TNLog.I("isMainTextEnalbeMarkup = " + isMainTextEnalbeMarkup);
                mainText.EnableMarkup = isMainTextEnalbeMarkup;
            }
        }

        /// <summary>
        /// Makes the progress bar the single trailing control by removing and disposing any switch
        /// or slider first. An existing progress bar is kept, so repeated calls do not create
        /// duplicates. The fixed resize policies mean its size comes only from explicit Size
        /// settings, and RaiseToTop draws it above its siblings in rootView.
        /// </summary>
        private void InitializeProgressBar()
        {
            if (switchObj != null)
            {
                rootView.Remove(switchObj);
                switchObj.Dispose();
                switchObj = null;
            }

            if (slider != null)
            {
                rootView.Remove(slider);
                slider.Dispose();
                slider = null;
            }

            if (progressBar == null)
            {
                progressBar = new ProgressBar()
                {
                    WidthResizePolicy = ResizePolicyType.Fixed,
                    HeightResizePolicy = ResizePolicyType.Fixed
                };
                rootView.Add(progressBar);
                progressBar.RaiseToTop();
            }
        }

        /// <summary>
        /// Makes the switch the single trailing control. Any progress bar or slider is removed from
        /// rootView and disposed, and the field is set to null so later checks see it as gone. An
        /// existing switch is reused.
        /// </summary>
        private void InitializeSwitch()
        {
            if (progressBar != null)
            {
                rootView.Remove(progressBar);
                progressBar.Dispose();
                progressBar = null;
            }

            if (slider != null)
            {
                rootView.Remove(slider);
                slider.Dispose();
                slider = null;
            }

            if (switchObj == null)
            {
                switchObj = new Switch()
                {
                    WidthResizePolicy = ResizePolicyType.Fixed,
                    HeightResizePolicy = ResizePolicyType.Fixed
                };
                rootView.Add(switchObj);
                switchObj.RaiseToTop();
            }
        }

        /// <summary>
        /// Makes the slider the single trailing control, using the same remove-dispose-null steps
        /// for the progress bar and switch. A new slider is added to rootView and raised to the
        /// top, and an existing one is left as is.
        /// </summary>
        private void InitializeSlider()
        {
            if (progressBar != null)
            {
                rootView.Remove(progressBar);
                progressBar.Dispose();
                progressBar = null;
            }

            if (switchObj != null)
            {
                rootView.Remove(switchObj);
                switchObj.Dispose();
                switchObj = null;
            }

            if (slider == null)
            {
                slider = new Slider()
                {
                    WidthResizePolicy = ResizePolicyType.Fixed,
                    HeightResizePolicy = ResizePolicyType.Fixed
                };
                rootView.Add(slider);
                slider.RaiseToTop();
            }
        }

        /// <summary>
        /// Creates the check box only for an editable item and only once. This method never removes
        /// it.
        /// </summary>
        private void InitializeCheckBox()
        {
            if (checkBox == null && isEditabled)
            {
                TNLog.I("create CheckBox");
                // With PositionUsesPivotPoint and a top-left pivot and parent origin, a position
                // given later is measured from the top-left corner of rootView to the top-left
                // corner of the check box.
                checkBox = new CheckBox()
                {
                    WidthResizePolicy = ResizePolicyType.Fixed,
                    HeightResizePolicy = ResizePolicyType.Fixed,
                    PositionUsesPivotPoint = true,
                    ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft,
                    PivotPoint = Tizen.NUI.PivotPoint.TopLeft
                };
                rootView.Add(checkBox);
            }
        }

        /// <summary>
        /// Creates each animation player at most once, so this can be called again without
        /// replacing players that may be running.
        /// </summary>
        private void InitializeAnimation()
        {
            TNLog.I("Create Animation");
            if (focusInAni == null)
            {
                focusInAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                {
                    MotionType = TVMotionType.FocusIn
                };
            }

            if (focusOutAni == null)
            {
                focusOutAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                {
                    MotionType = TVMotionType.FocusOut
                };
                // The Finished handler is attached only when the player is created, so repeated
                // calls do not subscribe it more than once.
                focusOutAni.Finished += OnFocusOutAniFinished;
            }

            if (dimInAni == null)
            {
                // The dim players are bound to rootView when they are built. The focus and select
                // players get only a motion type here.
                dimInAni = new AnimationPlayer(rootView, TVMotionType.DimIn, AnimatorType.NUIAnimator);
            }

            if (dimOutAni == null)
            {
                dimOutAni = new AnimationPlayer(rootView, TVMotionType.DimOut, AnimatorType.NUIAnimator);
            }

            if (selectedInAni == null)
            {
                selectedInAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                {
                    MotionType = TVMotionType.SelectIn
                };
            }

            if (selectedOutAni == null)
            {
                selectedOutAni = new AnimationPlayer(AnimatorType.NUIAnimator)
                {
                    MotionType = TVMotionType.SelectOut
                };
            }
        }

        /// <summary>
        /// Merges the given attributes into textItemAttrs, one part after another. A null argument
        /// changes nothing. Each helper dereferences textItemAttrs without a check, so it must
        /// already exist before this is called. None of these steps updates the views; the views
        /// read textItemAttrs later, for example in UpdateBGImage.
        /// </summary>
        private void UpdateAttributes(TextItem.Attributes attrs)
        {
            TNLog.I("Update Attributes");
            if (attrs == null)
            {
                return;
            }

            UpdateBGViewAttrs(attrs);
            UpdateListLineViewAttrs(attrs);
            UpdateMainIconAttrs(attrs);
            UpdateCheckIconAttrs(attrs);
            UpdateInformationIconAttrs(attrs);
            UpdateMainTextAttrs(attrs);
            UpdateSubText1Attrs(attrs);
            UpdateSubText2Attrs(attrs);
            UpdateIconTextAttrs(attrs);
            UpdateComponentsAttrs(attrs);
            UpdateAnimationAttrs(attrs);
            UpdateInternalAttrs(attrs);
        }

        /// <summary>
        /// Merges background settings field by field. A non-null incoming field replaces the stored
        /// one, and a null one leaves it unchanged. The stored part is created first if it is
        /// missing.
        /// </summary>
        private void UpdateBGViewAttrs(TextItem.Attributes attrs)
        {
            if (attrs.BGImageAttrs == null)
            {
                return;
            }

            if (textItemAttrs.BGImageAttrs == null)
            {
                textItemAttrs.BGImageAttrs = new TextItem.BGImageAttributes();
            }

            TNLog.I("Update BGView Attributes");
            if (attrs.BGImageAttrs.URLArray != null)
            {
                // Array references are assigned, not copied, so the stored attributes share these
                // arrays with the caller's object.
                textItemAttrs.BGImageAttrs.URLArray = attrs.BGImageAttrs.URLArray;
            }

            if (attrs.BGImageAttrs.Border != null)
            {
                textItemAttrs.BGImageAttrs.Border = attrs.BGImageAttrs.Border;
            }

            if (attrs.BGImageAttrs.Size != null)
            {
                textItemAttrs.BGImageAttrs.Size = attrs.BGImageAttrs.Size;
            }

            if (attrs.BGImageAttrs.BorderFor9Patch != null)
            {
                textItemAttrs.BGImageAttrs.BorderFor9Patch = attrs.BGImageAttrs.BorderFor9Patch;
            }
        }

        /// <summary>
        /// Merges the list line image URL and size. Each is replaced only when the incoming value
        /// is non-null.
        /// </summary>
        private void UpdateListLineViewAttrs(TextItem.Attributes attrs)
        {
            if (attrs.ListLineImageAttrs == null)
            {
                return;
            }

            if (textItemAttrs.ListLineImageAttrs == null)
            {
                textItemAttrs.ListLineImageAttrs = new ImageAttributes();
            }

            TNLog.I("Update ListLineView Attributes");
            if (attrs.ListLineImageAttrs.ResourceURL != null)
            {
                textItemAttrs.ListLineImageAttrs.ResourceURL = attrs.ListLineImageAttrs.ResourceURL;
            }
            if (attrs.ListLineImageAttrs.Size != null)
            {
                textItemAttrs.ListLineImageAttrs.Size = attrs.ListLineImageAttrs.Size;
            }
        }

        /// <summary>
        /// Merges main icon size, position and resource URL field by field, creating the stored
        /// part first if needed. A null field leaves the stored value in place.
        /// </summary>
        private void UpdateMainIconAttrs(TextItem.Attributes attrs)
        {
            if (attrs.MainIconAttrs == null)
            {
                return;
            }

            if (textItemAttrs.MainIconAttrs == null)
            {
                textItemAttrs.MainIconAttrs = new ImageAttributes();
            }

            TNLog.I("Update MainIcon Attributes");
            if (attrs.MainIconAttrs.Size != null)
            {
                textItemAttrs.MainIconAttrs.Size = attrs.MainIconAttrs.Size;
            }
            if (attrs.MainIconAttrs.Position != null)
            {
                textItemAttrs.MainIconAttrs.Position = attrs.MainIconAttrs.Position;
            }

            if (attrs.MainIconAttrs.ResourceURL != null)
            {
                textItemAttrs.MainIconAttrs.ResourceURL = attrs.MainIconAttrs.ResourceURL;
            }
        }

        /// <summary>
        /// Unlike the image merges, a text part is replaced as a whole, not field by field. The
        /// clone keeps later changes to the caller's object from reaching the stored attributes.
        /// </summary>
        private void UpdateMainTextAttrs(TextItem.Attributes attrs)
        {
            if (attrs.MainTextAttrs == null)
            {
                return;
            }

            if (textItemAttrs.MainTextAttrs == null)
            {
                textItemAttrs.MainTextAttrs = new TextAttributes();
            }

            TNLog.I("Update MainText Attributes");
            // The result is cast with as, so a Clone result of another type would store null.
            textItemAttrs.MainTextAttrs = attrs.MainTextAttrs.Clone() as TextAttributes;
        }

        /// <summary>
        /// Replaces the first sub text settings with a clone of the incoming ones when they are
        /// present.
        /// </summary>
        private void UpdateSubText1Attrs(TextItem.Attributes attrs)
        {
            if (attrs.SubText1Attrs == null)
            {
                return;
            }

            if (textItemAttrs.SubText1Attrs == null)
            {
                textItemAttrs.SubText1Attrs = new TextAttributes();
            }

            TNLog.I("Update SubText1 Attributes");
            textItemAttrs.SubText1Attrs = attrs.SubText1Attrs.Clone() as TextAttributes;
        }

        /// <summary>
        /// Replaces the second sub text settings with a clone of the incoming ones when they are
        /// present.
        /// </summary>
        private void UpdateSubText2Attrs(TextItem.Attributes attrs)
        {
            if (attrs.SubText2Attrs == null)
            {
                return;
            }

            if (textItemAttrs.SubText2Attrs == null)
            {
                textItemAttrs.SubText2Attrs = new TextAttributes();
            }

            TNLog.I("Update SubText2 Attributes");
            textItemAttrs.SubText2Attrs = attrs.SubText2Attrs.Clone() as TextAttributes;
        }

        /// <summary>
        /// Replaces the icon text settings with a clone of the incoming ones when they are present.
        /// </summary>
        private void UpdateIconTextAttrs(TextItem.Attributes attrs)
        {
            if (attrs.IconTextAttrs == null)
            {
                return;
            }

            if (textItemAttrs.IconTextAttrs == null)
            {
                textItemAttrs.IconTextAttrs = new TextAttributes();
            }

            TNLog.I("Update IconText Attributes");
            textItemAttrs.IconTextAttrs = attrs.IconTextAttrs.Clone() as TextAttributes;
        }

        /// <summary>
        /// Merges check icon size, position and resource URL field by field. Null incoming fields
        /// keep the stored values.
        /// </summary>
        private void UpdateCheckIconAttrs(TextItem.Attributes attrs)
        {
            if (attrs.CheckIconAttrs == null)
            {
                return;
            }

            if (textItemAttrs.CheckIconAttrs == null)
            {
                textItemAttrs.CheckIconAttrs = new ImageAttributes();
            }

            TNLog.I("Update CheckIcon Attributes");
            if (attrs.CheckIconAttrs.Size != null)
            {
                textItemAttrs.CheckIconAttrs.Size = attrs.CheckIconAttrs.Size;
            }
            if (attrs.CheckIconAttrs.Position != null)
            {
                textItemAttrs.CheckIconAttrs.Position = attrs.CheckIconAttrs.Position;
            }

            if (attrs.CheckIconAttrs.ResourceURL != null)
            {
                textItemAttrs.CheckIconAttrs.ResourceURL = attrs.CheckIconAttrs.ResourceURL;
            }
        }

        /// <summary>
        /// Merges information icon entries by index into the stored array. Each entry is merged
        /// field by field, and null entries are skipped.
        /// </summary>
        private void UpdateInformationIconAttrs(TextItem.Attributes attrs)
        {
            if (attrs.InformationIconAttrs == null)
            {
                return;
            }

            if (textItemAttrs.InformationIconAttrs == null)
            {
                textItemAttrs.InformationIconAttrs = new TextItem.InformationIconAttributes();
            }

            TNLog.I("Update InformationIcon Attributes");
            if (attrs.InformationIconAttrs.IconAttributesArray != null)
            {
                int length = attrs.InformationIconAttrs.IconAttributesArray.Length;
                TNLog.I("IconAttributesArray, length = " + length);
                // At most four entries are merged. With six incoming entries only indices 0 to 3
                // are used, and the rest are ignored. The stored array has to hold an entry at
                // every index merged.
                if (length > 4)
                {
                    length = 4;
                }
                for (int i = 0; i < length; i++)
                {
                    TNLog.I("i = " + i);
                    if (attrs.InformationIconAttrs.IconAttributesArray[i] != null)
                    {
                        if (attrs.InformationIconAttrs.IconAttributesArray[i].Size != null)
                        {
                            textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Size = attrs.InformationIconAttrs.IconAttributesArray[i].Size;
                        }
                        if (attrs.InformationIconAttrs.IconAttributesArray[i].Position != null)
                        {
                            textItemAttrs.InformationIconAttrs.IconAttributesArray[i].Position = attrs.InformationIconAttrs.IconAttributesArray[i].Position;
                        }

                        if (attrs.InformationIconAttrs.IconAttributesArray[i].ResourceURL != null)
                        {
                            textItemAttrs.InformationIconAttrs.IconAttributesArray[i].ResourceURL = attrs.InformationIconAttrs.IconAttributesArray[i].ResourceURL;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges progress bar settings, size and position. Each is replaced only when the incoming
        /// value is non-null, and the stored part is created on first use.
        /// </summary>
        private void UpdateComponentsAttrsForProgressBar(TextItem.Attributes attrs)
        {
            if (attrs.ProgressBarViewAttrs != null)
            {
                if (textItemAttrs.ProgressBarViewAttrs == null)
                {
                    textItemAttrs.ProgressBarViewAttrs = new TextItem.ProgressBarViewAttributes();
                }

                TNLog.I("Update ProgressBar Attributes");
                if (attrs.ProgressBarViewAttrs.ProgressBarAttrs != null)
                {
                    textItemAttrs.ProgressBarViewAttrs.ProgressBarAttrs = attrs.ProgressBarViewAttrs.ProgressBarAttrs;
                }

                if (attrs.ProgressBarViewAttrs.Size != null)
                {
                    textItemAttrs.ProgressBarViewAttrs.Size = attrs.ProgressBarViewAttrs.Size;
                }

                if (attrs.ProgressBarViewAttrs.Position != null)
                {
                    textItemAttrs.ProgressBarViewAttrs.Position = attrs.ProgressBarViewAttrs.Position;
                }
            }
        }

        /// <summary>
        /// Merges switch settings, size and position with the same rules as the progress bar merge.
        /// </summary>
        private void UpdateComponentsAttrsForSwitch(TextItem.Attributes attrs)
        {
            if (attrs.SwitchViewAttrs != null)
            {
                if (textItemAttrs.SwitchViewAttrs == null)
                {
                    textItemAttrs.SwitchViewAttrs = new TextItem.SwitchViewAttributes();
                }

                TNLog.I("Update Switch Attributes");
                if (attrs.SwitchViewAttrs.SwitchAttrs != null)
                {
                    textItemAttrs.SwitchViewAttrs.SwitchAttrs = attrs.SwitchViewAttrs.SwitchAttrs;
                }

                if (attrs.SwitchViewAttrs.Size != null)
                {
                    textItemAttrs.SwitchViewAttrs.Size = attrs.SwitchViewAttrs.Size;
                }

                if (attrs.SwitchViewAttrs.Position != null)
                {
                    textItemAttrs.SwitchViewAttrs.Position = attrs.SwitchViewAttrs.Position;
                }
            }
        }

        /// <summary>
        /// Merges slider settings, size and position with the same rules as the progress bar merge.
        /// </summary>
        private void UpdateComponentsAttrsForSlider(TextItem.Attributes attrs)
        {
            if (attrs.SliderViewAttrs != null)
            {
                if (textItemAttrs.SliderViewAttrs == null)
                {
                    textItemAttrs.SliderViewAttrs = new TextItem.SliderViewAttributes();
                }

                TNLog.I("Update Slider Attributes");
                if (attrs.SliderViewAttrs.SliderAttrs != null)
                {
                    textItemAttrs.SliderViewAttrs.SliderAttrs = attrs.SliderViewAttrs.SliderAttrs;
                }

                if (attrs.SliderViewAttrs.Size != null)
                {
                    textItemAttrs.SliderViewAttrs.Size = attrs.SliderViewAttrs.Size;
                }

                if (attrs.SliderViewAttrs.Position != null)
                {
                    textItemAttrs.SliderViewAttrs.Position = attrs.SliderViewAttrs.Position;
                }
            }
        }
    }
}
