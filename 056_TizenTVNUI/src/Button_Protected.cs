/*
 * Drives the button's visible state and its teardown. OnUpdate stores the first attributes,
 * SetAttributes expands them into one background, text and icon entry per state, and UpdateState
 * applies the entries for a target state, plays the matching transition motion and raises
 * StateChangedEvent. Explicit disposal unhooks events and releases the players, child views and
 * tooltip. Showing and hiding the tooltip on focus is skipped while ShowTooltip has pinned it, and
 * the selected-motion methods are empty hooks for subclasses.
 */
using System;
using Tizen.TV.Application.Window;
using System.Collections.Generic;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// The class for Button.
    /// </summary>
    /// <code>
    /// using Tizen.TV.NUI;
    /// 
    /// Button button = new Button();
    /// button.Text = "button";
    /// button.ClickedEvent += OnClickEvent;
    /// </code>
    public partial class Button : Control
    {
        /// <summary>
        /// The enlarge setting changes the BottomCenter tooltip offsets and the focus animations,
        /// so both are refreshed.
        /// </summary>
        protected override void OnEnlargeChanged(object sender, EventArgs e)
        {
            base.OnEnlargeChanged(sender, e);

            if (toolTip != null)
            {
                SetTooltipPosition(tooltipPosition);
            }

            if (EnlargeType == EnlargeType.All)
            {
                focusInAniPlayer.EnlargeUpdate(AccessibilityManager.Instance.Enlarge);
                focusOutAniPlayer.EnlargeUpdate(AccessibilityManager.Instance.Enlarge);
            }
        }

        /// <summary>
        /// Only explicit disposal releases the child views and players; the disposed flag makes a
        /// repeated call return at once.
        /// </summary>
        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            if (disposed) return;

            if (type == Tizen.NUI.DisposeTypes.Explicit)
            {
                // Handlers are removed first so window, direction and tap events stop reaching the
                // button while its children are released.
                this.AddedToWindow -= OnWindowConnection;
                this.UIDirectionChangedEvent -= OnUIDirectionChangedEvent;

                tapGestureDetector.Detected -= OnTapGestureDetected;
                tapGestureDetector.Detach(this);
                tapGestureDetector.Dispose();

                if (focusInAniPlayer != null)
                {
                    // Each player is cancelled and cleared before disposal, and its field is
                    // nulled so later null checks skip it.
                    focusInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    focusInAniPlayer.Clear();
                    focusInAniPlayer.Dispose();
                    focusInAniPlayer = null;
                }

                if (focusOutAniPlayer != null)
                {
                    focusOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    focusOutAniPlayer.Clear();
                    focusOutAniPlayer.Dispose();
                    focusOutAniPlayer = null;
                }

                if (dimInAniPlayer != null)
                {
                    dimInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    dimInAniPlayer.Clear();
                    dimInAniPlayer.Dispose();
                    dimInAniPlayer = null;
                }

                if (dimOutAniPlayer != null)
                {
                    dimOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                    dimOutAniPlayer.Clear();
                    dimOutAniPlayer.Dispose();
                    dimOutAniPlayer = null;
                }

                if (bgImage != null)
                {
                    this.Remove(bgImage);
                    bgImage.Dispose();
                    bgImage = null;
                }

                if (btnText != null)
                {
                    this.Remove(btnText);
                    btnText.Dispose();
                    btnText = null;
                }

                if (btnIcon != null)
                {
                    this.Remove(btnIcon);
                    btnIcon.Dispose();
                    btnIcon = null;
                }

                // Also removes the tooltip from the button's parent, since it is not a child of
                // the button.
                DisposeTooltip();
            }

            base.Dispose(type);
        }

        // Attributes
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.I($"[" + this.Name + "] enter into button  " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);

            // On the first update the attributes are kept, the per-state arrays filled, and text
            // and icon dimmed directly if the button starts disabled.
            if (this.attrs == null)
            {
                TNLog.I($"[" + this.Name + "] this.attrs == null");
                this.attrs = attrs;

                // Customized priority.
                SetAttributes(attrs as Button.Attributes);
                EnsureDim();
            }
            else
            {
                TNLog.I($"[" + this.Name + "] this.attrs != null");
                var oldAttrs = this.attrs as Button.Attributes;
                var newAttrs = attrs as Button.Attributes;
                // Later updates rebuild the arrays only when a Button.Attributes differs from the
                // stored one; the same object or a non-button attributes object leaves them as
                // they are.
                if (newAttrs != null && !(oldAttrs == newAttrs))
                {
                    SetAttributes(newAttrs);
                }
            }

            // Re-applies the current state's attributes. A state to itself has no entry in
            // stateActionTable, so no motion plays, but StateChangedEvent is still raised with
            // equal previous and current states.
            UpdateState(currentState);

            TNLog.I($"[" + this.Name + "] enter into button  " + global::System.Reflection.MethodBase.GetCurrentMethod().Name + " finished!");
        }

        /// <summary>
        /// currentState is set before any attributes are applied, because UpdateTextAttrsArry
        /// chooses auto-scroll from it. Each part is skipped when that state's array entry is null.
        /// </summary>
        protected virtual void UpdateState(States targetState)
        {
            TNLog.I($"[{this.Name}][{this.ID}] enter into " + global::System.Reflection.MethodBase.GetCurrentMethod().Name + "  targetState : " + targetState);

            States lastState = currentState;
            currentState = targetState;

            //Bg attributes
            if (bgAttrsArry[(int)targetState] != null)
            {
                var ba = bgAttrsArry[(int)targetState];
                if (ba != null)
                {
                    TNLog.I($"[" + this.Name + "]UpdateState BackgroundInfo  bgImage.ResourceUrl : " + bgImage.ResourceUrl);
                    ApplyAttributes(bgImage, ba);
                }
            }

            UpdateTextAttrsArry(targetState);

            //Icon attributes
            if (iconAttrsArry[(int)targetState] != null)
            {
                TNLog.I($"[" + this.Name + "] UpdateState IconAttr");
                var ia = iconAttrsArry[(int)targetState];
                if (ia != null)
                {
                    // The live icon URL and size, as set through IconURL and IconSize, are written
                    // into the attribute so ApplyAttributes keeps them instead of the style's
                    // values; a zero width or height is not copied.
                    if (btnIcon.ResourceUrl != null && btnIcon.ResourceUrl != "")
                    {
                        TNLog.I($"[" + this.Name + "] btnIcon.ResourceUrl  : " + btnIcon.ResourceUrl);
                        ia.ResourceURL = btnIcon.ResourceUrl;
                    }
                    if (btnIcon.Size != null && btnIcon.SizeHeight != 0.0f && btnIcon.SizeWidth != 0.0f)
                    {
                        TNLog.I($"[{this.Name}] btnIcon.SizeHeigh : {btnIcon.SizeHeight}, btnIcon.SizeWidth : {btnIcon.SizeWidth}");
                        ia.Size = new Tizen.NUI.Size(btnIcon.SizeWidth, btnIcon.SizeHeight, 0);
                    }

                    ApplyAttributes(btnIcon, ia);
                    btnIcon.PositionX = GetViewPositionX(btnIcon, btnIcon.PositionX);
                }
            }

            // Keeps the icon drawn above the background and text after the attributes are applied.
            btnIcon.RaiseToTop();
            PlayMotion(lastState, targetState);

            TNLog.I($"[" + this.Name + "] end button  "+ global::System.Reflection.MethodBase.GetCurrentMethod().Name + "!");

            TNLog.I($"[" + this.Name + "] StateChangedEvent before");
            Button.StatesChangeEventArgs eventArgs = new Button.StatesChangeEventArgs()
            {
                PreviousState = lastState,
                CurrentState = targetState
            };

            StatesChangeHandler(this, eventArgs);
            TNLog.I($"[" + this.Name + "] StateChangedEvent end!!");
        }

        /// <summary>
        /// Fills all five state slots, Normal through Selected. A per-state entry is used when
        /// present, otherwise the shared BGAttrs, TextAttrs or IconAttrs; these are the same
        /// objects, not copies, so UpdateState's writes change them. With null attrs every slot
        /// gets a fresh empty attribute object.
        /// </summary>
        protected void SetAttributes(Button.Attributes attrs)
        {
            TNLog.I($"[" + this.Name + "] enter into button SetAttribute");
            for (int i = 0; i < (int)Button.States.StateAll; i++)
            {
                bgAttrsArry[i] = new ImageAttributes();
                if (attrs != null)
                {
                    if (attrs.BGAttrsArry.Length > i && attrs.BGAttrsArry[i] != null)
                    {
                        bgAttrsArry[i] = attrs.BGAttrsArry[i];
                    }
                    else
                    {
                        // If BGAttrs is null as well, the slot stays null and UpdateState skips
                        // the background for that state.
                        bgAttrsArry[i] = attrs.BGAttrs;
                    }
                }
            }

            for (int i = 0; i < (int)Button.States.StateAll; i++)
            {
                textAttrsArry[i] = new TextAttributes();
                if (attrs != null)
                {
                    if (attrs.TextAttrsArry.Length > i && attrs.TextAttrsArry[i] != null)
                    {
                        textAttrsArry[i] = attrs.TextAttrsArry[i];
                    }
                    else
                    {
                        textAttrsArry[i] = attrs.TextAttrs;
                    }
                }
            }

            for (int i = 0; i < (int)Button.States.StateAll; i++)
            {
                iconAttrsArry[i] = new ImageAttributes();
                if (attrs != null)
                {
                    if (attrs.IconAttrsArry.Length > i && attrs.IconAttrsArry[i] != null)
                    {
                        iconAttrsArry[i] = attrs.IconAttrsArry[i];
                    }
                    else
                    {
                        iconAttrsArry[i] = attrs.IconAttrs;
                    }
                }
            }

            if (attrs != null && attrs.TooltipAttrs != null)
            {
                if (toolTip != null)
                {
                    // Tooltip attributes are applied only to a tooltip that already exists.
                    toolTip.Update(attrs.TooltipAttrs);
                    toolTip.RaiseToTop();
                }
            }

            // The gap keeps its previous value when the attributes leave it unset.
            if (attrs != null && attrs.TooltipGapToButton != null)
            {
                tooltipGapToBtn = (float)attrs.TooltipGapToButton;
                TNLog.I($"[{this.Name}] enter into button BottomCenter tooltipGapToBtn : {tooltipGapToBtn}");
            }

            if (toolTip != null)
            {
                SetTooltipPosition(tooltipPosition);
            }

            TNLog.I($"[" + this.Name + "] enter into button SetAttribute end");
        }

        /// <summary>
        /// OnKey calls this only for Enter on a focused button, before ClickedEvent is raised.
        /// </summary>
        protected virtual void OnEnterKey(States currentState)
        {
            TNLog.I($"[" + this.Name + "] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);
            AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);

            PlayPressFeedbackMotion();
        }

        /// <summary>
        /// Hides the tooltip on focus loss unless ShowTooltip has pinned it; HideTooltip clears the
        /// pin.
        /// </summary>
        protected void HideTooltips()
        {
            TNLog.I($"[" + this.Name + "] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Dont hide tooltip if already set show active.
            if (isShowTooltip) return;

            if (toolTip != null)
            {
                toolTip.Hide(true);
            }
        }

        /// <summary>
        /// Shows the tooltip on focus for tooltipDuration unless it is pinned and already showing.
        /// </summary>
        protected void ShowTooltips()
        {
            TNLog.I($"[" + this.Name + "] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Dont Show tooltip if already set show active.
            if (isShowTooltip) return;

            if (toolTip != null)
            {
                if (!isShowTooltip)
                {
                    toolTip.Show(tooltipDuration);
                }
            }

        }

        /// <summary>
        /// Cancels the focus-in player only while it is playing.
        /// </summary>
        protected void StopFocusInMotion(Tizen.NUI.Animation.EndActions action = Tizen.NUI.Animation.EndActions.Cancel)
        {
            if (focusInAniPlayer != null)
            {
                if (focusInAniPlayer.State == AnimationPlayer.States.Playing)
                {
                    focusInAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                }
            }
        }

        protected void StopFocusOutMotion(Tizen.NUI.Animation.EndActions action = Tizen.NUI.Animation.EndActions.Cancel)
        {
            if (focusOutAniPlayer != null)
            {
                if (focusOutAniPlayer.State == AnimationPlayer.States.Playing)
                {
                    focusOutAniPlayer.Stop(AnimationPlayer.EndActions.Cancel);
                }
            }
        }

        /// <summary>
        /// Applies the dim opacity at once, without animation, so a button that is disabled at its
        /// first attribute update starts dimmed; enabled buttons are left as they are.
        /// </summary>
        internal virtual void EnsureDim()
        {
            if (!isEnable)
            {
                btnIcon.Opacity = Constants.OPACITY_DIM;
                btnText.Opacity = Constants.OPACITY_DIM;
            }
        }

        /// <summary>
        /// Empty hooks for the Focused and Selected transitions, for subclasses that have a
        /// selected look.
        /// </summary>
        protected virtual void PlaySelectedInMotion()
        {
            TNLog.I($"[" + this.Name + "] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        protected virtual void StopSelectedMotion(Tizen.NUI.Animation.EndActions action = Tizen.NUI.Animation.EndActions.Cancel)
        {
        }

        protected virtual void PlaySelectedOutMotion()
        {
            TNLog.I($"[" + this.Name + "] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// The opposite dim player is cancelled first so dimming in and out never run together on
        /// the text and icon.
        /// </summary>
        protected virtual void PlayDimInMotion()
        {
            TNLog.I($"[" + this.Name + "] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);
            StopPlayer(dimOutAniPlayer);
            dimInAniPlayer.Play();
        }

        protected virtual void PlayDimOutMotion()
        {
            TNLog.I($"[" + this.Name + "] enter into button " + global::System.Reflection.MethodBase.GetCurrentMethod().Name);
            StopPlayer(dimInAniPlayer);
            dimOutAniPlayer.Play();
        }


    }
}
