/*
 * A step indicator shows a pagination area with an arrow and a text box on each side, all taken
 * from a StepIndicatorPresetBase preset that Initialize checks in the constructor. Public
 * properties go through bindable properties whose change callbacks call private setters, which
 * write to the backing fields or directly into the preset's parts. TotalStep must be set before
 * CurrentStep, because a step set through CurrentStep is accepted only when it lies between 0 and
 * totalStep - 1. When AutoStepEnabled is on, arrow executes and Left/Right key presses move
 * CurrentStep, and each accepted change is pushed into the pagination and then shows or hides the
 * arrow and text on each side. The UI direction decides the arrow rotations, the text alignment
 * and which way the Left and Right keys step.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// StepIndicator class.
    ///
    /// @code
    /// StepIndicator stepIndicator = new StepIndicator();
    /// stepIndicator.TotalStep = 10;
    /// stepIndicator.CurrentStep = 5;
    /// @endcode
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    public class StepIndicator : Component
    {
        /// <summary>
        /// Backing value for AutoStepEnabled; the bindable property's change callback writes it and
        /// the property's last delegate reads it.
        /// </summary>
        private bool privateAutoStepEnabled { get; set; } = true;
        /// <summary>
        /// Index of the shown step, kept in 0..totalStep-1 by privateCurrentStep;
        /// UpdateComponentArea may replace it with the pagination's own value.
        /// </summary>
        private int currentStep = 0;
        /// <summary>
        /// Number of steps; only privateTotalStep writes it.
        /// </summary>
        private int totalStep = 0;
        /// <summary>
        /// Typed view of the base preset, set by Initialize and cleared in Dispose; the arrows,
        /// texts, pagination and root layout are all reached through it.
        /// </summary>
        private StepIndicatorPresetBase stepIndicatorPreset = null;

        /// <summary>
        /// Create StepIndicator.
        /// </summary>
        /// <param name="preset">A preset name.</param>
        /// <since_tizen> 9 </since_tizen>
        public StepIndicator(string preset = "C_StepIndicator_01") : base(preset)
        {
            // Runs after the base constructor has resolved preset, and throws if that preset is
            // not a StepIndicatorPresetBase or lacks any of its five required parts.
            Initialize();
        }

        #region Properties

        /// <summary>
        /// This property gives information about total step.\n
        /// the default value of TotalStep is 0.\n
        /// so you should set when you want to adjust Totalstep.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public int TotalStep
        {
            get => (int)GetValue(TotalStepProperty);
            // Goes through SetValue, so the change callback runs privateTotalStep, which rebuilds
            // the pagination.
            set => SetValue(TotalStepProperty, value);
        }

        /// <summary>
        /// This property gives information about current step.\n
        /// the default value of CurrentStep is 0.\n
        /// So you should set when you want to adjust CurrentStep.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public int CurrentStep
        {
            get => (int)GetValue(CurrentStepProperty);
            // privateCurrentStep ignores a value outside 0..TotalStep-1 or equal to the current
            // one; with TotalStep 10, setting 12 leaves the shown step unchanged.
            set => SetValue(CurrentStepProperty, value);
        }

        /// <summary>
        /// This property gives information about the NextText.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public string NextText
        {
            get => (string)GetValue(NextTextProperty);
            set => SetValue(NextTextProperty, value);
        }

        /// <summary>
        /// This property gives information about the PreviousText.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public string PreviousText
        {
            get => (string)GetValue(PreviousTextProperty);
            set => SetValue(PreviousTextProperty, value);
        }

        /// <summary>
        /// This property gives information about the ArrowPadding inherit from StepIndicatorPresetDefault\n
        /// You can set prefect arrow pad for your custom design when you don't want to use default design
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Padding ArrowPadding
        {
            set
            {
                // The value becomes the padding of the preset's root layout, not of the arrows
                // themselves.
                SetValue(ArrowPaddingProperty, value);
            }
        }

        /// <summary>
        /// This property gives information about the RootLayout Align inherit from StepIndicatorPresetDefault.\n
        /// You can set prefect rootLayout Align for your custom design when you don't want to use default design.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Aligns RootLayoutAlign
        {
            set
            {
                SetValue(RootLayoutAlignProperty, value);
            }
        }

        /// <summary>
        /// This property gives information about the  LeftText Property,\n
        /// it sutiable of set the property inherit from TextBox and LayoutItem.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> TextLProperty
        {
            set
            {
                SetValue(TextLPropertyProperty, value);
            }
        }

        /// <summary>
        /// This property gives information about the RightText Property,\n
        /// it sutiable of set the property inherit from TextBox and LayoutItem.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public Dictionary<string, object> TextRProperty
        {
            set
            {
                SetValue(TextRPropertyProperty, value);
            }
        }

        /// <summary>
        /// This property gives information about whether the arrows pressed can automatice the step.\n
        /// the default value of AutoStepEnabled is true.\n
        /// You can both set AutoStepEnabled and connect function have FocusChanged event to custom the step by yourself.
        /// @code stepIndicator.AutoStepEnabled = false;
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public bool AutoStepEnabled
        {
            get => (bool)GetValue(AutoStepEnabledProperty);
            // When false, arrow executes and Left/Right keys no longer move the step, and arrow
            // and text visibility stops updating, which leaves stepping to the caller.
            set => SetValue(AutoStepEnabledProperty, value);
        }
        #endregion Properties

        #region PublicMethod





       
        /// <summary>
        /// This function gives information about hoe many step have to skip.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public void SkipSteps(int startIndex, int range = 1)
        {
            // Only the StepIndicatorComponentArea01 pagination supports skipping; with any other
            // pagination type the call does nothing.
            var pagination = stepIndicatorPreset.pagination as StepIndicatorComponentArea01;
            if (pagination != null)
            {
                // startIndex and range are passed on without checks here; SetSkipSteps decides
                // what they mean.
                pagination.SetSkipSteps(startIndex, range);
            }
        }

       
        #endregion PublicMethod

        #region PrivateProperties


        private int privateTotalStep
        {
            get => totalStep;
            set
            {
                // An unchanged count returns before the pagination is rebuilt.
                if (totalStep == value)
                    return;

                totalStep = value;

                // preset
                UpdateComponentArea();
                // Visibility is updated after UpdateComponentArea, so it uses the currentStep read
                // back from the pagination.
                UpdateArrowTextVisibility();
            }
        }

        private int privateCurrentStep
        {
            get => currentStep;
            set
            {
                // Accepts only a different step in 0..totalStep-1; with totalStep 0 no value
                // passes, so a CurrentStep set before TotalStep is dropped, and a left move from
                // step 0 to -1 is ignored.
                if (currentStep != value && value > -1 && value < totalStep)
                {
                    currentStep = value;
                    // The pagination is told first, then the arrows and texts are updated for the
                    // new position.
                    UpdateCurrentStep();
                    UpdateArrowTextVisibility();
                }
            }
        }





        private string privateNextText
        {
            // NextText is stored in the preset's TextR box rather than in a field, so reading it
            // returns whatever that box currently holds.
            get => stepIndicatorPreset.TextR.Text;
            set => stepIndicatorPreset.TextR.Text = value;
        }





        private string privatePreviousText
        {
            // PreviousText likewise lives in the TextL box.
            get => stepIndicatorPreset.TextL.Text;
            set => stepIndicatorPreset.TextL.Text = value;
        }



        private Padding privateArrowPadding
        {
            set
            {
                stepIndicatorPreset.RootLayout.LayoutParam.Padding = value;
            }
        }

        private Aligns privateRootLayoutAlign
        {
            set
            {
                stepIndicatorPreset.RootLayout.LayoutParam.Align = value;
            }
        }



        private Dictionary<string, object> privateTextLProperty
        {
            set
            {
                // A null map is ignored; otherwise a copy is filtered, so the caller's dictionary
                // keeps its keys.
                if (value == null)
                    return;

                if (stepIndicatorPreset.TextL != null)
                {
                    value = new Dictionary<string, object>(value);
                    // Iterates a snapshot because keys are removed from the dictionary inside the
                    // loop.
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        // Keys that TextL reports it cannot change are dropped; for example,
                        // {text, k} with k refused becomes {text} before SetProperty.
                        if (stepIndicatorPreset.TextL.CanBeChanged(item.Key) == false)
                            value.Remove(item.Key);
                    }
                    stepIndicatorPreset.TextL.SetProperty(value);
                }
            }
        }

        private Dictionary<string, object> privateTextRProperty
        {
            set
            {
                if (value == null)
                    return;

                // Same filtering as privateTextLProperty, checked against TextR.
                if (stepIndicatorPreset.TextR != null)
                {
                    value = new Dictionary<string, object>(value);
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        if (stepIndicatorPreset.TextR.CanBeChanged(item.Key) == false)
                            value.Remove(item.Key);
                    }
                    stepIndicatorPreset.TextR.SetProperty(value);
                }
            }
        }


        #endregion PrivateProperties

        #region ProtectedMethod
        /// <summary>
        /// Called by Component when layout is updated.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public override void UpdateLayout()
        {
            // Only defers to Component; the stepping code calls UpdateLayout itself after changing
            // parts.
            base.UpdateLayout();
        }
        #endregion ProtectedMethod



        #region private method

        private void UpdateArrowOrientation()
        {
            // In LTR the left arrow stays unrotated and the right arrow is turned 180 degrees
            // about the Z axis; RTL swaps the two rotations.
            if (UIDirection == UIDirection.LTR)
            {

                stepIndicatorPreset.ArrowL.Orientation = new Rotation(new Radian(new Degree(0f)), PositionAxis.Z);
                stepIndicatorPreset.ArrowR.Orientation = new Rotation(new Radian(new Degree(180f)), PositionAxis.Z);

            }
            else
            {
                stepIndicatorPreset.ArrowL.Orientation = new Rotation(new Radian(new Degree(180f)), PositionAxis.Z);
                stepIndicatorPreset.ArrowR.Orientation = new Rotation(new Radian(new Degree(0f)), PositionAxis.Z);
            }
        }

        private void UpdateTextLRAlign()
        {
            // Logs the system direction and the control's direction before the alignment is
            // chosen.
            FluxLogger.InfoP($"SystemProperty.Instance.UIDirection:{FluxLogger.EnumToString(SystemProperty.Instance.UIDirection)}, UIDirection:{FluxLogger.EnumToString(UIDirection)}");
            // When the original settings are kept, TextL aligns to the start of its box and TextR
            // to the end; otherwise both alignments are flipped.
            if (Utility.NeedKeepOriginalSettings(UIDirection))
            {
                stepIndicatorPreset.TextL.HorizontalAlign = HorizontalAlignment.Begin;
                stepIndicatorPreset.TextR.HorizontalAlign = HorizontalAlignment.End;
            }
            else
            {
                stepIndicatorPreset.TextL.HorizontalAlign = HorizontalAlignment.End;
                stepIndicatorPreset.TextR.HorizontalAlign = HorizontalAlignment.Begin;
            }
        }

        internal override void UIDirectionChanged(object sender, FluxView.DirectionChangedEventArgs e)
        {
            // Rotations and alignments are refreshed before the base handler runs.
            UpdateArrowOrientation();
            UpdateTextLRAlign();
            base.UIDirectionChanged(sender, e);
        }

        /// <since_tizen> 9 </since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
                return;

            if (type == DisposeTypes.Explicit)
            {
                // Handlers hooked in Initialize are removed only on explicit disposal; the preset
                // is still reachable here because it is cleared after base.Dispose.
                KeyEvent -= OnKeyEvent;
                stepIndicatorPreset.ArrowL.Execute -= OnLeftArrowExecute;
                stepIndicatorPreset.ArrowR.Execute -= OnRightArrowExecute;
            }

            base.Dispose(type);
            stepIndicatorPreset = null;
        }

        private void Initialize()
        {
            // A preset that is null or is not a StepIndicatorPresetBase fails here, and the
            // message names the preset.
            stepIndicatorPreset = preset as StepIndicatorPresetBase;
            if (stepIndicatorPreset == null)
            {
                throw new global::System.ArgumentNullException($"preset was wrong : {preset}");
            }

            // All five parts are used directly elsewhere without null checks, so a preset missing
            // any of them is rejected at this point.
            if (stepIndicatorPreset.pagination == null || stepIndicatorPreset.ArrowL == null ||
                stepIndicatorPreset.ArrowR == null || stepIndicatorPreset.TextL == null
                || stepIndicatorPreset.TextR == null)
            {
                throw new global::System.ArgumentNullException($"pagination or ArrowL or ArrowR or TextR or TextL  was wrong ");
            }

            // The control itself ignores hover; each arrow below is opened to touch, tap and hover
            // input.
            InputEnabler["Hover"] = false;
            // Key presses go to OnKeyEvent, and arrow executes go to the two step handlers.
            KeyEvent += OnKeyEvent;
            stepIndicatorPreset.ArrowL.Execute += OnLeftArrowExecute;
            stepIndicatorPreset.ArrowL.InputEnabler["Touch"] = true;
            stepIndicatorPreset.ArrowL.InputEnabler["Tap"] = true;
            stepIndicatorPreset.ArrowL.InputEnabler["Hover"] = true;
            stepIndicatorPreset.ArrowR.Execute += OnRightArrowExecute;
            stepIndicatorPreset.ArrowR.InputEnabler["Touch"] = true;
            stepIndicatorPreset.ArrowR.InputEnabler["Tap"] = true;
            stepIndicatorPreset.ArrowR.InputEnabler["Hover"] = true;


            //---preset---

            UpdateArrowOrientation();
            // Orientation and alignment are set here once for the starting direction;
            // UIDirectionChanged sets both again later.
            UpdateTextLRAlign();
        }

        /// <summary>
        /// The right arrow always steps forward and the left arrow back, whatever the direction,
        /// unlike the keys in OnKeyEvent.
        /// </summary>
        private void OnRightArrowExecute(object sender, ExecuteEventArgs e)
        {
            if (AutoStepEnabled == false)
                return;

            // At the last step privateCurrentStep rejects the increment, so nothing changes.
            CurrentStep++;

        }

        private void OnLeftArrowExecute(object sender, ExecuteEventArgs e)
        {
            if (AutoStepEnabled == false)
                return;

            // At step 0 the decrement to -1 is rejected in the same way.
            CurrentStep--;

        }

        private bool OnKeyEvent(object o, View.KeyEventArgs e)
        {
            // With auto stepping off, the key is reported as unhandled.
            if (AutoStepEnabled == false)
                return false;

            // Only key-down events step; key releases fall through unhandled.
            if (e.Key.State != Key.StateType.Down)
                return false;

            // Left steps back in LTR and forward in RTL, and Right does the reverse; both are
            // reported handled even when the step is at an end and does not move.
            if (e.Key.KeyPressedName == "Left")
            {
                if (UIDirection == UIDirection.LTR)
                {
                    CurrentStep--;
                }
                else
                {
                    CurrentStep++;
                }
                return true;
            }
            else if (e.Key.KeyPressedName == "Right")
            {
                if (UIDirection == UIDirection.LTR)
                {
                    CurrentStep++;
                }
                else
                {
                    CurrentStep--;
                }
                return true;
            }
            // Any other key is not consumed.
            return false;
        }

        private void UpdateComponentArea()
        {
            // The pagination takes the new count and lays itself out first; its CurrentStep is
            // then copied into currentStep, which skips the range check in privateCurrentStep.
            stepIndicatorPreset.pagination.TotalStep = totalStep;
            stepIndicatorPreset.pagination.UpdateLayout();
            currentStep = stepIndicatorPreset.pagination.CurrentStep;
            UpdateLayout();
            // Writes the read-back value to the pagination again after this control's own layout
            // pass.
            UpdateCurrentStep();
        }

        private void UpdateCurrentStep()
        {
            stepIndicatorPreset.pagination.CurrentStep = currentStep;
        }

        private void UpdateArrowTextVisibility()
        {
            // With auto stepping off, visibility is left to the caller and no layout pass runs
            // here.
            if (AutoStepEnabled == false)
                return;

            // At step 0 the left side is hidden, and the right side too when there is a single
            // step; for example, totalStep 1 with currentStep 0 hides both.
            if (currentStep == 0)
            {
                HideTextAndArrow(stepIndicatorPreset.ArrowL, stepIndicatorPreset.TextL);
                if (totalStep == 1)
                {
                    HideTextAndArrow(stepIndicatorPreset.ArrowR, stepIndicatorPreset.TextR);
                }
                else
                {
                    ShowTextAndArrow(stepIndicatorPreset.ArrowR, stepIndicatorPreset.TextR);
                }
            }
            else if (currentStep == totalStep - 1)
            {
                // On the last of several steps only the left arrow and text stay visible; for
                // example, totalStep 5 with currentStep 4.
                HideTextAndArrow(stepIndicatorPreset.ArrowR, stepIndicatorPreset.TextR);

                if (totalStep > 1)
                {
                    ShowTextAndArrow(stepIndicatorPreset.ArrowL, stepIndicatorPreset.TextL);
                }
            }
            else
            {
                // A middle step shows both sides.
                ShowTextAndArrow(stepIndicatorPreset.ArrowR, stepIndicatorPreset.TextR);
                ShowTextAndArrow(stepIndicatorPreset.ArrowL, stepIndicatorPreset.TextL);
            }

            // A layout pass follows every visibility update.
            UpdateLayout();
        }

        private void ShowTextAndArrow(FrameImageBox Arrow, TextBox Text)
        {

            // Null parts are skipped, although Initialize has already required all four.
            if (Arrow != null)
            {
                Arrow.Show();
            }

            if (Text != null)
            {
                Text.Show();
            }

        }

        /// <summary>
        /// Hides each part that is not null, mirroring ShowTextAndArrow.
        /// </summary>
        private void HideTextAndArrow(FrameImageBox Arrow, TextBox Text)
        {
            if (Arrow != null)
            {
                Arrow.Hide();
            }

            if (Text != null)
            {
                Text.Hide();
            }
        }

        #endregion private method


        #region BindableProperty
        /// <summary>
        /// Identifies the TotalStep bindable property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TotalStepProperty = BindableProperty.Create(nameof(TotalStep), typeof(int), typeof(StepIndicator), 0, BindingMode.OneWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            // The change callback passes the new count to privateTotalStep; the last delegate
            // returns the backing field as the property's value.
            StepIndicator to = (bindable as StepIndicator);
            to.privateTotalStep = (int)newValue;
        }, null, null, (BindableObject bindable) =>
        {
            StepIndicator to = (bindable as StepIndicator);
            return to.privateTotalStep;
        });

        /// <summary>
        /// Identifies the CurrentStep bindable property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentStepProperty = BindableProperty.Create(nameof(CurrentStep), typeof(int), typeof(StepIndicator), 0, BindingMode.OneWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            // Range checks happen in privateCurrentStep, not here; the last delegate returns
            // currentStep.
            StepIndicator to = (bindable as StepIndicator);
            to.privateCurrentStep = (int)newValue;
        }, null, null, (BindableObject bindable) =>
        {
            StepIndicator to = (bindable as StepIndicator);
            return to.privateCurrentStep;
        });

        /// <summary>
        /// Identifies the NextText bindable property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty NextTextProperty = BindableProperty.Create(nameof(NextText), typeof(string), typeof(StepIndicator), null, BindingMode.OneWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            // The text is written directly into TextR, and the last delegate reads it back from
            // that box.
            StepIndicator to = (bindable as StepIndicator);
            to.privateNextText = (string)newValue;
        }, null, null, (BindableObject bindable) =>
        {
            StepIndicator to = (bindable as StepIndicator);
            return to.privateNextText;
        });

        /// <summary>
        /// Identifies the PreviousText bindable property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PreviousTextProperty = BindableProperty.Create(nameof(PreviousText), typeof(string), typeof(StepIndicator), null, BindingMode.OneWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            StepIndicator to = (bindable as StepIndicator);
            to.privatePreviousText = (string)newValue;
        }, null, null, (BindableObject bindable) =>
        {
            StepIndicator to = (bindable as StepIndicator);
            return to.privatePreviousText;
        });

        /// <summary>
        /// Identifies the ArrowPadding bindable property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ArrowPaddingProperty = BindableProperty.Create(nameof(ArrowPadding), typeof(Padding), typeof(StepIndicator), default(Padding), BindingMode.OneWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            StepIndicator to = (bindable as StepIndicator);
            to.privateArrowPadding = (Padding)newValue;
        }, null);

        /// <summary>
        /// Identifies the RootLayoutAlign bindable property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutAlignProperty = BindableProperty.Create(nameof(RootLayoutAlign), typeof(Aligns), typeof(StepIndicator), default(Aligns), BindingMode.OneWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            StepIndicator to = (bindable as StepIndicator);
            to.privateRootLayoutAlign = (Aligns)newValue;
        }, null);

        /// <summary>
        /// Identifies the TextLProperty bindable property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextLPropertyProperty = BindableProperty.Create(nameof(TextLProperty), typeof(Dictionary<string, object>), typeof(StepIndicator), null, BindingMode.OneWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            StepIndicator to = (bindable as StepIndicator);
            to.privateTextLProperty = (Dictionary<string, object>)newValue;
        }, null);

        /// <summary>
        /// Identifies the TextRProperty bindable property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TextRPropertyProperty = BindableProperty.Create(nameof(TextRProperty), typeof(Dictionary<string, object>), typeof(StepIndicator), null, BindingMode.OneWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            StepIndicator to = (bindable as StepIndicator);
            to.privateTextRProperty = (Dictionary<string, object>)newValue;
        }, null);

        /// <summary>
        /// Identifies the AutoStepEnabled bindable property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AutoStepEnabledProperty = BindableProperty.Create(nameof(AutoStepEnabled), typeof(bool), typeof(StepIndicator), false, BindingMode.OneWay, null, (BindableObject bindable, object oldValue, object newValue) =>
        {
            // The callback stores the value in privateAutoStepEnabled, and the last delegate
            // returns that field.
            StepIndicator to = (bindable as StepIndicator);
            to.privateAutoStepEnabled = (bool)newValue;
        }, null, null, (BindableObject bindable) =>
        {
            StepIndicator to = (bindable as StepIndicator);
            return to.privateAutoStepEnabled;
        });

        #endregion BindableProperty








    }
}
