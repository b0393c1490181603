/*
 * Shared base for pagination components that keeps a total step count and a current step and moves
 * between steps on Left and Right key presses. Each bindable property forwards changes to a
 * private setter; the step setters validate or wrap the value and then call the UpdatePageImages
 * or UpdateStep hooks, which derived classes override to redraw. With looping on, stepping past
 * either end wraps around and records the step left in previousStep; with looping off,
 * out-of-range steps are ignored.
 */
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.NUI.Binding;
using System.ComponentModel;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The base class for the Pagination component classes
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PaginationBase : Component
    {
        /// <summary>
        /// Creates a new instance of a PaginationBase.
        /// </summary>
        public PaginationBase()
        {
            // Both constructors subscribe the key handler, so every pagination reacts to Left and
            // Right.
            Initialize();
        }

        /// <summary>
        /// Creates a new instance of a PaginationBase with the preset name.
        /// </summary>
        /// <param name="preset">Default preset name</param>
        public PaginationBase(string preset) : base(preset)
        {
            Initialize();
        }

        /// <summary>
        /// Updates the layout of the Pagination.
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
        }

        /// <summary>
        /// The TotalStep property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty TotalStepProperty =
            BindableProperty.Create(nameof(TotalStep), typeof(int), typeof(PaginationBase), defaultValue: default(int), propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Routes the new value through privateTotalStep, which redraws the page images
                // only when the count changes.
                var component = (PaginationBase)bindable;
                component.privateTotalStep = (int)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var component = (PaginationBase)bindable;
                return component.privateTotalStep;
            });

        /// <summary>
        /// The CurrentStep property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CurrentStepProperty =
            BindableProperty.Create(nameof(CurrentStep), typeof(int), typeof(PaginationBase), defaultValue: default(int), propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Routes the new value through privateCurrentStep, where wrapping and range checks
                // happen.
                var component = (PaginationBase)bindable;
                component.privateCurrentStep = (int)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var component = (PaginationBase)bindable;
                return component.privateCurrentStep;
            });

        /// <summary>
        /// The EnableLooping property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty EnableLoopingProperty =
            BindableProperty.Create(nameof(EnableLooping), typeof(bool), typeof(PaginationBase), defaultValue: default(bool), propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Stores the looping flag in the backing property; the step setter itself reads
                // the public EnableLooping.
                var component = (PaginationBase)bindable;
                component.privateEnableLooping = (bool)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var component = (PaginationBase)bindable;
                return component.privateEnableLooping;
            });

        /// <summary>
        /// The DotSize property
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty DotSizeProperty =
            BindableProperty.Create(nameof(DotSize), typeof(UnitSize), typeof(PaginationBase), defaultValue: default(UnitSize), propertyChanged: (bindable, oldValue, newValue) =>
            {
                // Keeps the size in the backing property; drawing it is left to derived classes.
                var component = (PaginationBase)bindable;
                component.privateDotSize = (UnitSize)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var component = (PaginationBase)bindable;
                return component.privateDotSize;
            });

        /// <summary>
        /// Get or set the total step of Pagination <br/>
        /// Default is 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int TotalStep
        {
            get
            {
                return (int)GetValue(TotalStepProperty);
            }
            set
            {
                SetValue(TotalStepProperty, value);
            }
        }

        /// <summary>
        /// Get or set the current step of Pagination <br/>
        /// Default is 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int CurrentStep
        {
            get
            {
                return (int)GetValue(CurrentStepProperty);
            }
            set
            {
                SetValue(CurrentStepProperty, value);
            }
        }

        /// <summary>
        /// Get or set whether to make the Pagination to be looped. <br/>
        /// Default is false.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool EnableLooping
        {
            get
            {
                return (bool)GetValue(EnableLoopingProperty);
            }
            set
            {
                SetValue(EnableLoopingProperty, value);
            }
        }

        /// <summary>
        /// Get or set the UnitSize of Pagination.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public UnitSize DotSize
        {
            get
            {
                return (UnitSize)GetValue(DotSizeProperty);
            }
            set
            {
                SetValue(DotSizeProperty, value);
            }
        }

        /// <summary>
        /// A changed step count triggers UpdatePageImages; setting the same count does nothing.
        /// </summary>
        private int privateTotalStep
        {
            get
            {
                return totalStep;
            }
            set
            {
                if (totalStep == value)
                {
                    return;
                }
                totalStep = value;
                UpdatePageImages();
            }
        }

        /// <summary>
        /// Validates, wraps or rejects a step, then calls UpdateStep. With 5 steps and looping on,
        /// a value of -1 gives currentStep 4 and previousStep 0, and a value of 5 gives currentStep
        /// 0 and previousStep 4.
        /// </summary>
        private int privateCurrentStep
        {
            get
            {
                return currentStep;
            }
            set
            {
                // While previousStep is still -1 an equal value is not skipped, so the first
                // assignment always reaches UpdateStep.
                if (previousStep != -1 && currentStep == value)
                {
                    return;
                }

                if (EnableLooping)
                {
                    if (value < 0)
                    {
                        currentStep = totalStep - 1;
                        previousStep = 0;
                    }
                    else if (value >= totalStep)
                    {
                        currentStep = 0;
                        previousStep = totalStep - 1;
                    }
                    else
                    {
                        currentStep = value;
                    }
                }
                else
                {
                    // Without looping, a value below 0 or at or above totalStep returns before
                    // UpdateStep, so the current step and the display stay as they were.
                    if (value < 0 || value >= totalStep)
                    {
                        return;
                    }
                    currentStep = value;
                }
                UpdateStep();
            }
        }

        private bool privateEnableLooping { get; set; } = false;
        /// <summary>
        /// Starts at -1, meaning no wrap has recorded a previous step yet; the wrap branches set it
        /// to the step being left.
        /// </summary>
        internal int previousStep = -1;
        private UnitSize privateDotSize { get; set; }

        private int totalStep = 0;
        private int currentStep = 0;

        /// <summary>
        /// Method to be called when the view is disposed. Derived class needs to implement the disposing logic
        /// Inside of this method, objects to be disposed should be decided according to the given DisposeTypes.
        /// </summary>
        /// <param name="type">DisposeTypes</param>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            // The key handler is removed only on explicit disposal.
            if (type == DisposeTypes.Explicit)
            {
                //Event
                KeyEvent -= OnKeyEvent;
            }

            base.Dispose(type);
        }

        private void Initialize()
        {
            KeyEvent += OnKeyEvent;
        }

        /// <summary>
        /// Handles key-down events only; Left and Right go through the public CurrentStep, so the
        /// looping and range rules apply, and return true to consume the key.
        /// </summary>
        private bool OnKeyEvent(object o, View.KeyEventArgs e)
        {
            switch (e.Key.State)
            {
                case Key.StateType.Down:
                    break;
                default:
                    return false;
            }

            if (e.Key.KeyPressedName == "Left")
            {
                CurrentStep--;
                return true;
            }
            else if (e.Key.KeyPressedName == "Right")
            {
                CurrentStep++;
                return true;
            }
            return false;
        }

        /// <summary>
        /// No-op hooks: the total-step setter calls UpdatePageImages and the current-step setter
        /// calls UpdateStep for derived classes to redraw.
        /// </summary>
        internal virtual void UpdatePageImages() { }
        internal virtual void UpdateStep() { }

        /// <summary>
        /// Returns true only for steps from 0 to totalStep - 1; with totalStep 0 every step is
        /// rejected.
        /// </summary>
        internal bool CheckStepValue(int step)
        {
            if (step < 0 || step >= totalStep)
            {
                return false;
            }
            return true;
        }
    }
}
