/*
 * Adds copying to TextItem.Attributes: Clone hands this instance to a TextItem.Attributes
 * constructor to make a separate object, and two private helpers merge sub-attribute groups from
 * another instance into this one. Each helper works group by group. When the source group is
 * non-null, its clone replaces this instance's field. When it is null, the existing field is left
 * as it is. The first helper handles the background, list line, icon, text and information icon
 * groups, and the second handles the progress bar, switch, slider, check box and animation groups.
 */
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Class TextItem
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public partial class TextItem
    {
        /// <summary>
        /// Class TextItemAttributes
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public new partial class Attributes : Control.Attributes
        {
            /// <summary>
            /// Clone Setting value form Attribues.
            /// </summary>
            /// <returns>Clone Attributes.</returns>
            /// <since_tizen> 6 </since_tizen>
            public override Control.Attributes Clone()
            {
                TNLog.I("Clone Attributes", "Clone", "src/Controls/TextItem/TextItem-Attributes.cs", 171);
                // The result is declared as the base Control.Attributes but is a
                // TextItem.Attributes at run time, so callers that need TextItem fields must cast
                // it back.
                return new TextItem.Attributes(this);
            }

            /// <summary>
            /// attrs is dereferenced at once, so it must not be null. The merge is additive: a
            /// group set only on this instance survives, while a group set on both takes the
            /// source's clone. For example, if the source has only MainTextAttrs, only that field
            /// changes.
            /// </summary>
            private void SetAtttibutesForImageTextIcon(TextItem.Attributes attrs)
            {

                if(attrs.BGImageAttrs != null)
                {
                    if(BGImageAttrs == null)
                    {
                        // The default created here is replaced on the next line, so after this
                        // block the field always equals the source's clone whatever it held
                        // before.
                        BGImageAttrs = new TextItem.BGImageAttributes();
                    }
                    // Cloning rather than sharing the reference keeps later edits on either object
                    // from reaching the other. If Clone returned some other type, the as cast
                    // would store null.
                    BGImageAttrs = attrs.BGImageAttrs.Clone() as TextItem.BGImageAttributes;
                }

                if(attrs.ListLineImageAttrs != null)
                {
                    if(ListLineImageAttrs == null)
                    {
                        ListLineImageAttrs = new ImageAttributes();
                    }
                    ListLineImageAttrs = attrs.ListLineImageAttrs.Clone() as ImageAttributes;
                }

                if(attrs.MainIconAttrs != null)
                {
                    if(MainIconAttrs == null)
                    {
                        MainIconAttrs = new ImageAttributes();
                    }
                    MainIconAttrs = attrs.MainIconAttrs.Clone() as ImageAttributes;
                }

                if(attrs.MainTextAttrs != null)
                {
                    if(MainTextAttrs == null)
                    {
                        MainTextAttrs = new TextAttributes();
                    }
                    MainTextAttrs = attrs.MainTextAttrs.Clone() as TextAttributes;
                }

                if(attrs.SubText1Attrs != null)
                {
                    if(SubText1Attrs == null)
                    {
                        SubText1Attrs = new TextAttributes();
                    }
                    SubText1Attrs = attrs.SubText1Attrs.Clone() as TextAttributes;
                }

                if(attrs.SubText2Attrs != null)
                {
                    if(SubText2Attrs == null)
                    {
                        SubText2Attrs = new TextAttributes();
                    }
                    SubText2Attrs = attrs.SubText2Attrs.Clone() as TextAttributes;
                }

                if(attrs.IconTextAttrs != null)
                {
                    if(IconTextAttrs == null)
                    {
                        IconTextAttrs = new TextAttributes();
                    }
                    IconTextAttrs = attrs.IconTextAttrs.Clone() as TextAttributes;
                }

                if(attrs.CheckIconAttrs != null)
                {
                    if(CheckIconAttrs == null)
                    {
                        CheckIconAttrs = new ImageAttributes();
                    }
                    CheckIconAttrs = attrs.CheckIconAttrs.Clone() as ImageAttributes;
                }

                if(attrs.InformationIconAttrs != null)
                {
                    if(InformationIconAttrs == null)
                    {
                        InformationIconAttrs = new TextItem.InformationIconAttributes();
                    }
                    // No cast is used here, so this Clone must already return a type assignable to
                    // InformationIconAttrs.
                    InformationIconAttrs = attrs.InformationIconAttrs.Clone();
                }
            }

            /// <summary>
            /// Uses the same merge rule as the image, text and icon helper. A null group in attrs
            /// keeps this instance's current group, and a non-null one is replaced by an
            /// independent clone. attrs itself must be non-null.
            /// </summary>
            private void SetAtttibutesForComponents(TextItem.Attributes attrs)
            {
                if(attrs.ProgressBarViewAttrs != null)
                {
                    if(ProgressBarViewAttrs == null)
                    {
                        ProgressBarViewAttrs = new TextItem.ProgressBarViewAttributes();
                    }
                    ProgressBarViewAttrs = attrs.ProgressBarViewAttrs.Clone() as TextItem.ProgressBarViewAttributes;
                }

                if(attrs.SwitchViewAttrs != null)
                {
                    if(SwitchViewAttrs == null)
                    {
                        SwitchViewAttrs = new TextItem.SwitchViewAttributes();
                    }
                    SwitchViewAttrs = attrs.SwitchViewAttrs.Clone() as TextItem.SwitchViewAttributes;
                }

                if(attrs.SliderViewAttrs != null)
                {
                    if(SliderViewAttrs == null)
                    {
                        SliderViewAttrs = new TextItem.SliderViewAttributes();
                    }
                    SliderViewAttrs = attrs.SliderViewAttrs.Clone() as TextItem.SliderViewAttributes;
                }

                if(attrs.CheckBoxViewAttrs != null)
                {
                    if(CheckBoxViewAttrs == null)
                    {
                        CheckBoxViewAttrs = new TextItem.CheckBoxViewAttributes();
                    }
                    CheckBoxViewAttrs = attrs.CheckBoxViewAttrs.Clone() as TextItem.CheckBoxViewAttributes;
                }

                if(attrs.AnimationAttrs != null)
                {
                    if(AnimationAttrs == null)
                    {
                        AnimationAttrs = new TextItem.AnimationAttributes();
                    }
                    // Like the information icon group, this assignment needs no cast because the
                    // group's Clone returns a type assignable to AnimationAttrs directly.
                    AnimationAttrs = attrs.AnimationAttrs.Clone();
                }
            }
        }
    }
}
