using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    public partial class TextItem : Control
    {
        /// <summary>The text item's kind, from its style name ("C_TextItem_" and the kind); None for another style.</summary>
        internal TypeState StyleTypeState()
        {
            const string prefix = "C_TextItem_";
            string name = Style;
            if (name == null || !name.StartsWith(prefix, StringComparison.Ordinal))
            {
                return TypeState.None;
            }
            TypeState type;
            return Enum.TryParse(name.Substring(prefix.Length), out type) ? type : TypeState.None;
        }

        /// <summary>The state the item shows: focused before selected, else normal.</summary>
        private CurrentState ShownState()
        {
            if (isFocused)
            {
                return CurrentState.Focused;
            }
            return isSelected ? CurrentState.Selected : CurrentState.Normal;
        }

        /// <summary>The font state of the texts: disabled (focused or not), focused, selected or normal.</summary>
        private string FontState()
        {
            if (!isEnabled)
            {
                return isFocused ? "DisableFocused" : "Disable";
            }
            if (isFocused)
            {
                return "Focused";
            }
            return isSelected ? "Selected" : "Normal";
        }

        /// <summary>The focus changed: background, texts and their scroll follow, the focus motion plays, the progress bar shows or hides.</summary>
        private void UpdateFocusedState()
        {
            UpdateBGImage(ShownState());
            ApplyTextStyles();
            UpdateMainTextScroll();
            UpdateSubText1Scroll();
            UpdateProgressBarByState();
            AnimationPlayer player = isFocused ? focusInAni : focusOutAni;
            if (player != null && rootView != null)
            {
                (isFocused ? focusOutAni : focusInAni)?.Stop(Animation.EndActions.Cancel);
                player.Clear();
                AnimationAttributes ani = textItemAttrs?.AnimationAttrs;
                float? scale = isFocused ? ani?.FocusInScale : ani?.FocusOutScale;
                float? opacity = isFocused ? ani?.FocusInOpacity : ani?.FocusOutOpacity;
                uint scaleDuration = (isFocused ? ani?.FocusedInScaleDuration : ani?.FocusedOutScaleDuration) ?? 0;
                uint opacityDuration = (isFocused ? ani?.FocusedInOpacityDuration : ani?.FocusedOutOpacityDuration) ?? 0;
                player.Duration = (int)Math.Max(1, Math.Max(scaleDuration, opacityDuration));
                if (scale.HasValue)
                {
                    player.AnimateTo(rootView, "Scale", new Vector3(scale.Value, scale.Value, 1), 0, (int)Math.Max(1, scaleDuration));
                }
                if (opacity.HasValue)
                {
                    player.AnimateTo(rootView, "Opacity", opacity.Value, 0, (int)Math.Max(1, opacityDuration));
                }
                player.Play();
            }
        }

        /// <summary>The selection changed: background, texts, check icon and check box follow; the select motion plays.</summary>
        private void UpdateSelectedState()
        {
            UpdateBGImage(ShownState());
            ApplyTextStyles();
            UpdateCheckIconOpacity();
            UpdateCheckBoxState();
            AnimationPlayer player = isSelected ? selectedInAni : selectedOutAni;
            player?.Play();
        }

        /// <summary>Enabled or disabled: the item dims in or out and its texts take the matching state.</summary>
        private void UpdateEnabledState()
        {
            ApplyTextStyles();
            AnimationPlayer player = isEnabled ? dimOutAni : dimInAni;
            player?.Play();
        }

        /// <summary>The focus-out motion ended: the item stands at its unfocused scale.</summary>
        private void OnFocusOutAniFinished(object source, EventArgs e)
        {
            focusOutAni?.Clear();
        }

        /// <summary>Sets the focus and dim motions the attributes give (the players made first when missing).</summary>
        private void ApplyAnimation()
        {
            InitializeAnimation();
            if (rootView == null)
            {
                return;
            }
            float scale = (isFocused ? textItemAttrs?.AnimationAttrs?.FocusInScale : textItemAttrs?.AnimationAttrs?.FocusOutScale) ?? rootView.ScaleX;
            rootView.Scale = new Vector3(scale, scale, 1);
        }

        private void ApplyTextStyles()
        {
            if (textItemAttrs == null)
            {
                return;
            }
            if (textItemAttrs.mainTextStyle != null)
            {
                ApplyMainTextWithStyle();
            }
            if (textItemAttrs.subText1Style != null)
            {
                ApplySubText1WithStyle();
            }
            if (textItemAttrs.subText2Style != null)
            {
                ApplySubText2WithStyle();
            }
            if (textItemAttrs.iconTextStyle != null)
            {
                ApplyIconTextWithStyle();
            }
        }

        /// <summary>Applies a font style's attributes for the item's state to a text.</summary>
        private void ApplyTextWithStyle(TextLabel label, string style)
        {
            if (label == null || style == null)
            {
                return;
            }
            bool enlarge = textItemAttrs?.enlargeState ?? false;
            bool highContrast = textItemAttrs?.highContrastState ?? false;
            Control.ApplyAttributes(label, FontStyle.GetAttribute(style, FontState(), enlarge, EnlargeType, highContrast));
        }

        private void ApplyMainTextWithStyle()
        {
            ApplyTextWithStyle(mainText, textItemAttrs.mainTextStyle);
        }

        private void ApplySubText1WithStyle()
        {
            ApplyTextWithStyle(subText1, textItemAttrs.subText1Style);
        }

        private void ApplySubText2WithStyle()
        {
            ApplyTextWithStyle(subText2, textItemAttrs.subText2Style);
        }

        private void ApplyIconTextWithStyle()
        {
            ApplyTextWithStyle(iconText, textItemAttrs.iconTextStyle);
        }
    }
}
