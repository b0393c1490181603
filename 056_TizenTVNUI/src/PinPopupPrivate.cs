/*
 * Holds the private state and constants shared with the rest of PinPopup, and the nested types
 * callers use to style it and read its events. Attributes and AnimationAttributes are bags of
 * nullable fields, where null means leave as is, which the OnUpdate merge and the Apply methods
 * respect. Their copy constructors and Clone copy only the fields that are set. StateType's values
 * index PinBgImageAttrs, and the fixed heights are what ApplyComponents adds up; focus event
 * indices put pins first and buttons after the last pin, and inputtedPins holds -1 for an empty
 * slot.
 */
using System;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.System.Information;

namespace Tizen.TV.NUI
{
    public partial class PinPopup : Control
    {
        /// <since_tizen> 9 </since_tizen>
        private const string MOREKEY = "more_key";

        /// <since_tizen> 9 </since_tizen>
        private const int UndefinedValue = -1;

        /// <since_tizen> 9 </since_tizen>
        private TextAttributes contentsProperty;

        /// <since_tizen> 9 </since_tizen>
        private TextAttributes bodyProperty;

        /// <since_tizen> 9 </since_tizen>
        private TextAttributes pin1LineProperty;

        /// <since_tizen> 9 </since_tizen>
        private TextAttributes pin2LineProperty;

        /// <since_tizen> 9 </since_tizen>
        private Tizen.NUI.BaseComponents.View containerView;

        /// <since_tizen> 9 </since_tizen>
        private Tizen.NUI.BaseComponents.ImageView[] pinBgImageArray;

        /// <since_tizen> 9 </since_tizen>
        private Tizen.NUI.BaseComponents.ImageView[] pinAsteriskImageArray;

        /// <since_tizen> 9 </since_tizen>
        private Tizen.NUI.BaseComponents.View contentLabelView;

        /// <since_tizen> 9 </since_tizen>
        private Tizen.NUI.BaseComponents.TextLabel contentLabel;

        /// <since_tizen> 9 </since_tizen>
        private Tizen.NUI.BaseComponents.TextLabel bodyLabel;

        /// <since_tizen> 9 </since_tizen>
        private Tizen.NUI.BaseComponents.TextLabel pin1LineLabel;

        /// <since_tizen> 9 </since_tizen>
        private Tizen.NUI.BaseComponents.TextLabel pin2LineLabel;

        /// <since_tizen> 9 </since_tizen>
        private Popup popup;

        /// <since_tizen> 9 </since_tizen>
        private const string numberPadKeyValue = "memory/function-osd/number_pad_show";

        /// <since_tizen> 9 </since_tizen>
        private static readonly SystemSettingsKey pinKey = SystemSettingsKey.SecurityPinToken;

        /// <summary>
        /// Attributes are used to create modify a Control instance.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public class AnimationAttributes
        {
            /// <since_tizen> 9 </since_tizen>
            public uint? NormalAniDuration = null;

            /// <since_tizen> 9 </since_tizen>
            public float? NormalAniScaleRatio = null;

            /// <since_tizen> 9 </since_tizen>
            public uint? FocusedAniDuration = null;

            /// <since_tizen> 9 </since_tizen>
            public float? FocusedAniScaleRatio = null;

            /// <since_tizen> 9 </since_tizen>
            public uint? SelectedAniDuration = null;

            /// <since_tizen> 9 </since_tizen>
            public float? SelectedAniScaleRatio = null;

            /// <since_tizen> 9 </since_tizen>
            public uint? ShowAsteriskAniDuration = null;

            /// <since_tizen> 9 </since_tizen>
            public float? ShowAsteriskAniScaleRatio = null;

            /// <since_tizen> 9 </since_tizen>
            public uint? HideAsteriskAniDuration = null;

            /// <since_tizen> 9 </since_tizen>
            public float? HideAsteriskAniScaleRatio = null;

            /// <since_tizen> 9 </since_tizen>
            public AnimationAttributes()
            {
            }

            /// <since_tizen> 9 </since_tizen>
            public AnimationAttributes(PinPopup.AnimationAttributes attrs)
            {
                // A null source leaves every field null, the same as the parameterless
                // constructor.
                if (attrs == null)
                {
                    return;
                }

                // Nullable values are copied by value, so later edits to the source do not reach
                // the copy.
                NormalAniDuration = attrs.NormalAniDuration;
                NormalAniScaleRatio = attrs.NormalAniScaleRatio;
                FocusedAniDuration = attrs.FocusedAniDuration;
                FocusedAniScaleRatio = attrs.FocusedAniScaleRatio;
                SelectedAniDuration = attrs.SelectedAniDuration;
                SelectedAniScaleRatio = attrs.SelectedAniScaleRatio;
                ShowAsteriskAniDuration = attrs.ShowAsteriskAniDuration;
                ShowAsteriskAniScaleRatio = attrs.ShowAsteriskAniScaleRatio;
                HideAsteriskAniDuration = attrs.HideAsteriskAniDuration;
                HideAsteriskAniScaleRatio = attrs.HideAsteriskAniScaleRatio;
            }

            /// <since_tizen> 9 </since_tizen>
            public virtual AnimationAttributes Clone()
            {
                // Returns a field-by-field copy. UpdateAttributes stores this copy rather than the
                // caller's object.
                return new PinPopup.AnimationAttributes(this);
            }
        }

        /// <summary>
        /// Attributes are used to create modify a Control instance.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public class Attributes : Control.Attributes
        {
            /// <since_tizen> 9 </since_tizen>
            public ImageAttributes[] PinBgImageAttrs = null;

            /// <since_tizen> 9 </since_tizen>
            public ImageAttributes[] PinAsteriskImageAttrs = null;

            /// <since_tizen> 9 </since_tizen>
            public Position[] PinPosition = null;

            /// <since_tizen> 9 </since_tizen>
            public TextAttributes ContentsTextAttrs = null;

            /// <since_tizen> 9 </since_tizen>
            public TextAttributes BodyTextAttrs = null;

            /// <since_tizen> 9 </since_tizen>
            public TextAttributes Pin1LineTextAttrs = null;

            /// <since_tizen> 9 </since_tizen>
            public TextAttributes Pin2LineTextAttrs = null;

            /// <since_tizen> 9 </since_tizen>
            public PinPopup.AnimationAttributes AnimationAttrs = null;

            /// <since_tizen> 9 </since_tizen>
            internal ViewAttributes containViewAttrs = null;

            /// <since_tizen> 9 </since_tizen>
            internal float? pinHeight = null;

            /// <since_tizen> 9 </since_tizen>
            internal float? pinAreaHeight = null;

            /// <since_tizen> 9 </since_tizen>
            internal bool? enlargeState = null;

            /// <since_tizen> 9 </since_tizen>
            internal bool? highContrastState = null;

            /// <since_tizen> 9 </since_tizen>
            internal string textStyle = null;

            /// <since_tizen> 9 </since_tizen>
            public Attributes() : base()
            {
            }

            /// <since_tizen> 9 </since_tizen>
            public Attributes(PinPopup.Attributes attrs) : base(attrs)
            {
                // The base fields are copied first through base(attrs). A null source then leaves
                // every PinPopup field null.
                if (attrs == null)
                {
                    return;
                }

                // Arrays are duplicated with Array.Clone, which copies element references, so the
                // ImageAttributes and Position objects are shared with the source.
                if (attrs.PinBgImageAttrs != null)
                {
                    PinBgImageAttrs = attrs.PinBgImageAttrs.Clone() as ImageAttributes[];
                }

                if (attrs.PinAsteriskImageAttrs != null)
                {
                    PinAsteriskImageAttrs = attrs.PinAsteriskImageAttrs.Clone() as ImageAttributes[];
                }

                if (attrs.PinPosition != null)
                {
                    PinPosition = attrs.PinPosition.Clone() as Position[];
                }

                if (attrs.ContentsTextAttrs != null)
                {
                    // Text attributes are copied through their own Clone and cast back.
                    ContentsTextAttrs = attrs.ContentsTextAttrs.Clone() as TextAttributes;
                }

                if (attrs.BodyTextAttrs != null)
                {
                    BodyTextAttrs = attrs.BodyTextAttrs.Clone() as TextAttributes;
                }

                if (attrs.Pin1LineTextAttrs != null)
                {
                    Pin1LineTextAttrs = attrs.Pin1LineTextAttrs.Clone() as TextAttributes;
                }

                if (attrs.Pin2LineTextAttrs != null)
                {
                    Pin2LineTextAttrs = attrs.Pin2LineTextAttrs.Clone() as TextAttributes;
                }

                if (attrs.AnimationAttrs != null)
                {
                    AnimationAttrs = attrs.AnimationAttrs.Clone();
                }

                // The internal fields can be set only within this assembly and are copied the same
                // way.
                if (attrs.containViewAttrs != null)
                {
                    containViewAttrs = attrs.containViewAttrs.Clone();
                }

                // The nullable heights and flags are copied by value, and the style name is an
                // immutable string.
                if (attrs.pinHeight != null)
                {
                    pinHeight = attrs.pinHeight;
                }

                if (attrs.pinAreaHeight != null)
                {
                    pinAreaHeight = attrs.pinAreaHeight;
                }

                if (attrs.enlargeState != null)
                {
                    enlargeState = attrs.enlargeState;
                }

                if (attrs.highContrastState != null)
                {
                    highContrastState = attrs.highContrastState;
                }

                if (attrs.textStyle != null)
                {
                    textStyle = attrs.textStyle;
                }
            }

            /// <since_tizen> 9 </since_tizen>
            /// <returns>Control Attributes</returns>
            public override Control.Attributes Clone()
            {
                TNLog.D("Clone Attributes;");
                // Overrides the base Clone, so a copy keeps all the PinPopup-specific fields along
                // with the base ones.
                return new PinPopup.Attributes(this);
            }
        }

        /// <summary>
        /// Event arguments that passed via the FocusChanged event.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public class FocusChangedEventArgs : EventArgs
        {
            /// <since_tizen> 9 </since_tizen>
            public int FromIndex;

            /// <since_tizen> 9 </since_tizen>
            public int ToIndex;

            /// <since_tizen> 9 </since_tizen>
            public FocusChangedEventArgs() : base()
            {
            }
        }

        /// <summary>
        /// Event arguments that passed via the ButtonClick event.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        public class ButtonClickEventArgs : Tizen.NUI.BaseComponents.View.KeyEventArgs
        {
            /// <since_tizen> 9 </since_tizen>
            public int ButtonIndex;

            /// <since_tizen> 9 </since_tizen>
            public ButtonClickEventArgs() : base()
            {
            }
        }

        /// <summary>
        /// Event arguments that passed via the PinInput event.
        /// </summary>
        /// <param name="PinIndex">Index of focused PIN</param>
        /// <param name="PinNumber">Number of PIN</param>
        /// <param name="NumberOfPinsPerRow">Number of PINs per row.</param>
        /// <param name="NumberOfPins">Total number of Pin</param>
        /// <since_tizen> 9 </since_tizen>
        public class PinInputEventArgs : EventArgs
        {
            /// <since_tizen> 9 </since_tizen>
            public int PinIndex;

            /// <since_tizen> 9 </since_tizen>
            public int PinNumber;

            /// <since_tizen> 9 </since_tizen>
            public int NumberOfPinsPerRow;

            /// <since_tizen> 9 </since_tizen>
            public int NumberOfPins;

            /// <since_tizen> 9 </since_tizen>
            public PinInputEventArgs() : base()
            {
            }
        }

        /// <summary>
        /// Event arguments that passed via the PinInputCompleted event.
        /// </summary>
        /// <param name="areInputtedPinsCorrect">Whether or not input pins are correct</param>
        /// <since_tizen> 9 </since_tizen>
        public class PinInputCompletedEventArgs : EventArgs
        {
            /// <since_tizen> 9 </since_tizen>
            public bool AreInputtedPinsCorrect;

            /// <since_tizen> 9 </since_tizen>
            public PinInputCompletedEventArgs() : base()
            {
            }
        }

        /// <summary>
        /// The numeric values are indices into PinBgImageAttrs, so its entries must be ordered
        /// Normal, Focused, Selected.
        /// </summary>
        private enum StateType
        {
            /// <summary>
            /// Index 0 is used for pins away from the cursor. ApplyPinPositionAttrs also halves
            /// this entry's height.
            /// </summary>
            Normal = 0,
            /// <summary>
            /// Index 1 is used for the cursor pin while the number-pad key does not read 1.
            /// </summary>
            Focused,
            /// <summary>
            /// Index 2 is used for the cursor pin while the number-pad key reads 1, and it is
            /// animated by the selected players.
            /// </summary>
            Selected,
        };

        /// <since_tizen> 9 </since_tizen>
        private readonly float pinFieldInnerGabHeight = 8.0f;
        /// <since_tizen> 9 </since_tizen>
        private readonly float pinFieldAreaHeight = 120.0f;
        /// <since_tizen> 9 </since_tizen>
        private readonly float contentsViewPaddingHeight = 16.0f;
        /// <since_tizen> 9 </since_tizen>
        private readonly float pinFieldPaddingHeight = 16.0f;

        /// <since_tizen> 9 </since_tizen>
        private readonly float popupTitleAreaHeight = ((66 + 70) + 0);   // title height + title divider height + body padding size
        /// <since_tizen> 9 </since_tizen>
        private readonly float popupButtonAreaHeight = 160;  // 96 + divider height + button padding height
        /// <since_tizen> 9 </since_tizen>
        private readonly float popupShadowAreaHeight = 48;

        /// <since_tizen> 9 </since_tizen>
        private Attributes attributes = null;
        /// <since_tizen> 9 </since_tizen>
        private AnimationPlayer[] selectedAniArray = null;
        /// <since_tizen> 9 </since_tizen>
        private AnimationPlayer[] normalAniArray = null;
        /// <since_tizen> 9 </since_tizen>
        private AnimationPlayer[] focusedAniArray = null;
        /// <since_tizen> 9 </since_tizen>
        private AnimationPlayer[] asteriskShowAniArray = null;
        /// <since_tizen> 9 </since_tizen>
        private AnimationPlayer[] asteriskHideAniArray = null;

        /// <since_tizen> 9 </since_tizen>
        private int numberOfRow;
        /// <since_tizen> 9 </since_tizen>
        private int numberOfPinsPerRow;
        /// <since_tizen> 9 </since_tizen>
        private int previousFocusedIndex;
        /// <since_tizen> 9 </since_tizen>
        private int focusedPinIndex;
        /// <since_tizen> 9 </since_tizen>
        private int[] inputtedPins;

        /// <since_tizen> 9 </since_tizen>
        private float contentsTextHeight;

        /// <since_tizen> 9 </since_tizen>
        private bool isEventBlock = false;
        /// <since_tizen> 9 </since_tizen>
        private bool isFocusChangedEventProcessed = false;
        /// <since_tizen> 9 </since_tizen>
        private bool isPinGainedFocusFromUpPress;
        /// <since_tizen> 9 </since_tizen>
        private Timer timer;

    }
}
