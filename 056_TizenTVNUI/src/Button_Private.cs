/*
 * Builds the button's child views, animation players and tap detector, and holds the private
 * helpers that the state machine calls. Initialize creates the background, icon and text views,
 * then the animation players, then hooks the window, direction and tap events; the dim players are
 * built from the text and icon views, so those must exist first. Each state change looks up the
 * (previous, new) pair in stateActionTable and runs the matching motion. The tooltip is added to
 * the button's parent, so its position is computed from the button's top-left corner in parent
 * coordinates. In right-to-left layouts, GetViewPositionX mirrors child X positions within the
 * parent width.
 */
using System;
using Tizen.TV.Application.Window;
using Tizen.NUI.BaseComponents;
using System.Collections.Generic;

namespace Tizen.TV.NUI
{
    public partial class Button : Control
    {
        /// <summary>
        /// Every constructor runs this after its base constructor.
        /// </summary>
        private void Initialize()
        {
            TNLog.I($"[{this.Name}] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);
            // With these settings GetTopLeftPosition gets no pivot offset and no parent-origin
            // offset, unless a caller changes them later.
            this.PositionUsesPivotPoint = false;
            this.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
            this.PivotPoint = Tizen.NUI.PivotPoint.Center;
            // Read once here; afterwards OnUIDirectionChangedEvent keeps it in step with the
            // parent's direction.
            isRTL = SystemProperty.Instance.UIDirection == UIDirection.RTL;

            // Keyed by (previous state, new state). A transition not listed, such as Selected to
            // Normal or a state to itself, plays no motion. Example: losing focus while enabled
            // goes Focused to Normal and runs PlayFocusOutMotion.
            stateActionTable = new Dictionary<KeyValuePair<States, States>, Action>()
            {
                { new KeyValuePair<States, States>(States.Normal, States.Focused), PlayFocusInMotion },
                { new KeyValuePair<States, States>(States.Focused, States.Normal), PlayFocusOutMotion },
                { new KeyValuePair<States, States>(States.Normal, States.Disabled), PlayDimInMotion },
                { new KeyValuePair<States, States>(States.Disabled, States.Normal), PlayDimOutMotion },
                { new KeyValuePair<States, States>(States.Selected, States.Disabled), PlayDimInMotion },
                { new KeyValuePair<States, States>(States.Focused, States.Selected), PlaySelectedInMotion },
                { new KeyValuePair<States, States>(States.Selected, States.Focused), PlaySelectedOutMotion },
                { new KeyValuePair<States, States>(States.Focused, States.Disabled_focused), PlayDimInMotion },
                { new KeyValuePair<States, States>(States.Disabled_focused, States.Focused), PlayDimOutMotion },
                { new KeyValuePair<States, States>(States.Disabled, States.Disabled_focused), PlayFocusInMotion },
                { new KeyValuePair<States, States>(States.Disabled_focused, States.Disabled), PlayFocusOutMotion }
            };

            CreateBgImage();
            CreateIcon();
            CreateText();
            // Must come after CreateIcon and CreateText, because the dim players are built from
            // btnText and btnIcon.
            CreateAnimation();

            this.AddedToWindow += OnWindowConnection;
            this.UIDirectionChangedEvent += OnUIDirectionChangedEvent;

            // Taps become clicks in OnTapGestureDetected; the detector is detached and disposed in
            // Dispose.
            tapGestureDetector = new Tizen.NUI.TapGestureDetector();
            tapGestureDetector.Attach(this);
            tapGestureDetector.Detected += OnTapGestureDetected;
        }

        /// <summary>
        /// Hook for subclasses, called with the state the button is in when a tap arrives, before
        /// the click is raised.
        /// </summary>
        internal virtual void OnTap(Button.States currentState) { }

        /*** private function ***/
        private void OnTapGestureDetected(object source, Tizen.NUI.TapGestureDetector.DetectedEventArgs e)
        {
            // A disabled button ignores taps entirely: no OnTap, no focus request and no
            // ClickedEvent. Unlike OnKey, a tap does not require the Focused state.
            if (StateEnable == false) return;

            OnTap(currentState);

            Button.ClickEventArgs eventArgs = new Button.ClickEventArgs();
            eventArgs.clickType = ClickType.Touch;

            // Focus is requested before ClickedEvent is raised.
            TouchFocusManager.Instance.SetFocus(this);
            ClickHandler(eventArgs);
        }

        private void CreateBgImage()
        {
            TNLog.I($"[{this.Name}] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);
            bgImage = new Tizen.NUI.BaseComponents.ImageView()
            {
                Name = "button background",
            };

            this.Add(bgImage);
        }

        private void CreateIcon()
        {
            TNLog.I($"[{this.Name}] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (btnIcon != null)
            {
                this.Remove(btnIcon);
            }

            btnIcon = new Tizen.NUI.BaseComponents.ImageView()
            {
                Name = "button icon",
            };

            this.Add(btnIcon);
        }

        private void CreateText()
        {
            TNLog.I($"[{this.Name}] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (btnText != null)
            {
                this.Remove(btnText);
            }

            btnText = new Tizen.NUI.BaseComponents.TextLabel()
            {
                Name = "button text",
                MatchSystemLanguageDirection = true,
            };
            this.Add(btnText);
        }

        // Create Animation
        private void CreateAnimation()
        {
            TNLog.I($"[{this.Name}] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Focus players animate the whole button; when EnlargeType is All they get the current
            // enlarge setting, and OnEnlargeChanged refreshes it later.
            focusInAniPlayer = new AnimationPlayer(this, TVMotionType.FocusIn);
            focusOutAniPlayer = new AnimationPlayer(this, TVMotionType.FocusOut);
            if (EnlargeType == EnlargeType.All)
            {
                focusInAniPlayer.EnlargeUpdate(AccessibilityManager.Instance.Enlarge);
                focusOutAniPlayer.EnlargeUpdate(AccessibilityManager.Instance.Enlarge);
            }

            List<Tizen.NUI.BaseComponents.View> viewList = new List<Tizen.NUI.BaseComponents.View>
            {
                btnText,
                btnIcon
            };

            // Dim players animate only the text and icon, leaving the background as it is.
            dimInAniPlayer = new AnimationPlayer(viewList, TVMotionType.DimIn);
            dimOutAniPlayer = new AnimationPlayer(viewList, TVMotionType.DimOut);
            viewList.Clear();
            pressFeedbackAniPlayer = new AnimationPlayer(this, TVMotionType.PressFeedback);
        }

        // Play motion
        private void PlayMotion(States srcState, States targetState)
        {
            TNLog.D($"[play motion : {srcState} -> {targetState}]");

            // Transitions missing from the table do nothing.
            KeyValuePair<States, States> pair = new KeyValuePair<States, States>(srcState, targetState);
            
            if (stateActionTable.ContainsKey(pair))
            {
                stateActionTable[pair].Invoke();
            }
        }

        /// <summary>
        /// Cancels the player only while it is playing; a null player is ignored.
        /// </summary>
        private void StopPlayer(AnimationPlayer player)
        {
            if (player != null)
            {
                if (player.State == AnimationPlayer.States.Playing)
                {
                    player.Stop(AnimationPlayer.EndActions.Cancel);
                }
            }
        }

        private void PlayFocusInMotion()
        {
            TNLog.I($"[" + this.Name + "] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Competing motions are stopped first so focus-in does not run alongside a focus-out
            // or selected motion.
            StopPlayer(focusInAniPlayer);
            StopPlayer(focusOutAniPlayer);
            StopSelectedMotion();

            focusInAniPlayer.Play();
        }

        private void PlayFocusOutMotion()
        {
            TNLog.I($"[" + this.Name + "] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);

            StopPlayer(focusInAniPlayer);
            StopPlayer(focusOutAniPlayer);
            // Press feedback is cancelled too, since focus can leave while the Enter-key press
            // animation is still running.
            StopPlayer(pressFeedbackAniPlayer);
            StopSelectedMotion();

            focusOutAniPlayer.Play();
        }

        private void PlayPressFeedbackMotion()
        {
            TNLog.I($"[" + this.Name + "] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Only focus-in is cancelled; the press feedback plays over the focused look.
            StopPlayer(focusInAniPlayer);
            pressFeedbackAniPlayer.Play();
        }

        private void StopPressFeedbackMotion(AnimationPlayer.EndActions action = AnimationPlayer.EndActions.Cancel)
        {
            if (pressFeedbackAniPlayer != null)
            {
                if (pressFeedbackAniPlayer.State == AnimationPlayer.States.Playing)
                {
                    pressFeedbackAniPlayer.Stop(action);
                }
            }
        }

        /// <summary>
        /// Applies the text attributes for targetState to btnText and decides auto-scroll. Called
        /// from UpdateState and the Text setter; in both cases currentState already equals the
        /// state being shown, which the auto-scroll branches test.
        /// </summary>
        private void UpdateTextAttrsArry(States targetState)
        {
            if (textAttrsArry[(int)targetState] != null)
            {
                TNLog.I($"[{this.Name}] UpdateState TextAttr targetState : {targetState}");

                //Text attributes
                var ta = textAttrsArry[(int)targetState];
                if (ta != null)
                {
                    if (btnText.Text != null && btnText.Text != "")
                    {
                        TNLog.I($"[" + this.Name + "] UpdateState TextAttr btnText.Text : " + btnText.Text);
                        // The label's current text is written into the attribute so applying it
                        // keeps text set through the Text property. SetAttributes may store one
                        // shared TextAttributes object for all states, so this write reaches every
                        // state using it.
                        ta.Text = btnText.Text;
                    }

                    ApplyAttributes(btnText, ta);
                    // In right-to-left layouts the X position is mirrored; in left-to-right it
                    // comes back unchanged.
                    btnText.PositionX = GetViewPositionX(btnText, btnText.PositionX);
                    //Selected state: Text AutoScroll setting could not work when lose and regain focus
                    TNLog.I($"[{this.Name}] UpdateState TextAttr btnText.Text : {btnText.Text}, btnText.PointSize : {btnText.PointSize}");
                    // Auto-scroll is decided only when the attributes specify it. Focused states
                    // scroll when the text overflows, except under high contrast or enlarge.
                    if ((currentState == States.Focused || currentState == States.Disabled_focused) && ta.EnableAutoScroll.HasValue)
                    {
                        float naturalWidth = btnText.NaturalSize.Width;
                        float settingWidth = btnText.SizeWidth;
                        TNLog.I($"[{this.Name}] UpdateState TextAttr naturalWidth : {naturalWidth}, settingWidth : {settingWidth}, ta.EnableAutoScroll.Value : {ta.EnableAutoScroll.Value}");
                        if (!SystemProperty.Instance.HighContrast && !SystemProperty.Instance.Enlarge)
                        {
                            // Scrolls only when the text is wider than the label and the label has
                            // a real width. Example: natural width 300 with width 200 turns
                            // scrolling on; width 0, or natural 150 with width 200, turns it off.
                            if (naturalWidth > settingWidth && settingWidth > 1e-6f)
                            {
                                ta.EnableAutoScroll = true;
                                btnText.EnableAutoScroll = true;
                            }
                            else
                            {
                                ta.EnableAutoScroll = false;
                                btnText.EnableAutoScroll = false;
                            }
                        }
                        else
                        {
                            ta.EnableAutoScroll = false;
                            btnText.EnableAutoScroll = false;
                        }
                    }
                    else if ((currentState == States.Normal || currentState == States.Disabled || currentState == States.Selected)
                        && ta.EnableAutoScroll.HasValue)
                    {
                        TNLog.I($"[{this.Name}] UpdateState TextAttr targetState : {targetState}");
                        // Unfocused states never scroll.
                        ta.EnableAutoScroll = false;
                        btnText.EnableAutoScroll = false;
                    }
                    //Selected state: Text AutoScroll setting could not work when lose and regain focus
                }
            }
        }

        /// <summary>
        /// Forwards sender and args to StateChangedEvent subscribers; nothing happens when none are
        /// subscribed.
        /// </summary>
        private void StatesChangeHandler(object sender, Button.StatesChangeEventArgs e)
        {
            if (statesChangeHandler != null)
            {
                TNLog.I($"[{this.Name}] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);
                statesChangeHandler(sender, e);
            }
        }
        /// <summary>
        /// Raises ClickedEvent for key and tap clicks alike; the args carry the click type, and the
        /// key only for key clicks.
        /// </summary>
        private void ClickHandler(Button.ClickEventArgs eventArgs)
        {
            if (clickCallbacks != null)
            {
                TNLog.I($"[{this.Name}] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);
                clickCallbacks(this, eventArgs);
            }
        }
        /// <summary>
        /// Creates the tooltip at most once. It goes into the button's parent, not the button; with
        /// no parent yet, OnWindowConnection adds it when the button joins the window.
        /// </summary>
        private void CreateTooltip()
        {
            if (toolTip == null)
            {
                toolTip = new Tooltip { Name = "button tooltip" };
                if (this.GetParent() != null)
                {
                    this.GetParent().Add(toolTip);
                }

                TNLog.I($"[{this.Name}] create tooltip!");
            }
        }
        /// <summary>
        /// Detaches the tooltip from its parent, disposes it and clears the field, so a later
        /// non-empty TooltipsText builds a fresh one.
        /// </summary>
        private void DisposeTooltip()
        {
            if (toolTip != null)
            {
                if (toolTip.GetParent() != null)
                {
                    toolTip.GetParent().Remove(toolTip);
                }

                toolTip.Dispose();
                toolTip = null;
            }
        }

        /// <summary>
        /// Computes the button's top-left corner in parent coordinates from ParentOrigin,
        /// Position2D and, when PositionUsesPivotPoint is set, PivotPoint. A missing parent gives a
        /// zero origin offset.
        /// </summary>
        private Tizen.NUI.Position2D GetTopLeftPosition()
        {
            //get parent size
            int parentOriginX = (int)(this.ParentOrigin.X * Parent?.SizeWidth ?? 0);
            int parentOriginY = (int)(this.ParentOrigin.Y * Parent?.SizeHeight ?? 0);

            //get pivot point
            int pivotPointX = this.PositionUsesPivotPoint ? (int)(this.PivotPoint.X * this.SizeWidth) : 0;
            int pivotPointY = this.PositionUsesPivotPoint ? (int)(this.PivotPoint.Y * this.SizeHeight) : 0;

            // Example: ParentOrigin (0.5, 0) in a 1000-wide parent, Position2D (100, 40) and a
            // Center pivot on a 200x80 button with PositionUsesPivotPoint set give (500 + 100 -
            // 100, 0 + 40 - 40) = (500, 0).
            Tizen.NUI.Position2D btnTopLeftPos = new Tizen.NUI.Position2D(parentOriginX + this.Position2D.X - pivotPointX, parentOriginY + this.Position2D.Y - pivotPointY);

            return btnTopLeftPos;
        }

        /// <summary>
        /// Centres the tooltip horizontally on the button, above or below it by tooltipGapToBtn.
        /// The tooltip's pivot is its centre, so half its height is added to the offset. Requires a
        /// non-null toolTip.
        /// </summary>
        private void SetTooltipPosition(TooltipPosition tooltipPos)
        {
            Tizen.NUI.Position2D pos = GetTopLeftPosition();

            switch (tooltipPos)
            {

                case TooltipPosition.TopCenter:
                    toolTip.ArrowPosition = Tooltip.ArrowImagePosition.BottomCenter;
                    toolTip.PositionUsesPivotPoint = true;
                    toolTip.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    toolTip.PivotPoint = Tizen.NUI.PivotPoint.Center;
                    // Example: top-left (100, 40), width 200, gap 10 and tooltip height 30 give a
                    // tooltip centre at (200, 40 - (10 + 15)) = (200, 15), with the arrow on the
                    // tooltip's bottom edge.
                    toolTip.Position = new Tizen.NUI.Position(pos.X + this.SizeWidth / 2.0f, pos.Y - (tooltipGapToBtn + toolTip.SizeHeight / 2.0f), 0);
                    break;

                case TooltipPosition.BottomCenter:
                    TNLog.I(this.Name + " [------enter into button BottomCenter ------]");
                    toolTip.ArrowPosition = Tooltip.ArrowImagePosition.TopCenter;
                    toolTip.PositionUsesPivotPoint = true;
                    toolTip.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
                    toolTip.PivotPoint = Tizen.NUI.PivotPoint.Center;

                    // Example: top-left y 40, gap 10, button height 80 and tooltip height 30 give
                    // 40 + 10 + 80 + 15 = 145.
                    float tooltipPositionYOffset = pos.Y + tooltipGapToBtn + this.SizeHeight + toolTip.SizeHeight / 2.0f;

                    // tool tip position Y as per zoom percentage
                    if (EnlargeEnable)
                    {
                        if (EnlargeType == EnlargeType.All)
                        {
                            if (AccessibilityManager.Instance.Enlarge)
                            {
                                // When enlarged, the button height is scaled by 1.1 and the gap
                                // and tooltip half-height by 1.2; with the numbers above this
                                // gives 40 + 12 + 88 + 18 = 158.
                                tooltipPositionYOffset = pos.Y + tooltipGapToBtn * 1.2f + this.SizeHeight * 1.1f + toolTip.SizeHeight / 2.0f * 1.2f;
                            }
                        }
                    }

                    toolTip.Position = new Tizen.NUI.Position(pos.X + this.SizeWidth / 2.0f,
                        tooltipPositionYOffset, 0);
                    TNLog.I(this.Name + " [------enter into button BottomCenter ------]" +
                        "ParentOrigin[" + this.ParentOrigin.X.ToString() + ", " + this.ParentOrigin.Y.ToString() +
                        "] PivotPoint[" + this.PivotPoint.X.ToString() + " " + this.PivotPoint.Y.ToString() + "] " +
                        "Box[" + this.PositionX.ToString() + ", " + this.PositionY.ToString() + ", " + this.SizeWidth.ToString() + ", " + this.SizeHeight.ToString());
                    TNLog.I(this.Name + " [------enter into button BottomCenter ------]" +
                        "ParentOrigin[" + toolTip.ParentOrigin.X.ToString() + ", " + toolTip.ParentOrigin.Y.ToString() +
                        "] PivotPoint[" + toolTip.PivotPoint.X.ToString() + " " + toolTip.PivotPoint.Y.ToString() + "] " +
                        "Box[" + toolTip.PositionX.ToString() + ", " + toolTip.PositionY.ToString() + ", " +
                        toolTip.Size.Width.ToString() + ", " + toolTip.Size.Height.ToString());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Re-mirrors icon and text X after a direction change, using the Normal-state (index 0)
        /// attribute positions as the left-to-right source. GetViewPositionX reads the isRTL field,
        /// which the caller sets just before.
        /// </summary>
        private void LayoutContents(bool isRTL)
        {
            if (attrs is Attributes attributes)
            {
                if (btnIcon != null)
                {
                    if (attributes.IconAttrsArry[0]?.Position != null)
                    {
                        btnIcon.PositionX = GetViewPositionX(btnIcon, attributes.IconAttrsArry[0].Position.X);
                    }
                }

                if (btnText != null)
                {
                    if (attributes.TextAttrsArry[0]?.Position != null)
                    {
                        btnText.PositionX = GetViewPositionX(btnText, attributes.TextAttrsArry[0].Position.X);
                    }
                }
            }
        }

        private void OnUIDirectionChangedEvent(object sender, ControlBase.DirectionChangedEventArgs e)
        {
            // Follows the parent's direction.
            isRTL = e.ParentUIDirection == UIDirection.RTL ? true : false;
            LayoutContents(isRTL);
        }

        /// <summary>
        /// Returns posX unchanged in left-to-right. In right-to-left it mirrors posX within the
        /// parent's width, with a formula chosen by the view's PivotPoint.X and ParentOrigin.X,
        /// each compared with 0 or 0.5 using a 1e-6 tolerance. Without a parent the result is 0.
        /// </summary>
        private float GetViewPositionX(Tizen.NUI.BaseComponents.View view, float posX)
        {
            float realPosX = 0.0f;

            if (!isRTL)
            {
                realPosX = posX;
            }
            else
            {
                if (view != null && view.GetParent() is Tizen.NUI.BaseComponents.View parent)
                {
                    if (!view.PositionUsesPivotPoint)
                    {
                        // Without pivot positioning, X is measured from the parent's left edge, so
                        // the mirror keeps the same gap from the right edge. Example: parent 1000,
                        // view 200, posX 50 gives 750.
                        realPosX = parent.SizeWidth - view.SizeWidth - posX;
                    }
                    else
                    {
                        if (view.PivotPoint.X < 1e-6f && view.ParentOrigin.X < 1e-6f)
                        {
                            realPosX = parent.SizeWidth - view.SizeWidth - posX;
                        }
                        else if (Math.Abs(view.PivotPoint.X - 0.5f) < 1e-6f &&
                            Math.Abs(view.ParentOrigin.X - 0.5f) < 1e-6f)
                        {
                            realPosX = posX;
                        }

                        // Example: a view with pivot 0.5 and origin 0.5 placed 50 right of the
                        // parent's centre ends up 50 left of it, as -posX.
                        if (view.PivotPoint.X < 1e-6f)
                        {
                            if (view.ParentOrigin.X < 1e-6f)
                            {
                                realPosX = parent.SizeWidth - view.SizeWidth - posX;
                            }
                            else if (Math.Abs(view.ParentOrigin.X - 0.5f) < 1e-6f)
                            {
                                // Left pivot from the parent's centre: the view's right edge lands
                                // posX left of the centre. Example: posX 50 and width 200 give
                                // -250.
                                realPosX = -(posX + view.SizeWidth);
                            }
                            else
                            {
                                realPosX = -(parent.SizeWidth + posX + view.SizeWidth);
                            }
                        }
                        else if (Math.Abs(view.PivotPoint.X - 0.5f) < 1e-6f)
                        {
                            if (view.ParentOrigin.X < 1e-6f)
                            {
                                // Centre pivot from the parent's left edge: the view's centre
                                // keeps the same distance from the right edge. Example: parent
                                // 1000 and posX 300 give 700.
                                realPosX = parent.SizeWidth - posX;
                            }
                            else if (Math.Abs(view.ParentOrigin.X - 0.5f) < 1e-6f)
                            {
                                realPosX = -posX;
                            }
                            else
                            {
                                realPosX = -(parent.SizeWidth + posX);
                            }
                        }
                        else
                        {
                            if (view.ParentOrigin.X < 1e-6f)
                            {
                                realPosX = parent.SizeWidth + view.SizeWidth - posX;
                            }
                            else if (Math.Abs(view.ParentOrigin.X - 0.5f) < 1e-6f)
                            {
                                realPosX = view.SizeWidth / 2.0f - posX;
                            }
                            else
                            {
                                realPosX = view.SizeWidth - parent.SizeWidth - posX;
                            }
                        }
                    }
                }
                else
                {
                    // realPosX stays 0 in this case.
                    TNLog.E("parent or view is null");
                }
            }

            TNLog.I(" posX : " + posX.ToString() + " realPosX : " + realPosX.ToString());

            return realPosX;
        }
    }
}
