using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.Applications;

namespace Tizen.TV.FLUX.Component
{
    /// @brief Structure for RoundedCard
    /// @SINCE_2_3_153
    /// @example roundedcard_sample.cs
    public class RoundedCard : Card
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PlaneImageResourceURLProperty = BindableProperty.Create(nameof(PlaneImageResourceURL),
            typeof(string), typeof(RoundedCard), null, propertyChanged: (bindable, oldValue, newValue) =>
            {
                RoundedCard owner = (RoundedCard)bindable;
                owner.privatePlaneImageResourceURL = (string)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                RoundedCard owner = (RoundedCard)bindable;
                return owner.privatePlaneImageResourceURL;
            });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty UnitRadiusProperty = BindableProperty.Create(nameof(UnitRadius), typeof(int),
            typeof(RoundedCard), 0, propertyChanged: (bindable, oldValue, newValue) =>
            {
                RoundedCard owner = (RoundedCard)bindable;
                owner.privateUnitRadius = (int)newValue;
            }, defaultValueCreator: (bindable) =>
            {
                RoundedCard owner = (RoundedCard)bindable;
                return owner.privateUnitRadius;
            });

        /// <summary>
        /// The URL is held by the owned plate, so before the plate exists reads give null and
        /// writes are discarded.
        /// </summary>
        private string privatePlaneImageResourceURL
        {
            get
            {
                if (uiPlate != null)
                {
                    return uiPlate.PlaneImageResourceURL;
                }

                return null;
            }
            set
            {
                if (uiPlate != null)
                {
                    uiPlate.PlaneImageResourceURL = value;
                }
            }
        }
        private int privateUnitRadius
        {
            get => unitRadius;
            set
            {
                // An equal value returns early, so the plate, stroke view and inner line are not
                // touched again.
                if (value == unitRadius)
                {
                    return;
                }
                unitRadius = value;

                if (uiPlate != null)
                {
                    uiPlate.UnitRadius = value;
                }
                UnitCornerRadius = value;

                // The radius is also taken as the size type when it falls within the enum, e.g. 2
                // selects the type with value 2.
                if (IsUserDefinedUnitRadiusInSpec(unitRadius))
                {
                    UnitCornerRadiusSizeType = (UnitCornerRadiusSizeTypes)unitRadius;
                    enableCommonStrokeView = true;
                }
                else if (unitRadius == 0)
                {
                    enableCommonStrokeView = true;
                }
                else
                {
                    enableCommonStrokeView = false;
                }
                UpdateInnerLineCornerRadius(unitRadius);
            }
        }

        /// @brief Constructor for RoundedCard
        /// @SINCE_2_3_153
        /// @param preset The card's preset ID.
        public RoundedCard(string preset, int unitRadius = 2) : base(preset, false ,unitRadius, false)
        {
            Initialize();
        }

        /// @brief Constructor for local fast mode
        /// @since 2.3.154
        /// @param preset The card's preset ID.
        /// @param limitedFastMode The card's limited fast mode
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RoundedCard(string preset, bool limitedFastMode, int unitRadius = 2) : base(preset, false, unitRadius , limitedFastMode)
        {
            Initialize();
        }

        ///
        /// @brief URL of main plane image resource
        /// @SINCE_2_3_161
        /// @remarks This property is related with roundedCard's plane image resource URL
        /// @kind Property
        public string PlaneImageResourceURL
        {
            get => (string)GetValue(PlaneImageResourceURLProperty);
            set => SetValue(PlaneImageResourceURLProperty, value);
        }


        ///
        /// @brief unitRadius for UIPlate Radius Size
        /// @SINCE_2_3_152
        /// @remarks This API is related with RoundedCard feature and feature value
        /// @kind Property
        public int UnitRadius
        {
            get => (int)GetValue(UnitRadiusProperty);
            set => SetValue(UnitRadiusProperty, value);
        }

        /// @brief Create UIPlate for RoundedCard
        /// @SINCE_2_3_153
        /// @remarks This function can be overridden.
        /// @kind Method
        /// @return UIPlate
        internal override UIPlate CreateUIPlate(int unitRadius ,bool shaderRoundCorner)
        {
            // Unlike the base card plate, this one shows the focused-state stroke and takes the
            // radius at creation.
            UIPlate plate = new UIPlate("I_UIPlateRoundRect", shaderRoundCorner)
            {
                FocusedStateStrokeEnabled = true,
                BackgroundStrokeColorVisible = false,
                UnitRadius = unitRadius
            };

            return plate;
        }

        /// @cond

        ///
        /// @brief This method returns the plane color.
        /// @SINCE_2_3_153
        /// @remarks The result is config value, not a changed value
        /// @kind Method
        /// @return Tizen.NUI.Color
        internal override Color GetPlaneColor()
        {
            // Only the owned plate is read; with no plate the result is null, not the base colour.
            return uiPlate?.PlaneColorInternal;
        }

        /// @brief Set planecolor internal.
        /// @SINCE_2_3_153
        /// @param color Setting color
        /// @return void
        internal override void SetPlaneColor(Color color)
        {
            if (uiPlate != null)
            {
                uiPlate.PlaneColorInternal = color;
                return;
            }
        }

        /// @brief OnHighContrastChanged event.
        /// @SINCE_2_3_153
        /// @remarks OnHighContrastChanged is overridden for not use.
        /// @param void
        /// @kind Method
        /// @return void
        internal override void OnHandleHighcontrast()
        {
            // Do not use highContrast
        }
        /// @endcond

        private void Initialize()
        {
            StrokeEnabled = true;
        }
    }
}
