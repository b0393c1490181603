using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The work the sliders (horizontal, vertical, playback) share on their preset's parts: the value moved a step
    /// within its limits, the titles' texts, visibility and properties, the arrows' visibility, properties and press
    /// motion, the value tooltip (shown while the slider has the focus, its arrow towards the handle, the sides
    /// mirrored right to left), the focus taken when the bar is pressed.
    /// </summary>
    internal class SliderUtility : IDisposable
    {
        private SliderPresetBase sliderPreset;
        private Component slider;

        internal SliderUtility(SliderPresetBase sliderPreset, Component slider)
        {
            this.sliderPreset = sliderPreset;
            this.slider = slider;
            UpdateTooltipPositionType();
        }

        public void Dispose()
        {
            sliderPreset = null;
            slider = null;
        }

        /// <summary>Lowers a value by a step, not below the minimum; answers whether it moved.</summary>
        internal bool ReduceCurrentValue(ref int value, int minValue, int step)
        {
            if (value <= minValue)
            {
                return false;
            }
            value = Math.Max(value - step, minValue);
            return true;
        }

        /// <summary>Raises a value by a step, not above the maximum; answers whether it moved.</summary>
        internal bool IncreaseCurrentValue(ref int value, int maxValue, int step)
        {
            if (value >= maxValue)
            {
                return false;
            }
            value = Math.Min(value + step, maxValue);
            return true;
        }

        internal void SetTitleFront(string text)
        {
            if (sliderPreset != null)
            {
                sliderPreset.TitleFront.Text = text;
                UpdateRootLayout();
            }
        }

        internal void SetTitleBack(string text)
        {
            if (sliderPreset != null)
            {
                sliderPreset.TitleBack.Text = text;
                UpdateRootLayout();
            }
        }

        internal void SetTitleFrontVisibility(bool visible)
        {
            SetVisibility(sliderPreset?.TitleFront, visible);
        }

        internal void SetTitleBackVisibility(bool visible)
        {
            SetVisibility(sliderPreset?.TitleBack, visible);
        }

        internal void SetTitleFrontPropertyMap(Dictionary<string, object> value)
        {
            Component.SetPropertyToPart(sliderPreset?.TitleFront, value);
        }

        internal void SetTitleBackPropertyMap(Dictionary<string, object> value)
        {
            Component.SetPropertyToPart(sliderPreset?.TitleBack, value);
        }

        /// <summary>The plus arrow is the back one (after the bar), the minus arrow the front one.</summary>
        internal void SetPlusIndicatorPropertyMap(Dictionary<string, object> value)
        {
            Component.SetPropertyToPart(sliderPreset?.IndicatorBack, value);
        }

        internal void SetMinusIndicatorPropertyMap(Dictionary<string, object> value)
        {
            Component.SetPropertyToPart(sliderPreset?.IndicatorFront, value);
        }

        internal void ChangePlusIndicatorVisibility(bool visible)
        {
            SetVisibility(sliderPreset?.IndicatorBack, visible);
        }

        internal void ChangeMinusIndicatorVisibility(bool visible)
        {
            SetVisibility(sliderPreset?.IndicatorFront, visible);
        }

        internal void SetTooltipPropertyMap(Dictionary<string, object> value)
        {
            Component.SetPropertyToPart(sliderPreset?.Tooltip, value);
        }

        /// <summary>Puts the tooltip on a side of the handle.</summary>
        internal void SetTooltipPositionType(SliderPresetBase.TooltipPositionTypes positionType)
        {
            if (sliderPreset == null)
            {
                return;
            }
            sliderPreset.tooltipPositionType = positionType;
            UpdateTooltipPositionType();
        }

        /// <summary>Points the tooltip's arrow at the handle from the tooltip's side (left and right mirrored right to left).</summary>
        internal void UpdateTooltipPositionType()
        {
            Tooltip tooltip = sliderPreset?.Tooltip;
            if (tooltip == null)
            {
                return;
            }
            SliderPresetBase.TooltipPositionTypes side = sliderPreset.tooltipPositionType;
            if (slider != null && slider.UIDirection == UIDirection.RTL)
            {
                if (side == SliderPresetBase.TooltipPositionTypes.Left)
                {
                    side = SliderPresetBase.TooltipPositionTypes.Right;
                }
                else if (side == SliderPresetBase.TooltipPositionTypes.Right)
                {
                    side = SliderPresetBase.TooltipPositionTypes.Left;
                }
            }
            switch (side)
            {
                case SliderPresetBase.TooltipPositionTypes.Top:
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.BottomCenter;
                    break;
                case SliderPresetBase.TooltipPositionTypes.Bottom:
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.TopCenter;
                    break;
                case SliderPresetBase.TooltipPositionTypes.Left:
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.RightCenter;
                    break;
                case SliderPresetBase.TooltipPositionTypes.Right:
                    tooltip.ArrowPosition = Tooltip.ArrowImagePosition.LeftCenter;
                    break;
            }
        }

        /// <summary>The tooltip shows while the slider has the focus.</summary>
        internal void OnFocusGained()
        {
            sliderPreset?.Tooltip?.Show();
        }

        internal void OnFocusLost()
        {
            sliderPreset?.Tooltip?.Hide();
        }

        /// <summary>A press on the bar gives the slider the focus.</summary>
        internal void OnSliderPressEvent()
        {
            if (slider != null && !slider.IsFocused)
            {
                FocusManager.Instance.SetCurrentFocusView(slider);
            }
        }

        /// <summary>Shows the press of the arrow that moves the value: the minus one when towards the minimum, else the plus one.</summary>
        internal void DoAnimation(bool towardsMinimum)
        {
            TouchableArrow arrow = towardsMinimum ? sliderPreset?.IndicatorFrontObj : sliderPreset?.IndicatorBackObj;
            if (arrow != null)
            {
                arrow.State.UpdateState(StateUtility.Pressed, true);
                arrow.State.UpdateState(StateUtility.Pressed, false);
            }
        }

        private void SetVisibility(View part, bool visible)
        {
            if (part == null)
            {
                return;
            }
            if (visible)
            {
                part.Show();
            }
            else
            {
                part.Hide();
            }
            UpdateRootLayout();
        }

        private void UpdateRootLayout()
        {
            sliderPreset?.RootLayout?.UpdateLayout();
        }
    }
}
