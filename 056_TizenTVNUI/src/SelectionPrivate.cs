/*
 * Drives a selection control's look from its state and attributes: focus, enable, check, size and
 * attribute changes all funnel into UpdateState, which swaps the background image, applies the
 * per-state text attributes, refreshes the check icon, lays out the children and raises
 * StateChangeEvent. The fields currentState, isFocused, isEnable, isChecked and the
 * oldCheckState/oldStateEnable snapshots are shared by all these paths, and UpdateState compares
 * against the snapshots to decide what changed. InitialAttributes copies style data into fields
 * and must run before Initialize, because Initialize decides from those fields which child views
 * to create. Focus changes fade the background with lazily built animation players, while check
 * changes may play a frame animation on a separate overlay image.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public abstract partial class Selection : Control
    {
        #region internal function

        /// <summary>
        /// Central state transition; forceUpdate makes the check icon refresh even when check and
        /// enable are unchanged, and isBgUpdate controls whether the background image and its
        /// geometry are touched.
        /// </summary>
        private void UpdateState(States toState, bool forceUpdate = false, bool isBgUpdate = true)
        {
            TNLog.I("Change to " + toState.ToString());

            // The previous state is kept so a StateChanged event is raised only when the state
            // actually differs.
            States oldState = currentState;
            // currentState is assigned before the checks below, so even a target that is rejected
            // by them becomes the recorded current state.
            currentState = toState;

            // States.All is a count marker, not a drawable state, and would index past the
            // per-state arrays.
            if (toState == States.All)
            {
                return;
            }

            // A disabled target is only drawn while the control is disabled, and an enabled target
            // only while it is enabled; mismatches stop here without refreshing anything or
            // updating the snapshots.
            if((toState == States.Disabled || toState == States.DisabledFocused) && isEnable)
            {
                return;
            }

            if((toState != States.Disabled && toState != States.DisabledFocused) && !isEnable)
            {
                return;
            }

            if(isBgUpdate)
            {
                UpdateBGImg(toState);
            }

            // textAttr is indexed by state, so it needs at least one entry per drawable state; a
            // null entry is skipped by UpdateText, leaving the previous text look.
            TextAttributes attr = textAttr[(int)toState];
            UpdateText(selectionText, attr);

            // Must run before the layout calls, because the check icon's size feeds the text X
            // position.
            UpdateCheck(forceUpdate);

            UpdateTextPosSize(isBgUpdate);
            UpdateImgPosSize(isBgUpdate);

            if (stateChangeHandlers != null)
            {
                TNLog.I("Send stateChange event");
                eventArgs = new StateChangeEventArgs(this);

                // Only one event is raised per call, and a check change wins over a state change;
                // for example, checking a focused item raises CheckChanged and no StateChanged.
                if (oldCheckState != isChecked)
                {
                    eventArgs.EventType = SelectionEventType.CheckChanged;
                    stateChangeHandlers(this, eventArgs);
                }
                else if (oldState != currentState)
                {
                    eventArgs.EventType = SelectionEventType.StateChanged;
                    stateChangeHandlers(this, eventArgs);
                }
            }

            // The snapshots are taken only after a completed update, so the next call compares
            // against what was last drawn.
            oldCheckState = isChecked;
            oldStateEnable = isEnable;
        }

        /// <summary>
        /// Stops any running frame animation first so a quick check/uncheck restarts with the new
        /// frame set instead of finishing the old one.
        /// </summary>
        private void PlayCheckAni(string[] imgArray)
        {
            // The overlay is raised above the static icon, which callers hide before starting the
            // animation.
            frameImg.RaiseToTop();
            frameAni.Stop(Animation.EndActions.Cancel);
            frameAni.ImageArray = imgArray;

            frameImg.Show();

            frameAni.Play();
        }

        private void ShowCheckInImg(ImageAttributes imgAttr)
        {
            if (imgAttr.ResourceURL != null)
            {
                selectionImg.Size = imgAttr.Size;
                selectionImg.ResourceUrl = imgAttr.ResourceURL;
                selectionImg.Show();
            }
        }

        /// <summary>
        /// Computes background bounds from the control size, optionally grown by the per-state
        /// sprite margins ordered left, right, top, bottom; e.g. a 300x100 control with margins
        /// {10,10,5,5} gets the image at (-10,-5) sized 320x110.
        /// </summary>
        private void UpdateBgPosSize()
        {
            if (bgImg != null)
            {
                float X = 0.0f, Y = 0.0f;
                float width = SizeWidth;
                float height = SizeHeight;

                // In multiline mode the height follows the wrapped text height plus top and bottom
                // padding rather than the control height.
                if (enableMultiline && selectionText != null)
                {
                    height = selectionText.GetHeightForWidth(selectionText.SizeWidth) + padding[2] + padding[3];
                }

                // Only the current state's margins are used, so the background can extend
                // differently per state.
                if (bgImgSpritSize != null && bgImgSpritSize[(int)currentState] != null)
                {
                    X = -bgImgSpritSize[(int)currentState][0];
                    Y = -bgImgSpritSize[(int)currentState][2];
                    width = width + bgImgSpritSize[(int)currentState][0] + bgImgSpritSize[(int)currentState][1];
                    height = height + bgImgSpritSize[(int)currentState][2] + bgImgSpritSize[(int)currentState][3];
                }

                bgImg.Position = new Position(X, Y, 0.0f);
                bgImg.Size = new Size(width, height, 0.0f);
            }
        }

        /// <summary>
        /// Places the label after the icon; e.g. left padding 20, icon width 40 and spacing 10 give
        /// x = 70 and width = SizeWidth - 70 - right padding.
        /// </summary>
        private void UpdateTextPosSize(bool isUpdateBg = true)
        {
            if (selectionText != null)
            {
                float x = padding[0] + selectionImg.SizeWidth + spacing;
                float y = 0.0f;

                float width = SizeWidth - x - padding[1];
                // Height is measured for the computed width so wrapped text gets its real height.
                float height = selectionText.GetHeightForWidth(width);

                selectionText.Size = new Size(width, height, 0.0f);

                // Multiline text is top-aligned at the top padding and may resize the background;
                // single-line text is vertically centred instead.
                if (enableMultiline)
                {
                    y = padding[2];
                    if (isUpdateBg)
                    {
                        UpdateBgPosSize();
                    }
                }
                else
                {
                    y = (SizeHeight - height) / 2;
                }

                // In right-to-left layout the same offset is mirrored from the right edge: X =
                // SizeWidth - x - label width.
                selectionText.Position = uiDirection == UIDirection.LTR ? new Position(x, y, 0.0f) : new Position(this.SizeWidth - x -selectionText.SizeWidth, y, 0.0f);
                // Enable scrolling of TextLabel if it is longer than selection box
                EnableSelectTextScroll();
            }
        }

        /// <summary>
        /// Lays out the check icon and the animation overlay at the left padding, mirrored for
        /// right-to-left, after refreshing background geometry when asked.
        /// </summary>
        private void UpdateImgPosSize(bool isUpdateBg = true)
        {
            if (isUpdateBg)
            {
                UpdateBgPosSize();
            }

            if (selectionImg != null)
            {
                float x = padding[0];
                float y = 0.0f;

                if (enableMultiline)
                {
                    y = padding[2];
                }
                else
                {
                    // Single-line mode centres the icon vertically: a 100-high control with a
                    // 40-high icon gives y = 30.
                    y = (SizeHeight - selectionImg.SizeHeight) / 2;
                }

                selectionImg.Position = uiDirection == UIDirection.LTR ?  new Position(x, y, 0.0f) : new Position(this.SizeWidth -  x - selectionImg.SizeWidth, y, 0.0f);
            }

            // The overlay takes the icon's size for centring and mirroring, so frames line up with
            // the static icon; with no icon it centres a zero height.
            if (frameImg != null)
            {
                float x = padding[0];
                float height = 0.0f;

                if (selectionImg != null)
                {
                    height = selectionImg.SizeHeight;
                }

                float y = (SizeHeight - height) / 2;

                if (enableMultiline)
                {
                    y = padding[2];
                }

                frameImg.Position = uiDirection == UIDirection.LTR ?  new Position(x, y, 0.0f) : new Position(this.SizeWidth -  x - (selectionImg != null ? selectionImg.SizeWidth : 0.0f), y, 0.0f);
            }
        }

        /// <summary>
        /// Applies a state's text attributes and then dims the label to 0.4 opacity in disabled
        /// states; the opacity comes from currentState, not from which attributes were passed.
        /// </summary>
        private void UpdateText(TextLabel textLabel, TextAttributes attr)
        {
            if (attr == null)
            {
                TNLog.I("TextAttributes is null");
            }
            else if (textLabel == null)
            {
                TNLog.I("TextLabel is null");
            }

            else
            {
                ApplyAttributes(textLabel, attr);

                if (currentState == States.Disabled || currentState == States.DisabledFocused)
                {
                    textLabel.Opacity = 0.4f;
                }
                else
                {
                    textLabel.Opacity = 1.0f;
                }
                // Alignment is forced to Begin after the attributes so that style data cannot
                // change it.
                selectionText.HorizontalAlignment = HorizontalAlignment.Begin;
            }
        }

        /// <summary>
        /// Enable scrolling of TextLabel if the length of text is longer than selection box
        /// </summary>
        private void EnableSelectTextScroll()
        {
            // Auto-scrolling is turned off if MultilineTextState is enabled.
            if (enableMultiline == false)
            {
                // Auto-scroll is turned on only while focused, only when the natural text width
                // exceeds the label width, and only if the state's attributes set
                // EnableAutoScroll; otherwise it is explicitly turned off.
                if (currentState == States.Focused && selectionText.NaturalSize2D.Width > selectionText.Size2D.Width && textAttr[(int)currentState]?.EnableAutoScroll.HasValue == true)
                {
                    selectionText.EnableAutoScroll = (bool)textAttr[(int)currentState].EnableAutoScroll;
                }
                else
                {
                    selectionText.EnableAutoScroll = false;
                }
            }
        }

        /// <summary>
        /// Swaps the background resource and nine-patch border for a state; null fields in that
        /// state's attributes leave the previous values in place.
        /// </summary>
        private void UpdateBGImg(States toState)
        {
            if (bgImgAttr == null)
            {
                TNLog.I("Background image attribute is null");
            }
            else
            {
                ImageAttributes attr = bgImgAttr[(int)toState];
                if (attr == null)
                {
                    TNLog.I("Target state background image attribute is null");
                }
                else
                {
                    if (bgImg == null)
                    {
                        TNLog.I("Background image is null");
                    }
                    else
                    {
                        if (attr.ResourceURL != null)
                        {
                            bgImg.ResourceUrl = attr.ResourceURL;
                        }

                        if (attr.Border != null)
                        {
                            bgImg.Border = attr.Border;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the static icon for the given attributes and hides the animation overlay, so a
        /// static update always replaces a running check animation on screen.
        /// </summary>
        private void UpdateSelectionImg(ImageAttributes attr)
        {
            if (attr == null)
            {
                TNLog.I("Selection image attribute is null");
            }
            else
            {
                if (selectionImg == null)
                {
                    TNLog.W("Selection image is null");
                }
                else
                {
                    // Size and resource are only overwritten when supplied, so an attribute object
                    // with just a URL keeps the previous icon size.
                    if (attr.Size != null)
                    {
                        selectionImg.Size = attr.Size;
                    }
                    if (attr.ResourceURL != null)
                    {
                        selectionImg.ResourceUrl = attr.ResourceURL;
                    }

                    if(frameImg != null)
                    {
                        frameImg.Hide();
                    }
                    selectionImg.Show();
                    selectionImg.RaiseToTop();
                }
            }
        }

        /// <summary>
        /// Two independent passes: the first reacts to a check change and may animate, the second
        /// reacts to an enable change or forceUpdate and picks among the four static icons.
        /// </summary>
        private void UpdateCheck(bool forceUpdate = false)
        {
            if (oldCheckState != isChecked)
            {
                TNLog.I("update check state = " + isChecked.ToString());
                if (isChecked)
                {
                    // With a check-in frame list the static icon is hidden and the frames play;
                    // without one the checked image is shown directly.
                    if (checkInAniImgsUrl != null)
                    {
                        selectionImg.Hide();
                        PlayCheckAni(checkInAniImgsUrl);
                    }
                    else
                    {
                        UpdateSelectionImg(checkImgAttr);
                    }
                }
                else
                {
                    if (checkOutAniImgsUrl != null)
                    {
                        selectionImg.Hide();
                        PlayCheckAni(checkOutAniImgsUrl);
                    }
                    else
                    {
                        UpdateSelectionImg(unCheckImgAttr);
                    }
                }
            }

            // If this block also runs in the same call, it runs last, so its static icon and the
            // overlay hiding take effect after the first block.
            if (oldStateEnable != isEnable || forceUpdate == true)
            {
                TNLog.I("update enable state = " + isEnable.ToString());

                if (isChecked)
                {
                    if (isEnable)
                    {
                        UpdateSelectionImg(checkImgAttr);
                    }
                    else
                    {
                        UpdateSelectionImg(disabledCheckImgAttr);
                    }
                }
                else
                {
                    if (isEnable)
                    {
                        UpdateSelectionImg(unCheckImgAttr);
                    }
                    else
                    {
                        UpdateSelectionImg(disabledUnCheckImgAttr);
                    }
                }
            }
        }

        /// <summary>
        /// Plays the press-feedback motion; nothing happens when there is no background image.
        /// </summary>
        protected void PlayClickMotion()
        {
            TNLog.D("Enter");

            if (null == bgImg)
            {
                return;
            }
            // A feedback still playing is cancelled so repeated presses restart the motion.
            StopAnimationPlayer(pressFeedbackAniPlayer);
            if (null == pressFeedbackAniPlayer)
            {
                // The player is created on first use and reused afterwards; Dispose releases it.
                pressFeedbackAniPlayer = new AnimationPlayer(this, TVMotionType.PressFeedback, AnimatorType.NUIAnimator);
            }
            pressFeedbackAniPlayer.Play();
        }

        /// <summary>
        /// Explicit disposal stops and releases the animations and players, detaches handlers and
        /// the tap detector, then defers to the base class.
        /// </summary>
        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            if (this.disposed)
            {
                return;
            }
            if (type == Tizen.NUI.DisposeTypes.Explicit)
            {
                frameAni?.Stop(Animation.EndActions.Cancel);
                frameAni = null;

                if (null != focusOutAniPlayer)
                {
                    focusOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    focusOutAniPlayer.Clear();
                    focusOutAniPlayer.Dispose();
                    focusOutAniPlayer = null;
                }

                if (null != focusInAniPlayer)
                {
                    focusInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    focusInAniPlayer.Clear();
                    focusInAniPlayer.Dispose();
                    focusInAniPlayer = null;
                }

                if (null != pressFeedbackAniPlayer)
                {
                    pressFeedbackAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    pressFeedbackAniPlayer.Clear();
                    pressFeedbackAniPlayer.Dispose();
                    pressFeedbackAniPlayer = null;
                }
                // Handlers are removed before disposing the detector so no callback reaches this
                // control afterwards.
                UIDirectionChangedEvent -= OnUIDirectionChangedEvent;
                tapGestrueDector.Detected -= OnTapGestrueDetected;
                tapGestrueDector.Dispose();
                tapGestrueDector = null;
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Applies new style attributes: the first call just adopts them, later calls only when the
        /// object reference differs, then redraws with a forced icon refresh.
        /// </summary>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            if (null == this.attrs) // from construction
            {
                TNLog.I("Set new attributes");
                this.attrs = attrs;
                InitialAttributes(attrs as Attributes);
                UpdateState(currentState, true, true);
            }
            else // update
            {
                Attributes oldAttrs = this.attrs as Attributes;
                Attributes newAttrs = attrs as Attributes;

                // A null or cast-incompatible attribute object is ignored, and the same instance
                // passed again does not trigger a redraw.
                if (null != newAttrs && oldAttrs != newAttrs)
                {
                    TNLog.I("Change attributes");
                    this.attrs = attrs;
                    InitialAttributes(newAttrs);
                    UpdateState(currentState, true, true);
                }
            }
        }

        /// <summary>
        /// Selection hook called on Return key or single tap while enabled; the base implementation
        /// does nothing.
        /// </summary>
        protected virtual void OnSelected()
        {
        }

        /// <summary>
        /// Only a playing player is stopped; idle or null players are left alone.
        /// </summary>
        private void StopAnimationPlayer(AnimationPlayer player)
        {
            if (player != null && player.State == AnimationPlayer.States.Playing)
            {
                player.Stop(AnimationPlayer.EndActions.Cancel);
            }
        }

        /// <summary>
        /// Fades the background in on focus, cancelling any running fade-out first so the two never
        /// compete.
        /// </summary>
        private void PlayFocusInMotion()
        {
            TNLog.I("Enter");
            if (bgImg == null)
            {
                TNLog.I("Background image is null");
                return;
            }

            StopAnimationPlayer(focusOutAniPlayer);

            // The fade-in animation is built once and replayed; its target opacity and duration
            // come from shared constants.
            if (null == focusInAniPlayer)
            {
                focusInAniPlayer = new AnimationPlayer(this, TVMotionType.FocusIn, AnimatorType.NUIAnimator);
                focusInAniPlayer.AnimateTo(bgImg, "Opacity", Constants.OPACITY_ORIGINAL, 0, Constants.DURATION_APPEAR_OPACITY, AnimationCurve.Basic);
            }
            focusInAniPlayer.Play();
        }

        /// <summary>
        /// Mirror of the focus-in motion: cancels the fade-in and fades the background out with a
        /// lazily built, reused player.
        /// </summary>
        private void PlayFocusOutMotion()
        {
            TNLog.I("Enter");
            if (null == bgImg)
            {
                return;
            }

            StopAnimationPlayer(focusInAniPlayer);

            if (null == focusOutAniPlayer)
            {
                focusOutAniPlayer = new AnimationPlayer(this, TVMotionType.FocusOut, AnimatorType.NUIAnimator);
                focusOutAniPlayer.AnimateTo(bgImg, "Opacity", Constants.OPACITY_HIDE, 0, Constants.DURATION_APPEAR_OPACITY, AnimationCurve.Basic);
            }
            focusOutAniPlayer.Play();
        }

        /// <summary>
        /// Refreshes the background image and bounds for the current state, so after a fade-out the
        /// image matches the unfocused state.
        /// </summary>
        private void OnFocusOutFinished(object sender, global::System.EventArgs e)
        {
            UpdateBGImg(currentState);
            UpdateBgPosSize();
        }

        /// <summary>
        /// Focus entry: plays navigation audio, marks the item focused and moves it to Focused or
        /// DisabledFocused.
        /// </summary>
        private void OnFocusGained(object sender, global::System.EventArgs e)
        {
            TNLog.I("Enter");

            AudioFeedback.Instance.Play(AudioFeedback.Pattern.MoveNavigation);

            // Syncing the check snapshot makes UpdateState treat this as a pure state change, so
            // any event sent is StateChanged and no check animation plays.
            oldCheckState = CheckState;
            isFocused = true;
            States state;
            if (false == isEnable)
            {
                state = States.DisabledFocused;
            }
            else
            {
                state = States.Focused;
            }
            UpdateState(state);

            if (bgImg != null)
            {
                // Opacity is zeroed before the fade-in so the animation always starts from
                // invisible.
                bgImg.Opacity = 0.0f;
                PlayFocusInMotion();
            }
        }

        /// <summary>
        /// Focus exit: mirrors OnFocusGained, moving to Normal or Disabled.
        /// </summary>
        private void OnFocusLost(object sender, global::System.EventArgs e)
        {
            TNLog.I("Enter");

            oldCheckState = CheckState;
            isFocused = false;
            States state;

            if (false == isEnable)
            {
                state = States.Disabled;
            }
            else
            {
                state = States.Normal;
            }

            // With a background, its image is not swapped here, so the focused image stays visible
            // while it fades out.
            if (bgImg != null)
            {
                UpdateState(state, false, false);
            }
            else
            {
                UpdateState(state, false);
            }

            if (bgImg != null)
            {
                PlayFocusOutMotion();
            }
        }

        /// <summary>
        /// Handles the Return key on key-down, playing select audio and calling OnSelected only
        /// when enabled; returning false leaves the key unconsumed.
        /// </summary>
        private bool OnKeyEvent(object o, View.KeyEventArgs e)
        {
            switch (e.Key.State)
            {
                case Key.StateType.Down:
                    if (e.Key.KeyPressedName == "Return")
                    {
                        TNLog.I("Return key pressed");
                        AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);

                        if (isEnable)
                        {
                            OnSelected();
                        }
                    }
                    break;
            }
            return false;
        }

        /// <summary>
        /// Copies style attributes into fields; a null field keeps the current value, except
        /// EnableMultilineTextState and Spacing, which are always overwritten.
        /// </summary>
        private void InitialAttributes(Attributes attr)
        {
            if (attr == null)
            {
                TNLog.E("attr is null");
                return;
            }
            if (attr.BoxSize != null)
            {
                boxSize = attr.BoxSize;
            }
            if (attr.BackgroundColor != null)
            {
                bgColor = attr.BackgroundColor;
            }
            if (attr.TextAttributes != null)
            {
                // Arrays are copied with Clone, a shallow copy: later replacing the style's array
                // does not affect this control, but the element objects are still shared.
                textAttr = attr.TextAttributes.Clone() as TextAttributes[];
            }
            enableMultiline = attr.EnableMultilineTextState;
            if (attr.CheckImageAttributes != null)
            {
                checkImgAttr = attr.CheckImageAttributes.Clone() as ImageAttributes;
            }
            if (attr.UnCheckImageAttributes != null)
            {
                unCheckImgAttr = attr.UnCheckImageAttributes.Clone() as ImageAttributes;
            }
            if (attr.DisabledCheckImageAttributes != null)
            {
                disabledCheckImgAttr = attr.DisabledCheckImageAttributes.Clone() as ImageAttributes;
            }
            if (attr.DisabledUnCheckImageAttributes != null)
            {
                disabledUnCheckImgAttr = attr.DisabledUnCheckImageAttributes.Clone() as ImageAttributes;
            }
            if (attr.BackgroundImageAttributes != null)
            {
                bgImgAttr = attr.BackgroundImageAttributes.Clone() as ImageAttributes[];
            }
            if (attr.BackgroundImageSpritSize != null)
            {
                bgImgSpritSize = attr.BackgroundImageSpritSize.Clone() as float[][];
            }
            if (attr.CheckInImageArray != null)
            {
                checkInAniImgsUrl = attr.CheckInImageArray.Clone() as string[];
            }
            if (attr.CheckOutImageArray != null)
            {
                checkOutAniImgsUrl = attr.CheckOutImageArray.Clone() as string[];
            }
            if (attr.Padding != null)
            {
                padding = attr.Padding.Clone() as float[];
            }
            if (attr.ScaleFactor != null)
            {
                scaleFactor = attr.ScaleFactor;
            }
            spacing = attr.Spacing;
        }

        /// <summary>
        /// Builds the child views from the copied attributes, hooks focus, key and direction
        /// events, then draws the Normal state and applies the box size.
        /// </summary>
        private void Initialize()
        {
            PivotPoint = PivotPoint.Center;

            uiDirection = SystemProperty.Instance.UIDirection;

            // The background view exists, and the control becomes focusable here, only when
            // background attributes were supplied; later code checks bgImg for null because of
            // this.
            if (bgImgAttr != null)
            {
                bgImg = new ImageView();
                this.Add(bgImg);
                Focusable = true;
            }

            // The icon starts in the unchecked look; the overlay added next stays empty until a
            // check animation plays.
            selectionImg = new ImageView();
            this.Add(selectionImg);
            UpdateSelectionImg(unCheckImgAttr);
            selectionImg.RaiseToTop();

            frameImg = new ImageView();
            this.Add(frameImg);

            if (bgColor != null)
            {
                BackgroundColor = bgColor;
            }

            // The label and tap detector are created only when text attributes exist.
            if (textAttr != null)
            {
                selectionText = new TextLabel()
                {
                    MatchSystemLanguageDirection = true
                };
                this.Add(selectionText);

                tapGestrueDector = new TapGestureDetector();
                tapGestrueDector.Attach(this);
                tapGestrueDector.Detected += OnTapGestrueDetected;
            }

            frameAni = new FrameAnimation();
            frameAni.Attach(frameImg);


            FocusGained += OnFocusGained;
            FocusLost += OnFocusLost;
            KeyEvent += OnKeyEvent;

            // The initial draw happens before the box size is applied; setting Size afterwards
            // redraws again only if the size actually changes.
            UpdateState(States.Normal, false, true);

            if (boxSize != null)
            {
                Size = boxSize;
            }

            UIDirectionChangedEvent += OnUIDirectionChangedEvent;
        }

        
        /// <summary>
        /// Only a single tap selects, and only while the control is enabled.
        /// </summary>
        private void OnTapGestrueDetected(object source, TapGestureDetector.DetectedEventArgs e)
        {
            TapGesture tap = e.TapGesture;

            if (1 == tap.NumberOfTaps)
            {
                if (isEnable)
                {
                    OnSelected();
                }
            }
        }

        /// <summary>
        /// Repositions only X on a direction change, mirroring children; e.g. width 400, padding
        /// 20, icon 40, spacing 10, label 200 gives label X = 130 and icon X = 340 in
        /// right-to-left.
        /// </summary>
        private void LayoutContents(UIDirection direction)
        {
            if (direction == UIDirection.LTR)
            {
                selectionText.PositionX = padding[ 0 ] + selectionImg.SizeWidth + spacing;
                selectionImg.PositionX = padding[ 0 ];
                frameImg.PositionX = selectionImg.PositionX;
            }
            else
            {
                selectionText.PositionX = this.Size.Width - padding[ 0 ] - selectionImg.SizeWidth - spacing - selectionText.SizeWidth;
                selectionImg.PositionX = this.Size.Width - padding[ 0 ] - selectionImg.SizeWidth;
                frameImg.PositionX = selectionImg.PositionX;
            }
        }

        /// <summary>
        /// Ignores notifications that do not change the direction, so layout runs only on a real
        /// switch.
        /// </summary>
        private void OnUIDirectionChangedEvent(object sender, DirectionChangedEventArgs e)
        {
            if (uiDirection == e.ParentUIDirection)
            {
                return;
            }
            uiDirection = e.ParentUIDirection;
            TNLog.I("UIDirection callback, uiDirection = " + uiDirection.ToString());
            LayoutContents(uiDirection);
        }
        #endregion
    }
}
