using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The bar, handle and tooltip of a slider, moved by steps between its minimum and maximum value: the
    /// track spans the slider, the indicator runs from its start to the current value, the preload bar to the
    /// preloaded value, and the handle sits at the handle value (the current value, unless the handle is moved apart
    /// while in edit).</summary>
    public class Slider : Component
    {
        public class ValueChangedArgs : EventArgs
        {
            /// <summary>The value now.</summary>
            public int CurrentValue;

            /// <summary>Where a drag of the handle is.</summary>
            public PanGestureState.DragAndDropMode DragAndDropMode;

            /// <summary>Whether a touch changed the value.</summary>
            public bool IsTouchEvent;
        }

        private int minValue;
        private int maxValue = 100;
        private int currentValue;
        private int preloadValue;
        private int handleValue;
        private int step = 1;

        internal SliderBar track = new SliderBar();
        internal SliderBar preload = new SliderBar();
        internal SliderBar indicator = new SliderBar();
        internal ImageBox handle = new ImageBox();
        private readonly TextBox titleLeft = new TextBox();
        private readonly TextBox titleRight = new TextBox();
        private readonly ImageBox plusIndicator = new ImageBox();
        private readonly ImageBox minusIndicator = new ImageBox();

        public Slider()
        {
            handle.Focusable = false;
            titleLeft.Focusable = false;
            titleRight.Focusable = false;
            Add(track);
            Add(preload);
            Add(indicator);
            Add(handle);
            Add(titleLeft);
            Add(titleRight);
            Add(minusIndicator);
            Add(plusIndicator);
            TitleFrontVisibility = false;
            TitleBackVisibility = false;
            PlusIndicatorVisibility = false;
            MinusIndicatorVisibility = false;
        }

        /// <summary>Raised when the current value changes.</summary>
        public event EventHandler<ValueChangedArgs> ValueChangedEvent;

        /// <summary>Raised when the slider is pressed.</summary>
        public event EventHandler PressEvent;

        /// <summary>Raised when the handle value changes.</summary>
        public event EventHandler<int> HandleValueChangedEvent;

        /// <summary>The value tooltip over the handle (none unless set).</summary>
        internal Tooltip Tooltip { get; set; }

        /// <summary>The preset key of the track.</summary>
        public string TrackPreset { get; set; }

        /// <summary>The preset key of the indicator.</summary>
        public string IndicatorPreset { get; set; }

        /// <summary>Whether the handle moves apart from the current value (until it is scrolled back or the
        /// value taken).</summary>
        internal bool IsInEdit { get; set; }

        public int MinValue
        {
            get => minValue;
            set
            {
                minValue = value;
                UpdateLayout();
            }
        }

        public int MaxValue
        {
            get => maxValue;
            set
            {
                maxValue = value;
                UpdateLayout();
            }
        }

        /// <summary>The value, kept between the minimum and the maximum; the handle follows it when not in edit.</summary>
        public int CurrentValue
        {
            get => currentValue;
            set
            {
                int clamped = Clamp(value);
                if (clamped == currentValue)
                {
                    return;
                }
                currentValue = clamped;
                if (!IsInEdit)
                {
                    HandleValue = clamped;
                }
                UpdateLayout();
                ValueChangedEvent?.Invoke(this, new ValueChangedArgs { CurrentValue = currentValue });
            }
        }

        /// <summary>The value loaded ahead (the preload bar's end).</summary>
        public int PreloadValue
        {
            get => preloadValue;
            set
            {
                preloadValue = Clamp(value);
                UpdateLayout();
            }
        }

        /// <summary>The value at the handle.</summary>
        public int HandleValue
        {
            get => handleValue;
            set
            {
                int clamped = Clamp(value);
                if (clamped == handleValue)
                {
                    return;
                }
                handleValue = clamped;
                UpdateLayout();
                HandleValueChangedEvent?.Invoke(this, handleValue);
            }
        }

        /// <summary>The change of one step.</summary>
        public int Step
        {
            get => step;
            set => step = value;
        }

        /// <summary>The size of the handle, in units.</summary>
        public UnitSize HandleUnitSize
        {
            get => handle.UnitSize;
            set
            {
                handle.UnitSize = value;
                UpdateLayout();
            }
        }

        public bool TitleFrontVisibility
        {
            get => titleLeft.Visibility;
            set => SetVisible(titleLeft, value);
        }

        public bool TitleBackVisibility
        {
            get => titleRight.Visibility;
            set => SetVisible(titleRight, value);
        }

        /// <summary>The title before the bar.</summary>
        public string TitleLeft
        {
            get => titleLeft.Text;
            set => titleLeft.Text = value;
        }

        /// <summary>The title after the bar.</summary>
        public string TitleRight
        {
            get => titleRight.Text;
            set => titleRight.Text = value;
        }

        public bool PlusIndicatorVisibility
        {
            get => plusIndicator.Visibility;
            set => SetVisible(plusIndicator, value);
        }

        public bool MinusIndicatorVisibility
        {
            get => minusIndicator.Visibility;
            set => SetVisible(minusIndicator, value);
        }

        public string PlusIndicatorResourceURL
        {
            get => plusIndicator.ResourceUrl;
            set => plusIndicator.ResourceUrl = value;
        }

        public string MinusIndicatorResourceURL
        {
            get => minusIndicator.ResourceUrl;
            set => minusIndicator.ResourceUrl = value;
        }

        /// <summary>The current value takes the handle's value.</summary>
        internal void ScrollIndicatorToHandle()
        {
            CurrentValue = handleValue;
        }

        /// <summary>The handle goes back to the current value.</summary>
        internal void ScrollHandleToIndicator()
        {
            HandleValue = currentValue;
        }

        /// <summary>The OK key presses the slider.</summary>
        internal override bool OnKeyEvent(object sender, View.KeyEventArgs e)
        {
            if (e?.Key != null && e.Key.State == Key.StateType.Down && e.Key.KeyPressedName == "Return")
            {
                PressEvent?.Invoke(this, EventArgs.Empty);
                return true;
            }
            return base.OnKeyEvent(sender, e);
        }

        /// <summary>Places the bars and the handle for the values.</summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
            float width = SizeWidth;
            float height = SizeHeight;
            float handleWidth = handle.SizeWidth;
            float barHeight = Math.Max(1, height / 4);
            float barY = (height - barHeight) / 2;
            bool rtl = UIDirection == UIDirection.RTL;

            PlaceBar(track, 0, width, barY, barHeight, rtl, width);
            PlaceBar(preload, 0, width * Fraction(preloadValue), barY, barHeight, rtl, width);
            PlaceBar(indicator, 0, width * Fraction(currentValue), barY, barHeight, rtl, width);

            float handleX = width * Fraction(handleValue) - handleWidth / 2;
            handle.PositionX = rtl ? width - handleX - handleWidth : handleX;
            handle.PositionY = (height - handle.SizeHeight) / 2;
            if (Tooltip != null)
            {
                Tooltip.PositionX = handle.PositionX + (handleWidth - Tooltip.SizeWidth) / 2;
                Tooltip.UpdateLayout();
            }
        }

        private static void PlaceBar(SliderBar bar, float start, float length, float y, float height, bool rtl, float width)
        {
            bar.SizeWidth = Math.Max(0, length);
            bar.SizeHeight = height;
            bar.PositionX = rtl ? width - start - bar.SizeWidth : start;
            bar.PositionY = y;
        }

        /// <summary>Where a value sits between the minimum (0) and the maximum (1).</summary>
        private float Fraction(int value)
        {
            return maxValue > minValue ? (float)(Clamp(value) - minValue) / (maxValue - minValue) : 0;
        }

        private int Clamp(int value)
        {
            return Math.Max(minValue, Math.Min(maxValue, value));
        }

        private static void SetVisible(View view, bool visible)
        {
            if (visible)
            {
                view.Show();
            }
            else
            {
                view.Hide();
            }
        }
    }
}
