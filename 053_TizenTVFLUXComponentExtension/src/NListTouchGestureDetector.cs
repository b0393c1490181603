/*
 * Routes touch, single-tap and long-press input on list item components to three events. The
 * constructor builds one tap detector limited to one tap and one long-press detector, and every
 * attached component shares them. Attach switches off the component's own touch, tap and
 * long-press input entries, hooks the component to both detectors and to its TouchEvent, and
 * Detach removes those hooks. The handlers forward an event only when the sender or the detected
 * view is a Component, and they pass that component on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.NUI.UIComponents;
using Tizen.TV.FLUX.Component.Extension.Interop;

namespace Tizen.TV.FLUX.Component.Extension {
    /// <summary>
	/// List 전용. List 아이템에서 TouchEvent, TapEvent 등이 잘 동작하도록 하기 위해 제작.
	/// </summary>
	internal class NListTouchGestureDetector
    {
        #region DetectedEventCallback

        public delegate void DetectedGestureEventCallback(Component component, EventArgs eventArgs);

        public delegate bool DetectedTouchEventCallback(Component component,
            View.TouchEventArgs eventArgs);

        #endregion

        #region Attributes

        private readonly TapGestureDetector tapGestureDetector;
        private readonly LongPressGestureDetector longPressGestureDetector;

        #endregion

        #region Events

        public event DetectedTouchEventCallback TouchDetected;
        public event DetectedGestureEventCallback TapDetected;
        public event DetectedGestureEventCallback LongPressDetected;

        #endregion


        #region Constructor

        public NListTouchGestureDetector()
        {
            tapGestureDetector = new TapGestureDetector();
            // Limits detection to single taps; OnTapGestureDetector also checks that NumberOfTaps
            // is 1 before it raises TapDetected.
            tapGestureDetector.SetMaximumTapsRequired(1);
            tapGestureDetector.Detected += OnTapGestureDetector;

            longPressGestureDetector = new LongPressGestureDetector();
            longPressGestureDetector.Detected += OnLongPressGestureDetector;
        }

        #endregion
        #region Methods
        public void Attach(Component component)
        {
            if (component == null)
            {
                return;
            }

            // Disables the component's own Touch, Tap and TouchLongPress input entries, which
            // leaves these gestures to the detectors attached below.
            component.InputEnabler["Touch"] = false;
            component.InputEnabler["Tap"] = false;
            component.InputEnabler["TouchLongPress"] = false;

            tapGestureDetector.Attach(component);
			longPressGestureDetector.Attach(component);

			// Keeps touch events coming to the component after the touch leaves its bounds; Detach
			// sets this back to false.
			component.GrabTouchAfterLeave = true;
            component.TouchEvent += OnTouched;
        }

        /// <summary>
        /// Returns false, which leaves the touch unconsumed, when nothing listens or the source is
        /// not a Component; otherwise the listener's return value decides.
        /// </summary>
        private bool OnTouched(object source, View.TouchEventArgs e)
        {
            if (TouchDetected == null)
            {
                return false;
            }

            if (source is not Component component)
            {
                return false;
            }

            return TouchDetected.Invoke(component, e);
        }

        /// <summary>
        /// Reverses the hooks made by Attach, but does not switch the InputEnabler entries back on.
        /// </summary>
        public void Detach(Component component)
        {
            if (component == null)
            {
                return;
            }

            component.GrabTouchAfterLeave = false;
            tapGestureDetector?.Detach(component);
            longPressGestureDetector.Detach(component);
            component.TouchEvent -= OnTouched;
        }

        #endregion

        #region Event handlers

        private void OnTapGestureDetector(object source, TapGestureDetector.DetectedEventArgs e)
        {
            if (e.TapGesture.NumberOfTaps == 1 && e.View is Component component)
            {
                TapDetected.Invoke(component, e);
            }
        }

        private void OnLongPressGestureDetector(object source, LongPressGestureDetector.DetectedEventArgs e)
        {
            if (e.View is Component component)
            {
                LongPressDetected.Invoke(component, e);
            }
        }

        #endregion
    }

}
