/*
 * Merges a partial Attributes update into the stored textItemAttrs field by field. An incoming
 * value overwrites the stored one only when it is set (HasValue for nullable numbers and states,
 * non-null for references), so absent fields keep their earlier values and no field can be cleared
 * back to null this way. Helpers are grouped by concern: embedded components, animation, style
 * state, gaps, text styles and other layout values. UpdateComponentsAttrs, UpdateAnimationAttrs
 * and UpdateInternalAttrs are the entry points. Nested records are created on demand before they
 * are written. The apply steps read the merged record, so updates appear only when the item is
 * applied again.
 */
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;


namespace Tizen.TV.NUI
{
    /// <summary>
    /// TextItem class
    /// </summary>
    public partial class TextItem : Control
    {
        /// <summary>
        /// The stored CheckBoxViewAttrs is created only when the update carries one, so an item
        /// that never receives check box attributes keeps it null. Its check box settings, size and
        /// position are then merged individually.
        /// </summary>
        private void UpdateComponentsAttrsForCheckBox(Attributes attrs)
        {
            if (attrs.CheckBoxViewAttrs != null)
            {
                if (textItemAttrs.CheckBoxViewAttrs == null)
                {
                    textItemAttrs.CheckBoxViewAttrs = new CheckBoxViewAttributes();
                }

                TNLog.I("Update CheckBox Attributes");
                if (attrs.CheckBoxViewAttrs.CheckBoxAttrs != null)
                {
                    textItemAttrs.CheckBoxViewAttrs.CheckBoxAttrs = attrs.CheckBoxViewAttrs.CheckBoxAttrs;
                }

                if (attrs.CheckBoxViewAttrs.Size != null)
                {
                    textItemAttrs.CheckBoxViewAttrs.Size = attrs.CheckBoxViewAttrs.Size;
                }

                if (attrs.CheckBoxViewAttrs.Position != null)
                {
                    textItemAttrs.CheckBoxViewAttrs.Position = attrs.CheckBoxViewAttrs.Position;
                }
            }
        }

        /// <summary>
        /// Each helper merges one embedded component's attributes from the same update.
        /// </summary>
        private void UpdateComponentsAttrs(Attributes attrs)
        {
            UpdateComponentsAttrsForProgressBar(attrs);
            UpdateComponentsAttrsForSwitch(attrs);
            UpdateComponentsAttrsForSlider(attrs);
            UpdateComponentsAttrsForCheckBox(attrs);
        }

        /// <summary>
        /// Expects attrs.AnimationAttrs to be non-null and dereferences it without a check.
        /// UpdateAnimationAttrs guarantees this by returning earlier on null. The stored record is
        /// created here first, so the later assignments in UpdateAnimationAttrs always have a
        /// target.
        /// </summary>
        private void UpdateAnimationAttrsForFocus(Attributes attrs)
        {
            if (textItemAttrs.AnimationAttrs == null)
            {
                textItemAttrs.AnimationAttrs = new AnimationAttributes();
            }

            if (attrs.AnimationAttrs.FocusedInScaleDuration.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusedInScaleDuration = attrs.AnimationAttrs.FocusedInScaleDuration;
            }

            if (attrs.AnimationAttrs.FocusedInOpacityDuration.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusedInOpacityDuration = attrs.AnimationAttrs.FocusedInOpacityDuration;
            }

            if (attrs.AnimationAttrs.FocusedOutScaleDuration.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusedOutScaleDuration = attrs.AnimationAttrs.FocusedOutScaleDuration;
            }

            if (attrs.AnimationAttrs.FocusedOutOpacityDuration.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusedOutOpacityDuration = attrs.AnimationAttrs.FocusedOutOpacityDuration;
            }

            if (attrs.AnimationAttrs.FocusInScale.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusInScale = attrs.AnimationAttrs.FocusInScale;
            }

            if (attrs.AnimationAttrs.FocusOutScale.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusOutScale = attrs.AnimationAttrs.FocusOutScale;
            }

            if (attrs.AnimationAttrs.FocusInOpacity.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusInOpacity = attrs.AnimationAttrs.FocusInOpacity;
            }

            if (attrs.AnimationAttrs.FocusOutOpacity.HasValue)
            {
                textItemAttrs.AnimationAttrs.FocusOutOpacity = attrs.AnimationAttrs.FocusOutOpacity;
            }
        }

        /// <summary>
        /// The null check must come before the focus helper, because that helper reads
        /// attrs.AnimationAttrs directly and also creates textItemAttrs.AnimationAttrs, which the
        /// Dim and Selected assignments below depend on.
        /// </summary>
        private void UpdateAnimationAttrs(Attributes attrs)
        {
            TNLog.I("Update Animation Attributes");
            if (attrs.AnimationAttrs == null)
            {
                return;
            }

            UpdateAnimationAttrsForFocus(attrs);

            // Dim and Selected values follow the same rule: only set values replace the stored
            // timings, scales, opacities and offsets.
            if (attrs.AnimationAttrs.DimInOpacity.HasValue)
            {
                textItemAttrs.AnimationAttrs.DimInOpacity = attrs.AnimationAttrs.DimInOpacity;
            }

            if (attrs.AnimationAttrs.DimOutOpacity.HasValue)
            {
                textItemAttrs.AnimationAttrs.DimOutOpacity = attrs.AnimationAttrs.DimOutOpacity;
            }

            if (attrs.AnimationAttrs.SelectedDurationFirst.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedDurationFirst = attrs.AnimationAttrs.SelectedDurationFirst;
            }

            if (attrs.AnimationAttrs.SelectedDurationSecond.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedDurationSecond = attrs.AnimationAttrs.SelectedDurationSecond;
            }

            if (attrs.AnimationAttrs.SelectedScaleFirst.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedScaleFirst = attrs.AnimationAttrs.SelectedScaleFirst;
            }

            if (attrs.AnimationAttrs.SelectedScaleSecond.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedScaleSecond = attrs.AnimationAttrs.SelectedScaleSecond;
            }

            if (attrs.AnimationAttrs.SelectedInOpacity.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedInOpacity = attrs.AnimationAttrs.SelectedInOpacity;
            }

            if (attrs.AnimationAttrs.SelectedOutOpacity.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedOutOpacity = attrs.AnimationAttrs.SelectedOutOpacity;
            }

            if (attrs.AnimationAttrs.SelectedInOffsetX.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedInOffsetX = attrs.AnimationAttrs.SelectedInOffsetX;
            }

            if (attrs.AnimationAttrs.SelectedOutOffsetX.HasValue)
            {
                textItemAttrs.AnimationAttrs.SelectedOutOffsetX = attrs.AnimationAttrs.SelectedOutOffsetX;
            }
        }

        /// <summary>
        /// The three state values are nullable, so an update that leaves one unset keeps the stored
        /// state from an earlier update.
        /// </summary>
        private void UpdateInternalAttrsForState(Attributes attrs)
        {
            if (attrs.typeState.HasValue)
            {
                textItemAttrs.typeState = attrs.typeState;
            }

            if (attrs.enlargeState.HasValue)
            {
                textItemAttrs.enlargeState = attrs.enlargeState;
            }

            if (attrs.highContrastState.HasValue)
            {
                textItemAttrs.highContrastState = attrs.highContrastState;
            }
        }

        /// <summary>
        /// These gaps feed the layout: parentGap is the main icon's x offset, siblingGap adds to
        /// the check icon's used width, and mainSubTextGap enters icon centring and main text
        /// width.
        /// </summary>
        private void UpdateInternalAttrsForGap(Attributes attrs)
        {
            if (attrs.parentGap.HasValue)
            {
                textItemAttrs.parentGap = attrs.parentGap;
            }

            if (attrs.siblingGap.HasValue)
            {
                textItemAttrs.siblingGap = attrs.siblingGap;
            }

            if (attrs.siblingGap2.HasValue)
            {
                textItemAttrs.siblingGap2 = attrs.siblingGap2;
            }

            if (attrs.informationGap.HasValue)
            {
                textItemAttrs.informationGap = attrs.informationGap;
            }

            if (attrs.mainSubTextGap.HasValue)
            {
                textItemAttrs.mainSubTextGap = attrs.mainSubTextGap;
            }

            if (attrs.iconTextGap.HasValue)
            {
                textItemAttrs.iconTextGap = attrs.iconTextGap;
            }

            if (attrs.checkIconGap.HasValue)
            {
                textItemAttrs.checkIconGap = attrs.checkIconGap;
            }
        }

        /// <summary>
        /// Text style fields are references, so presence is tested with null rather than HasValue.
        /// </summary>
        private void UpdateInternalAttrsForStyle(Attributes attrs)
        {
            if (attrs.mainTextStyle != null)
            {
                textItemAttrs.mainTextStyle = attrs.mainTextStyle;
            }

            if (attrs.subText1Style != null)
            {
                textItemAttrs.subText1Style = attrs.subText1Style;
            }

            if (attrs.subText2Style != null)
            {
                textItemAttrs.subText2Style = attrs.subText2Style;
            }

            if (attrs.iconTextStyle != null)
            {
                textItemAttrs.iconTextStyle = attrs.iconTextStyle;
            }
        }

        /// <summary>
        /// Mixes both presence tests: HasValue for the nullable numbers and null checks for
        /// position, colour, border and URL values. textAreaRatio, mainTextHeight and
        /// subText1Height are read back when sizing the main text and centring the main icon.
        /// </summary>
        private void UpdateInternalAttrsForOthers(Attributes attrs)
        {
            if (attrs.textAreaRatio.HasValue)
            {
                textItemAttrs.textAreaRatio = attrs.textAreaRatio;
            }

            if (attrs.mainTextHeight.HasValue)
            {
                textItemAttrs.mainTextHeight = attrs.mainTextHeight;
            }

            if (attrs.subText1Height.HasValue)
            {
                textItemAttrs.subText1Height = attrs.subText1Height;
            }

            if (attrs.checkIconWidth.HasValue)
            {
                textItemAttrs.checkIconWidth = attrs.checkIconWidth;
            }

            if (attrs.checkIconPosition != null)
            {
                textItemAttrs.checkIconPosition = attrs.checkIconPosition;
            }

            if (attrs.bgColorForSelectedOptional != null)
            {
                textItemAttrs.bgColorForSelectedOptional = attrs.bgColorForSelectedOptional;
            }

            if (attrs.normalOptionalBorder != null)
            {
                textItemAttrs.normalOptionalBorder = attrs.normalOptionalBorder;
            }

            if (attrs.normalOptionalBorderFor9Patch != null)
            {
                textItemAttrs.normalOptionalBorderFor9Patch = attrs.normalOptionalBorderFor9Patch;
            }

            if (attrs.normalOptionalURL != null)
            {
                textItemAttrs.normalOptionalURL = attrs.normalOptionalURL;
            }
        }

        /// <summary>
        /// The four helpers write disjoint sets of fields, so their order does not change the
        /// merged result.
        /// </summary>
        private void UpdateInternalAttrs(Attributes attrs)
        {
            TNLog.I("Update Internal Attributes");
            UpdateInternalAttrsForState(attrs);
            UpdateInternalAttrsForGap(attrs);
            UpdateInternalAttrsForStyle(attrs);
            UpdateInternalAttrsForOthers(attrs);
        }
    }
}
