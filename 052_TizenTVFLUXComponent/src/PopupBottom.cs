/*
 * Shows a popup anchored at the bottom of the screen and sizes its preset's child elements
 * according to the preset name. UpdateLayout first clamps the component to its max/min size. It
 * then dispatches on the exact preset name to one of three sizing routines and finishes with the
 * base layout pass. The basic preset gives the Custom area whatever height is left after padding,
 * title, message, buttons and gaps. The small and extra-large presets instead cap the Message and
 * Custom maximum heights. ButtonsAreaOff is a bindable flag whose change callback stores it and
 * shows or hides the button layout.
 */
using System;
using Tizen;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// popup acts as a dialog window on bottom where basic elements are provided by presets.
    /// </summary>
    public class PopupBottom : PopupBase
    {
        /// <summary>
        /// Constructor of Popup class.
        /// </summary>
        /// <param name="preset">The preset name of popup to be created.</param>
        public PopupBottom(string preset = "P_PopupBasicBottom_01") : base(preset)
        {
            Initialize();
        }

        /// <inheritdoc/>
        protected override void Dispose(NUI.DisposeTypes type)
        {
            // Skips the base disposal entirely when this instance is already marked as disposed.
            if (disposed)
            {
                return;
            }
            if (type == NUI.DisposeTypes.Explicit)
            {
            }
            base.Dispose(type);
        }

        /// <summary> Return popup can not ho Button or not
        /// </summary>
        public bool ButtonsAreaOff
        {
            get
            {
                // Reads the value through the bindable property, so before any set it comes from
                // the default value creator, which returns the backing field.
                return (bool)GetValue(ButtonsAreaOffProperty);
            }
            set
            {
                SetValue(ButtonsAreaOffProperty, value);
            }
        }

        /// <summary>
        /// Receives values from the bindable property's change callback. The field is always
        /// updated, but the button layout is shown or hidden only when the preset has one; with no
        /// button layout the flag is just remembered.
        /// </summary>
        private bool privateButtonsAreaOff
        {
            get
            {
                return buttonsAreaOff;
            }
            set
            {
                buttonsAreaOff = value;
                // Without a button layout in the preset there is nothing to toggle.
                if (popupBasePreset.ButtonLayout != null)
                {
                    if (buttonsAreaOff)
                    {
                        popupBasePreset.ButtonLayout.Hide();
                    }
                    else
                    {
                        popupBasePreset.ButtonLayout.Show();
                    }
                }
            }
        }

        /// @cond
        internal override void UpdateRootLayoutSize()
        {
            Layout rootLayout = popupBasePreset.RootLayout;
            if (rootLayout != null)
            {
                FluxLogger.InfoP("presetName = %s1, w = %d1, h = %d2", (int)SizeWidth, (int)SizeHeight, 9999999L, 9999999L, 9999999L, presetName);
                // Large and extra-large presets use the shared large-style sizing.
                // "P_PopupExLarge" does not start with "P_PopupLarge", so both prefixes are
                // tested.
                if (presetName.StartsWith("P_PopupLarge") || presetName.StartsWith("P_PopupExLarge"))
                {
                    UpdateRootLayoutSizeForLargeStylePopup();
                }
                else
                {
                    // Other presets keep the root layout exactly as wide as the popup itself.
                    rootLayout.SizeWidth = SizeWidth;
                    if (presetName.StartsWith("P_PopupSmall"))
                    {
                        // Small presets also re-lay out their info area after the width change.
                        popupBasePreset.InfoArea.UpdateLayout();
                    }
                }
                // The root layout is recomputed after either sizing branch.
                rootLayout.UpdateLayout();
            }
        }

        internal override int GetRootLayoutMinHeight()
        {
            // Extra-large presets take their minimum height from the preset's root layout rather
            // than from the base rule.
            if (presetName.StartsWith("P_PopupExLarge"))
            {
                return popupBasePreset.RootLayout.MinimumUnitSize.Height;
            }
            return base.GetRootLayoutMinHeight();
        }

        internal override int GetRootLayoutMaxHeight()
        {
            // Same rule as the minimum: extra-large presets report the root layout's own maximum
            // height.
            if (presetName.StartsWith("P_PopupExLarge"))
            {
                return popupBasePreset.RootLayout.MaximumUnitSize.Height;
            }
            return base.GetRootLayoutMaxHeight();
        }

        private void Initialize()
        {
        }

        /// @endcond

        /// <inheritdoc/>
        public override void UpdateLayout()
        {
            // Clamping first means every sizing routine below sees the final UnitSizeHeight.
            AdjustComponentSizeByMaxMinSize();

            // Exact name matches, so any other preset name skips straight to the base layout.
            if (presetName == "P_PopupBasicBottom_01")
            {
                UpdateBasicBottom01ElementProperty();
            }
            else if (presetName == "P_PopupSmallBottom_01")
            {
                UpdateSmallBottom01ElementProperty();
            }
            else if (presetName == "P_PopupExLargeBottom_01" || presetName == "P_PopupExLargeBottom_02")
            {
                UpdateExLargeBottomElementProperty();
            }

            base.UpdateLayout();
        }

        private void UpdateBasicBottom01ElementProperty()
        {
            int gap = 0;
            // Starts from the popup's full height and subtracts each present element plus one gap
            // per element. For example, with height 100, padding 4 and 4, gap 2, title 10, message
            // 20 and buttons 15, the result is 100-8-12-22-17 = 41, which becomes the Custom
            // height.
            int height = UnitSizeHeight;

            // get gap of layout
            // (Internal elements and the anchors has the same goups.
            Layout rootLayout = GetElement("FlexV") as Layout;
            if (rootLayout != null)
            {
                // A root layout that already has a fixed height needs no computed Custom height,
                // so only the base layout runs here. UpdateLayout still calls base.UpdateLayout
                // afterwards.
                if (rootLayout.UnitSizeHeight > 0)
                {
                    base.UpdateLayout();
                    return;
                }
                gap = rootLayout.LayoutParam.ItemGap;
                height = height - rootLayout.LayoutParam.Padding.Top - rootLayout.LayoutParam.Padding.Bottom;
                FluxLogger.InfoP("custom.H gap = %d1 rootLayout.LayoutParam.Padding.Top = %d2", gap, rootLayout.LayoutParam.Padding.Top);
            }
            if (popupBasePreset.Title != null)
            {
                height = height - popupBasePreset.Title.UnitSizeHeight - gap;
            }

            if (popupBasePreset.Message != null)
            {
                // A message with null or empty text takes no space, so neither its height nor a
                // gap is subtracted.
                if (!string.IsNullOrEmpty(popupBasePreset.Message.Text))
                {
                    height = height - popupBasePreset.Message.UnitSizeHeight - gap;
                }
            }
            if (popupBasePreset.ButtonLayout != null)
            {
                height = height - popupBasePreset.ButtonLayout.UnitSizeHeight - gap;
                FluxLogger.InfoP("custom.H layout.UnitSizeHeight = %d1", popupBasePreset.ButtonLayout.UnitSizeHeight);
            }

            if (popupBasePreset.Custom != null)
            {
                // When nothing is left (zero or negative), Custom keeps whatever height it had
                // before.
                if (height > 0)
                {
                    popupBasePreset.Custom.UnitSizeHeight = height;
                }
                FluxLogger.InfoP("custom.H = %d1 this.UnitSizeHeight = %d2", popupBasePreset.Custom.UnitSizeHeight, UnitSizeHeight);
            }
        }

        private void UpdateSmallBottom01ElementProperty()
        {
            PPopupSmallBottom01 preset = popupBasePreset as PPopupSmallBottom01;

            if (preset != null)
            {
                // Using Visibility == true also sends a null button layout to the else branch.
                if (preset.ButtonLayout?.Visibility == true)
                {
                    // Missing info area or button layout count as zero so the subtraction below
                    // stays valid.
                    int infoAreaGap = preset.InfoArea != null ? preset.InfoArea.LayoutParam.ItemGap : 0;
                    int buttonLayoutHeight = popupBasePreset.ButtonLayout != null ? preset.ButtonLayout.UnitSizeHeight : 0;

                    if (preset.Message != null && preset.Message.Visibility)
                    {
                        // Visible buttons eat into the message's allowed height. For example,
                        // MessageMaxHeight 60, gap 2 and buttons 15 give a cap of 43, with the
                        // width kept at the current width.
                        preset.Message.MaximumUnitSize = new UnitSize(preset.Message.UnitSizeWidth, preset.MessageMaxHeight - infoAreaGap - buttonLayoutHeight);
                    }
                    if (preset.Custom != null && preset.Custom.Visibility)
                    {
                        preset.Custom.MaximumUnitSize = new UnitSize(preset.Custom.UnitSizeWidth, preset.CustomMaxHeight - infoAreaGap - buttonLayoutHeight);
                    }
                }
                else
                {
                    // Without visible buttons, the message and custom areas get their full preset
                    // maximum heights.
                    if (preset.Message != null && preset.Message.Visibility)
                    {
                        preset.Message.MaximumUnitSize = new UnitSize(preset.Message.UnitSizeWidth, preset.MessageMaxHeight);
                    }
                    if (preset.Custom != null && preset.Custom.Visibility)
                    {
                        preset.Custom.MaximumUnitSize = new UnitSize(preset.Custom.UnitSizeWidth, preset.CustomMaxHeight);
                    }
                }
            }
        }

        private void UpdateExLargeBottomElementProperty()
        {
            PPopupExLargeBottom01 preset = popupBasePreset as PPopupExLargeBottom01;

            if (preset != null)
            {
                // A null window size gives 0 by 0, which is not landscape, so portrait caps are
                // used.
                int width = Window.Instance.Size != null ? Window.Instance.Size.Width : 0;
                int height = Window.Instance.Size != null ? Window.Instance.Size.Height : 0;
                bool isLandscapeMode = width > height;

                if (isLandscapeMode)
                {
                    if (preset.Message != null && preset.Message.Visibility)
                    {
                        // Only the height cap changes; the existing maximum width is kept.
                        preset.Message.MaximumUnitSize = new UnitSize(preset.Message.MaximumUnitSize.Width, preset.MessageHeightInLandscapeMode);
                    }
                    // Unlike Message, Custom is capped even when it is not visible.
                    if (preset.Custom != null)
                    {
                        preset.Custom.MaximumUnitSize = new UnitSize(preset.Custom.MaximumUnitSize.Width, preset.CustomMaxHeightInLandscapeMode);
                    }
                }
                else // Portrait Mode
                {
                    if (preset.Message != null && preset.Message.Visibility)
                    {
                        preset.Message.MaximumUnitSize = new UnitSize(preset.Message.MaximumUnitSize.Width, preset.MessageMaxHeightInPortraitMode);
                    }
                    if (preset.Custom != null)
                    {
                        preset.Custom.MaximumUnitSize = new UnitSize(preset.Custom.MaximumUnitSize.Width, preset.CustomMaxHeightInPortraitMode);
                    }
                }
            }
        }

        //To control visibility of button layout, Use ButtonsAreaOff property.
        //If ButtonsAreaOff is true, visibility of button layout should be Hide.
        //If ButtonsAreaOff is false, visibility of button layout should be Show.
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty ButtonsAreaOffProperty = BindableProperty.Create(nameof(ButtonsAreaOff), typeof(bool), typeof(PopupBottom), default(bool), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // The change callback forwards the new value to the private setter that stores it and
            // toggles the button layout.
            PopupBottom popup = (PopupBottom)bindable;

            popup.privateButtonsAreaOff = (bool)newValue;
        }
        , defaultValueCreator: (bindable) =>
        {
            // With no value set yet, the default comes from the backing field, which starts as
            // false.
            PopupBottom popup = (PopupBottom)bindable;

            return popup.privateButtonsAreaOff;
        });

        /// <summary>
        /// Backing store for the flag; false means the button layout is left shown.
        /// </summary>
        private bool buttonsAreaOff = false;
    }
}
