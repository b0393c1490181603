/*
 * Shows a popup anchored on the right and sizes its preset's child elements according to the
 * preset name. UpdateLayout clamps the component size, then applies either the basic
 * remaining-height rule or the extra-large orientation caps, and finally runs the base layout.
 * Extra-large presets cap the message, custom area and button layout separately for landscape and
 * portrait windows. OnKey moves button focus up and down within the range of existing buttons.
 * ButtonLayoutAlignment is a write-only bindable value that is passed straight to the button
 * layout's alignment.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// popup acts as a dialog window on right where basic elements are provided by presets.
    /// </summary>
    public class PopupRight : PopupBase
    {
        /// <summary>
        /// Constructor of Popup class.
        /// </summary>
        /// <param name="preset">The preset name of popup to be created.</param>
        public PopupRight(string preset = "P_PopupBasicRight_01") : base(preset)
        {
            Initialize();
        }

        /// <inheritdoc/>
        public override void UpdateLayout()
        {
            // Clamping first lets the sizing routines use the final UnitSizeHeight.
            AdjustComponentSizeByMaxMinSize();

            if (presetName == "P_PopupBasicRight_01")
            {
                UpdateBasicRightPopupElementProperty();
            }

            // The two checks are separate ifs, but the names cannot both match, so at most one
            // routine runs.
            if (presetName == "P_PopupExLargeRight_01" || presetName == "P_PopupExLargeRight_02")
            {
                UpdateExLargeRightPopupElementProperty();
            }

            base.UpdateLayout();
        }

        /// <inheritdoc/>
        public override bool OnKey(Key key)
        {
            // Only key-down events move focus; releases are left unhandled.
            if (key.State != Key.StateType.Down)
            {
                return false;
            }

            string keyName = key.KeyPressedNameInVerticalDirection();
            if (keyName == "Up")
            {
                // At the first button, Up is returned unhandled so focus can leave the popup.
                if (FocusedButtonIndex <= 0)
                {
                    return false;
                }
                FocusedButtonIndex--;
                return true;
            }
            else if (keyName == "Down")
            {
                // With ButtonCount 3 and index 2, Down returns false instead of moving past the
                // last button.
                if (FocusedButtonIndex >= (ButtonCount - 1))
                {
                    return false;
                }
                FocusedButtonIndex++;
                return true;
            }
            return false;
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

        /// @cond
        internal override void UpdateRootLayoutSize()
        {
            Layout rootLayout = popupBasePreset.RootLayout;
            if (rootLayout != null)
            {
                FluxLogger.InfoP("presetName = %s1, w = %d1, h = %d2", (int)SizeWidth, (int)SizeHeight, 9999999L, 9999999L, 9999999L, presetName);
                // Large and extra-large presets share the large-style sizing, and all other
                // presets match the popup's width.
                if (presetName.StartsWith("P_PopupLarge") || presetName.StartsWith("P_PopupExLarge"))
                {
                    UpdateRootLayoutSizeForLargeStylePopup();
                }
                else
                {
                    rootLayout.SizeWidth = SizeWidth;
                }
                rootLayout.UpdateLayout();
            }
        }

        internal override int GetRootLayoutMinHeight()
        {
            // Extra-large presets report the root layout's own minimum height instead of the base
            // value.
            if (presetName.StartsWith("P_PopupExLarge"))
            {
                return popupBasePreset.RootLayout.MinimumUnitSize.Height;
            }
            return base.GetRootLayoutMinHeight();
        }

        internal override int GetRootLayoutMaxHeight()
        {
            if (presetName.StartsWith("P_PopupExLarge"))
            {
                return popupBasePreset.RootLayout.MaximumUnitSize.Height;
            }
            return base.GetRootLayoutMaxHeight();
        }

        /// <summary>
        /// set Button group alignment
        /// </summary>
        public Aligns ButtonLayoutAlignment
        {
            // Setter only; the value is routed through the bindable property so its change
            // callback applies it.
            set
            {
                SetValue(ButtonLayoutAlignmentProperty, value);
            }
        }
        private Aligns privateButtonLayoutAlignment
        {
            set
            {
                // With no button layout in the preset, the alignment is dropped rather than
                // stored.
                if (popupBasePreset.ButtonLayout != null)
                {
                    popupBasePreset.ButtonLayout.LayoutParam.Align = value;
                }
            }
        }
        
        private void Initialize()
        {
        }

        private void UpdateBasicRightPopupElementProperty()
        {
            int gap = 0;
            // Works like the bottom popup's rule but does not subtract the buttons. For example,
            // height 100, padding 4 and 4, gap 2, title 10 and message 20 give 100-8-12-22 = 58
            // for Custom.
            int height = UnitSizeHeight;
            FluxLogger.InfoP("custom.H height = %d1", height);

            // get gap of layout
            // (Internal elements and the anchors has the same goups.
            Layout rootLayout = GetElement("FlexV") as Layout;
            if (rootLayout != null)
            {
                // A root layout with a fixed height skips the calculation, and UpdateLayout still
                // runs the base layout afterwards.
                if (rootLayout.UnitSizeHeight > 0)
                {
                    base.UpdateLayout();
                    return;
                }
                gap = rootLayout.LayoutParam.ItemGap;
                height = height - rootLayout.LayoutParam.Padding.Top - rootLayout.LayoutParam.Padding.Bottom;
            }
            if (popupBasePreset.Title != null)
            {
                height = height - popupBasePreset.Title.UnitSizeHeight - gap;
            }
            
            if (popupBasePreset.Message != null)
            {
                if (!string.IsNullOrEmpty(popupBasePreset.Message.Text))
                {
                    height = height - popupBasePreset.Message.UnitSizeHeight - gap;
                }
            }
            
            if (popupBasePreset.Custom != null)
            {
                // A zero or negative remainder leaves Custom at its previous height.
                if (height > 0)
                {
                    popupBasePreset.Custom.UnitSizeHeight = height;
                }
                if (popupBasePreset.Message != null)
                {
                    FluxLogger.InfoP("Message.UnitSizeHeight = %d1", popupBasePreset.Message.UnitSizeHeight);
                }
            }
        }

        private void UpdateExLargeRightPopupElementProperty()
        {
            PPopupExLargeRight01 preset = popupBasePreset as PPopupExLargeRight01;

            if (preset != null)
            {
                // A null window size counts as 0 by 0, which selects the portrait caps.
                int width = Window.Instance.Size != null ? Window.Instance.Size.Width : 0;
                int height = Window.Instance.Size != null ? Window.Instance.Size.Height : 0;
                bool isLandscapeMode = width > height;

                if (isLandscapeMode)
                {
                    if (preset.Message != null && preset.Message.Visibility)
                    {
                        preset.Message.MaximumUnitSize = new UnitSize(preset.Message.MaximumUnitSize.Width, preset.MessageHeightInLandscapeMode);
                    }
                    if (preset.Custom != null)
                    {
                        // Custom and button layout get both width and height from the preset for
                        // this orientation, while Message keeps its current maximum width.
                        preset.Custom.MaximumUnitSize = new UnitSize(preset.CustomWidthInLandscapeMode, preset.CustomMaxHeightInLandscapeMode);
                    }
                    if (preset.ButtonLayout != null)
                    {
                        preset.ButtonLayout.MaximumUnitSize = new UnitSize(preset.ButtonLayoutWidthInLandscapeMode, preset.ButtonLayoutMaxHeightInLandscapeMode);
                    }
                }
                else // Portrait Mode
                {
                    if (preset.Message != null && preset.Message.Visibility)
                    {
                        // Message is capped only when visible; Custom and the button layout are
                        // capped regardless.
                        preset.Message.MaximumUnitSize = new UnitSize(preset.Message.MaximumUnitSize.Width, preset.MessageMaxHeightInPortraitMode);
                    }
                    if (preset.Custom != null)
                    {
                        preset.Custom.MaximumUnitSize = new UnitSize(preset.CustomWidthInPortraitMode, preset.CustomMaxHeightInPortraitMode);
                    }
                    if (preset.ButtonLayout != null)
                    {
                        preset.ButtonLayout.MaximumUnitSize = new UnitSize(preset.ButtonLayoutWidthInPortraitMode, preset.ButtonLayoutMaxHeightInPortraitMode);
                    }
                }
            }
        }

        /// <summary>
        /// Has no default value creator, so the initial value is default(Aligns) and is never
        /// pushed to the layout until set.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty ButtonLayoutAlignmentProperty = BindableProperty.Create(nameof(ButtonLayoutAlignment), typeof(Aligns), typeof(PopupRight), default(Aligns), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Forwards each new value to the private setter, which writes it into the button
            // layout's alignment.
            PopupRight popup = (PopupRight)bindable;

            popup.privateButtonLayoutAlignment = (Aligns)newValue;
        });
    }
}
