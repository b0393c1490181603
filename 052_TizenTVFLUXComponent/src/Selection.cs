/*
 * Implements a check/uncheck surface control on top of FrameImageBox, driven by the Checked
 * bindable property, the Enter key and state-machine transitions. Setting Checked goes through
 * privateChecked, which stores the value in the base, plays the matching frame animation and
 * raises StateChangeEvent only when the value differs from the last one reported. The preset must
 * be a SelectionPresetBase, because PlayChecked and PlayUnchecked let it set up the frames before
 * playing. preChecked is shared state that keeps repeated assignments of the same value from
 * raising the event twice.
 */
using System;
using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;
using Tizen.TV.FLUX;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// 객체의 상태를 선택 하거나 해지하는 서피스 컴포넌트입니다.<br/>
    /// FrameImageBox 기능을 확장하여 서피스로 구성되며, 이미지 소스와 이미지의 특정 Frame 을 사용할 수 있어 각 객체의 선택, 해지 UI 상태를 표현합니다.<br/>
    /// If various Surface UI states are needed, refer to the [FrameImageBox component](guide_FLUX_Base_FrameImageBox.md) and use it by deriving it into a custom control.
    /// ```cs
    /// private Selection selection;
    /// 
    /// public Page()
    /// {
    ///     selection = new Selection()
    ///     {
    ///         Checked = true
    ///     };
    ///  
    ///     Add(selection);
    /// }
    /// ```
    /// </summary>
    /// <since_tizen> 8 </since_tizen>
    public abstract class Selection : FrameImageBox
    {
        /// <summary>
        /// Initializes a new instance of the Selection class.
        /// </summary>
        /// <since_tizen> 8 </since_tizen>
        protected Selection(string preset = "C_CheckBox_01", string name = null) : base(preset, name)
        {
            // Visibility defaults to true through Initialize's optional parameter.
            Initialize();
        }

        /// <summary>
        /// 인자 있는 Initializes a new instance of the Selection class.
        /// </summary>
        /// <since_tizen> 8 </since_tizen>
        protected Selection(string preset = "C_CheckBox_01", bool visibility = true, string name = null) : base(preset, name)
        {
            Initialize(visibility);
        }
        private void Initialize(bool isVisible = true)
        {
            SetVisible(isVisible);

            // preset here is the value the base constructor stored, so the cast only works once
            // base(preset, name) has run.
            selectionPresetBase = preset as SelectionPresetBase;
            // A preset that is not a SelectionPresetBase fails here, before any key or state
            // handler is attached.
            if (selectionPresetBase == null) { throw new ArgumentNullException("preset was wrong : " + preset); }

            KeyEvent += OnKeyEvent;
            // Registering for every state lets SelectionAction see each transition and decide for
            // itself whether the checked flag changed.
            State.AddStateAction(StateUtility.StateAll, SelectionAction);
        }

        /// <summary>
        /// 체크 상태가 변경되면 호출되는 이벤트 핸들러입니다.
        /// </summary>
        public event EventHandler<StateChangeEventArgs> StateChangeEvent
        {
            add
            {
                this.stateChangeHandler += value;
            }
            remove
            {
                this.stateChangeHandler -= value;
            }
        }

        /// <summary>
        /// 해당 서피스 컴포넌트에서 사용하는 이미지 파일의 폴더경로를 활용할 수 있는 기능입니다. 
        /// </summary>
        public string ResourceURL
        {
            get
            {
                return (string)GetValue(ResourceURLProperty);
            }
            set
            {
                SetValue(ResourceURLProperty, value);
            }
        }

        /// <summary>
        /// 해당 컴포넌트의 체크 여부를 판단 하는 기능입니다.<br/>
        /// 값이 변경되면 체크 또는 해지 애니메이션을 재생하고 상태 변경 이벤트를 발생시킵니다.
        /// </summary>
        public bool Checked
        {
            get
            {
                return (bool)GetValue(CheckedProperty);
            }
            set
            {
                SetValue(CheckedProperty, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ResourceURLProperty =
            BindableProperty.Create(nameof(ResourceURL), typeof(string), typeof(Selection), default(string),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    Selection selection = (Selection)bindable;
                    // Forwarding to privateResourceURL makes a new folder reset the frame
                    // position.
                    selection.privateResourceURL = (string)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    Selection selection = (Selection)bindable;
                    // Reads the current FolderPath, so the property's default reflects whatever
                    // folder the base already holds.
                    return selection.privateResourceURL;
                });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CheckedProperty =
            BindableProperty.Create(nameof(Checked), typeof(bool), typeof(Selection), default(bool),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    Selection selection = (Selection)bindable;
                    // Every Checked change reaches here, whether it came from code, binding or
                    // OnKeyEvent, and then plays the animation and raises the event.
                    selection.privateChecked = (bool)newValue;
                },
                defaultValueCreator: (bindable) =>
                {
                    Selection selection = (Selection)bindable;
                    return selection.privateChecked;
                });

        private string privateResourceURL
        {
            get
            {
                return FolderPath;
            }
            set
            {
                // An unchanged folder returns early, so the current frame is not moved.
                if (FolderPath == value) return;
                else
                {
                    FolderPath = value;
                    // After a folder change the view jumps to the last frame instead of replaying
                    // from the start.
                    CurrentFrameIndex = LastFrameIndex;
                }
            }
        }
        private bool privateChecked
        {
            get
            {
                return base.Checked;
            }
            set
            {
                base.Checked = value;
                // Animation runs before the event, so handlers see a control that has already
                // started moving to its new state.
                PlayAnimation();
                AddStateChangeEvent();
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (disposed) return;

            // KeyEvent is only detached on explicit disposal; the disposed flag makes repeat calls
            // return at once.
            if (type == DisposeTypes.Explicit)
            {
                KeyEvent -= OnKeyEvent;
            }

            base.Dispose(type);
        }

        private void PlayAnimation()
        {

            // The choice comes from the state controller's checked flag, not from the value just
            // assigned to base.Checked.
            if (State.stateController.IsCheckedState)
            {
                PlayChecked();
            }
            else
            {
                PlayUnchecked();
            }
        }

        private void SelectionAction(string from, string to)
        {
            bool isFromChecked = from.Contains(StateUtility.Checked);
            bool isToChecked = to.Contains(StateUtility.Checked);
            FluxLogger.DebugP("Component : is called ownerType %s1 ,  Current : %s2 , toState : %s3",
                    9999999L, 9999999L, 9999999L, 9999999L, 9999999L,
                    this?.GetType()?.Name, from, to);

            // Only a change in the Checked part of the state name plays an animation. For example,
            // going from checked to checked-and-focused plays nothing, while going from unchecked
            // to checked plays PlayChecked.
            if (!isFromChecked && isToChecked)
            {
                PlayChecked();
            }
            else if (isFromChecked && !isToChecked)
            {
                PlayUnchecked();
            }
        }

        private void PlayChecked()
        {
            // Any running animation is stopped at its final frame first, so the preset sets its
            // frames on a stopped box before Play restarts it.
            Stop(EndActions.StopFinal);
            selectionPresetBase.SetChecked(this);
            Play();
        }

        private void PlayUnchecked()
        {
            Stop(EndActions.StopFinal);
            selectionPresetBase.SetUnChecked(this);
            Play();
        }

        private bool OnKeyEvent(object o, KeyEventArgs e)
        {
            switch (e.Key.State)
            {
                case Key.StateType.Down:
                    // Only a key-down of Return or keypad Enter toggles the control. Key-up events
                    // and other keys return false so they are passed on.
                    if (e.Key.KeyPressedName == "Return" || e.Key.KeyPressedName == "KP_Enter")
                    {
                        if (!Disabled)
                        {
                            AudioFeedback.Instance.Play(AudioFeedback.Pattern.Select);
                            Checked = !Checked;
                        }
                        // The Enter press is consumed even when Disabled; it just gives no sound
                        // and no toggle.
                        return true;
                    }
                    break;
                default:
                    break;
            }

            return false;
        }
        
        
        /// <summary>
        /// 이벤트 인자 데이터 입니다.
        /// </summary>
        public class StateChangeEventArgs : EventArgs
        {
            public EventTypes EventType;
            public bool CheckState;

            public StateChangeEventArgs(Selection control)
            {
                // The constructor fills CheckState but leaves EventType at its default, so callers
                // set EventType themselves.
                CheckState = control.Checked;
            }
        }

        /// <summary>
        /// 이벤트 타입 리스트입니다.
        /// </summary>
        public enum EventTypes
        {
            /// <summary>
            /// 체크 상태가 변경되었을 경우
            /// </summary>
            CheckStateChanged
        }

        private void AddStateChangeEvent()
        {
            // preChecked starts false. Setting Checked to true raises the event and stores true;
            // setting true again finds them equal and raises nothing.
            if (preChecked != Checked)
            {
                if (stateChangeHandler != null)
                {
                    StateChangeEventArgs args = new StateChangeEventArgs(this);
                    args.EventType = EventTypes.CheckStateChanged;
                    
                    args.CheckState = Checked;

                    stateChangeHandler(this, args);
                }
                // preChecked is updated even with no subscriber, so a handler added later is not
                // told about earlier changes.
                preChecked = Checked;
            }
        }
        
        
        private SelectionPresetBase selectionPresetBase;
        /// <summary>
        /// Filled only through the StateChangeEvent add/remove accessors and invoked from
        /// AddStateChangeEvent.
        /// </summary>
        private EventHandler<StateChangeEventArgs> stateChangeHandler = null;
        private bool preChecked = false;
    }
}
