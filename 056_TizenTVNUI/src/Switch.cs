/*
 * Implements a two-state on/off switch control that shows one image per state and plays a frame
 * animation when the state changes. Each constructor builds an image view, a non-looping
 * FrameAnimation attached to it and a tap detector, and a single tap while enabled toggles
 * CurrentState. Style attributes arrive through OnUpdate and are kept in switchAttr, from which
 * UpdateAttributes applies frame rate, state and resting image without animating. Once the
 * attributes hold a state, setting CurrentState goes through UpdateOnOff, which swaps the image
 * set, restarts the animation and then raises StateChangeEvent. Disabling the switch dims it and
 * makes the CurrentState setter ignore new values.
 */
namespace Tizen.TV.NUI
{
using global::System;

using global::System.Collections.Generic;

using Tizen.TV.NUI.GUIBuilder;
using Tizen.TV.NUI;

/// <summary>
/// Switch class.
/// Depending on the attributes, it resumes the various states of the switch.
/// </summary>
/// <since_tizen> 3 </since_tizen>
   public class Switch :Control
    {
        /// <summary>
        /// The state the control currently shows. switchAttr.CurrentState holds the requested state
        /// and is compared against this field to detect a change.
        /// </summary>
        private OnOffStates currentState ;
        private Tizen.NUI.TapGestureDetector tapGestrueDector ;
        private FrameAnimation frameAni = null;
        private Tizen.NUI.BaseComponents.ImageView imageView = null;
        /// <summary>
        /// Attributes from the last OnUpdate, or null if that argument was not a Switch.Attributes.
        /// The CurrentState setter writes each new value into this same object.
        /// </summary>
        private Attributes switchAttr = null;
        private bool isEnable = true;

        /// <summary>
        /// Represents the event state of the Switch.
        /// </summary>
        public enum OnOffStates
        {
           OffState,
           OnState
        };

        /// <summary>
        /// SwitchEvent class.
        /// </summary>
        public class SwitchEvent : EventArgs
        {
            /// <summary>
            /// OnOffState.
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
             public OnOffStates OnOffState;
        };

        /// <param name="sender">sender.</param>
        /// <param name="e">SwitchEvent.</param>
        /// <returns>void</returns>
        /// <since_tizen> 3 </since_tizen>
        public delegate void SwitchEventHandler(object sender, SwitchEvent e);

        /// <summary>
        /// StateChangeEvent
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public event SwitchEventHandler StateChangeEvent
        {
          add
          {
              StateChangeHandler += value;
          }
          remove
          {
              StateChangeHandler -= value;
          }
        }
         /// <summary>
         /// Backing event for StateChangeEvent. It is invoked only from the CurrentState setter,
         /// after UpdateOnOff reports a real change.
         /// </summary>
         private event SwitchEventHandler StateChangeHandler = null;

         /// <summary>
        /// Get or set the current OnOffState of the Switch.
        /// </summary>
        /// <code>
        /// public Switch.OnOffStates CurrentState { get ; set; }
        /// <example>
        /// </code>
        /// Switch playSwitch = new Switch();
        /// playSwitch.CurrentState = Switch.OnOffStates.OnState;
        /// <code>
        /// </code>
        /// </example>
        /// <since_tizen> 3 </since_tizen>
        public OnOffStates CurrentState
        {
          get
          {
              return currentState;
          }
          set
          {
              TNLog.I("CurrentState is called!" + value.ToString());
              // A disabled switch ignores every assignment, including ones made from code, not
              // only taps.
              if(IsEnable)
              {
                    // There are three paths. With no attributes the field is set directly. With no
                    // state in the attributes the value is applied quietly through
                    // UpdateAttributes. Only otherwise does the change animate and raise the
                    // event.
                    if (switchAttr == null)
                    {
                        currentState = value;
                    }
                    else if (switchAttr.CurrentState == null)
                    {
                        // This is the first state stored in the attributes, so there is no earlier
                        // one to animate from. UpdateAttributes copies it and shows the last image
                        // of the matching array, and no event is raised.
                        switchAttr.CurrentState = value;
                        UpdateAttributes();
                    }
                    else
                    {
                        switchAttr.CurrentState = value;
                        // UpdateOnOff returns false when the value equals the current state, so
                        // assigning the same state twice raises the event only once.
                        if (UpdateOnOff())
                        {
                            if (StateChangeHandler != null)
                            {
                                // The event argument carries the new state in its OnOffState.
                                StateChangeHandler(this, new SwitchEvent() { OnOffState = currentState });
                            }
                        }
                    }
              }
          }
        }

        /// <summary>
        /// The set value of StateEnlargeEnable.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public bool StateEnlargeEnable
        {
            get;
            set;
        }

        /// <summary>
        /// Attributes class.
        /// </summary>
        public class Attributes : Control.Attributes
        {
            /// <summary>
            /// Represents the set of images indicating On State of the Switch.
            /// </summary>
            public string[] OnImageArray = null;

            /// <summary>
            /// Represents the set of images indicating Off State of the Switch.
            /// </summary>
            public string[] OffImageArray = null;

            /// <summary>
            /// The Frame per Second.
            /// </summary>
            public int? FPS = null;

            /// <summary>
            /// Get or set the current OnOffState of the Switch.
            /// </summary>
            public OnOffStates? CurrentState = null;
            /// <summary>
            /// Constructor.
            /// </summary>
            public Attributes()
            {
            }

            /// <summary>
            /// Copy constructor.
            /// </summary>
            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }

                FPS = attrs.FPS;
                // Clone gives the copy its own array, so later replacing entries in the source
                // array does not change this copy. The strings themselves are shared.
                OnImageArray = attrs.OnImageArray?.Clone() as string[];
                OffImageArray = attrs.OffImageArray?.Clone() as string[];
                CurrentState = attrs.CurrentState;
            }

            /// <summary>
            /// Create Attributes class object with attrs of this class.
            /// </summary>
            public override Control.Attributes Clone()
            {
                // Returning the derived type means a clone of a Switch attribute set keeps its
                // image arrays, FPS and state.
                return new Attributes(this);
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
         public Switch(Attributes attr = null) : base(attr,"Switch")
        {
            TNLog.I("Initalize Switch by Attributes!");
            // Initialize creates imageView and frameAni, which UpdateAttributes and UpdateOnOff
            // dereference without checks. They must therefore exist before any attribute update
            // reaches them.
            Initialize();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Switch(string style) : base(style,"Switch")
        {
            TNLog.I("Initalize Switch by style!");
            Initialize();
        }

        private static Switch CreateInstance()
        {
            return new Switch();
        }

        /// <summary>
        /// Static constructor.
        /// </summary>
        static Switch()
        {
        }

        /// <summary>
        /// Dispose.
        /// Release the native resources.
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
         protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            // Native children are released only on explicit disposal. The tap handler is unhooked
            // before the detector is disposed, so the detector no longer calls into this switch.
            if(type == Tizen.NUI.DisposeTypes.Explicit)
            {
                frameAni.Stop();
                frameAni.Detach();

                frameAni = null;

                if (imageView != null)
                {
                    this.Remove(imageView);
                    imageView.Dispose();
                    imageView = null;
                }

                tapGestrueDector.Detected -= OnTapGestrueDetected;
                tapGestrueDector.Dispose();
                tapGestrueDector = null;
            }

            base.Dispose(type);
        }

       /// <summary>
        ///OnUpdate
        /// </summary>
        /// <param name="attrs">attrs.</param>
        /// <since_tizen> 3 </since_tizen>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            TNLog.I("OnUpdate!");
            // A non-Switch attribute object yields null here, and UpdateAttributes then does
            // nothing.
            switchAttr = attrs as Attributes;
            UpdateAttributes();
        }

        private void UpdateAttributes()
        {
            if (switchAttr == null)
            {
                return;
            }
            // The frame rate is written only when one is given and it differs from the animation's
            // current rate.
            if (switchAttr.FPS != null && switchAttr.FPS != frameAni.FPS)
            {
                frameAni.FPS = (int)switchAttr.FPS;
            }
            if (switchAttr.CurrentState != null && switchAttr.CurrentState != currentState)
            {
                // Unlike UpdateOnOff, this copies the state without stopping or playing the
                // animation and without raising StateChangeEvent.
                currentState = (OnOffStates)switchAttr.CurrentState;
            }
            // The resting image is the last entry of the array for the current state. For
            // OnImageArray {"a","b","c"}, Length - 1 = 2 selects "c". frameAni.ImageArray is not
            // set here, so animation frames are chosen only in UpdateOnOff.
            if (switchAttr.OnImageArray != null && switchAttr.OnImageArray.Length >=1 && currentState == OnOffStates.OnState)
            {
                imageView.SetImage(switchAttr.OnImageArray[switchAttr.OnImageArray.Length - 1]);
            }
            if (switchAttr.OffImageArray != null && switchAttr.OffImageArray.Length >=1 && currentState == OnOffStates.OffState)
            {
                imageView.SetImage(switchAttr.OffImageArray[switchAttr.OffImageArray.Length - 1]);
            }
        }

        private void Initialize()
        {
            imageView = new Tizen.NUI.BaseComponents.ImageView()
            {
                WidthResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent,
                HeightResizePolicy = Tizen.NUI.ResizePolicyType.FillToParent,
                ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft,
                PivotPoint = Tizen.NUI.PivotPoint.TopLeft,
                PositionUsesPivotPoint = true
            };
            this.Add(imageView);

            frameAni = new FrameAnimation();
            // Looping is off so each state change plays its frame sequence once rather than
            // repeating.
            frameAni.Looping = false;
            frameAni.Attach (imageView);
            tapGestrueDector = new Tizen.NUI.TapGestureDetector();
            // The detector is attached to the switch itself, so taps on the control are what
            // toggle it.
            tapGestrueDector.Attach(this);
            tapGestrueDector.Detected += OnTapGestrueDetected;
        }

        /// <summary>
        /// To enable state  on and off
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        public bool IsEnable
        {
            get
            {
               return isEnable;
            }

            set
            {
                isEnable = value;
                if(isEnable == false)
                {
                    // 0.4 marks the disabled look. Enabling sets opacity back to 1, replacing any
                    // other opacity given to the control.
                    Opacity = 0.4f;
                }
                else
                {
                    Opacity = 1f;
                }
            }
        }

        private  void OnTapGestrueDetected(object source, Tizen.NUI.TapGestureDetector.DetectedEventArgs e)
        {
            Tizen.NUI.TapGesture tapGesture = e.TapGesture;
            // NumberOfTaps is unsigned, hence 1u. Multi-tap gestures do not toggle the switch.
            if (1u == tapGesture.NumberOfTaps)
            {
                if(isEnable == true)
                {
                   // This goes through the public setter, so a tap follows the same path as code:
                   // it animates and raises StateChangeEvent once the attributes hold a state.
                   CurrentState = (currentState == OnOffStates.OnState ? OnOffStates.OffState : OnOffStates.OnState);
                }
            }
        }

        private void RunStateChange()
        {
            if (frameAni != null)
            {
                // Stop comes before Play so a change made while the previous sequence runs starts
                // the new sequence afresh.
                frameAni.Stop();
                frameAni.Play();
            }
        }

        private Boolean UpdateOnOff()
        {
            TNLog.I(" [------enter into switch UpdateOnOff ------]" + currentState.ToString() + " -> " + switchAttr.CurrentState.ToString());
            // The array for the new state is expected to be set and non-empty, since its last
            // element is indexed directly below.
            if (switchAttr.CurrentState !=null && currentState != switchAttr.CurrentState)
            {
                // The running animation is stopped before its ImageArray is replaced. The final
                // frame is shown at once, and RunStateChange then plays the new sequence.
                frameAni.Stop();
                currentState = (OnOffStates)switchAttr.CurrentState;
                if (currentState == OnOffStates.OnState)
                {
                    imageView.SetImage(switchAttr.OnImageArray[switchAttr.OnImageArray.Length - 1]);
                    frameAni.ImageArray = switchAttr.OnImageArray;
                }
                else if (currentState  == OnOffStates.OffState)
                {
                    imageView.SetImage(switchAttr.OffImageArray[switchAttr.OffImageArray.Length - 1]);
                    frameAni.ImageArray = switchAttr.OffImageArray;
                }
                RunStateChange();
                return true;
            }

            return false;
        }
    }
}
