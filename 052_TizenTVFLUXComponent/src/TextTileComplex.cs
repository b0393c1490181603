namespace Tizen.TV.FLUX.Component
{
	using global::System;
	using Tizen.NUI;
	using Tizen.NUI.Binding;
	using Tizen.NUI.BaseComponents;
	using Tizen.NUI.Accessibility;
	using global::System.ComponentModel;


	/// <summary>
	/// \~English TextTile class. It has various layout And can be used with different UI configuration.
	/// </summary>
	public class TextTileComplex : TextTileBase
	{
		/// <summary>
        /// \~English Slider handle color theme id
        /// </summary>
        public const string SliderHandleThemeColor = "SliderHandleColor";

		/// <summary>
		///
		/// Override the preset. This preset should be same as TextTileBase.
		/// </summary>
		private TextTileComplexPresetBase textTilePreset;

		/// <summary>
		/// Caches the last value given to the slider visibility setter. The title, indicator and
		/// resource URL setters check this field, not the slider view, so they are dropped while it
		/// is false. Set SliderVisibility to true before assigning those properties.
		/// </summary>
		private bool sliderVisibility = false;

		/// <summary>
		/// \~English Constructor
		/// </summary>
		/// <param name="preset">\~English preset type (TextTile, TextTileComplex).</param>
		/// <param name="enableUIPlte">\~English Boolean to Enable Or Disable UI Plate</param>
		public TextTileComplex(string preset, bool enableUIPlte = true) : base(preset, enableUIPlte)
		{
			Initialize();
		}

		/// <summary>
		/// \~English Update Child View Layout Information.
		///
		/// It will be called top-down from the function that caller newly allocated.
		/// This function will not invoke child's UpdateLayout(), Because custom View does not have parent.
		/// So, custom View's child should be updated in this function also.
		/// </summary>
		public override void UpdateLayout()
		{
			// With no root layout there is nothing to size. The tile height, the UI plate and the
			// inner component are all left untouched.
			if (textTilePreset.RootLayout == null)
			{
				return;
			}

			// A width of zero or less is not pushed down, so the root layout keeps its own width.
			if (UnitSizeWidth > 0)
			{
				textTilePreset.RootLayout.UnitSizeWidth = UnitSizeWidth;
			}

			/** Call update layout of BaseComponent
			 * All layouts of sub TextTilePreset are also updated by auto layout
			 * Thus need not invoke sub layout update function by manual.
			 */
			textTilePreset.RootLayout.UpdateLayout();

			// Height flows upward: the root layout decides it from its content and the tile adopts
			// it. The comparison avoids a redundant set when nothing changed.
			if (this.UnitSizeHeight != textTilePreset.RootLayout.UnitSizeHeight)
			{
				this.UnitSizeHeight = textTilePreset.RootLayout.UnitSizeHeight;
			}

			// Must come after the height update above, because the plate takes the tile's final
			// UnitSize, including the new height.
			if (commonUIplate != null && commonUIplateAdded == true)
			{
				commonUIplate.UnitSize = this.UnitSize;
				commonUIplate.UpdateLayout();
			}

			// The first child of "ComponentArea" is laid out by hand. The root layout pass does
			// not reach into it.
			if ( (GetElement("ComponentArea") as Component) is Component area )
			{
				if ( (area.GetChildAt(0) as ComponentBase) is ComponentBase internalComponent )
				{
					internalComponent.UpdateLayout();
				}
			}
		}
		#region Internal Reference Property
		#region Support Binding Property

		/// <summary>
		/// Every bindable property here stores nothing itself. propertyChanged forwards the value
		/// to a private property that writes it into the preset views.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for MainText
		/// <value>TextTile main text</value> </summary>
		public new static readonly BindableProperty MainTextProperty =
			BindableProperty.Create(nameof(MainText),// Make BindableProperty with ID
						typeof(string),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(string),	// Default value when property is did not set
						defaultValueCreator: (bindable) =>	// default value when property can be read and the value is null
						{
							// defaultValueCreator reads the live value back from the preset, so
							// GetValue reflects the current view state before any binding sets it.
							var instance = (TextTileComplex)bindable;
							return instance.privateMainText;
						},
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							// MainText is kept in the base class's MainTextBase, not in this
							// class's preset.
							instance.privateMainText = (string)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SubText
		/// <value>TextTile sub text</value> </summary>
		public static readonly BindableProperty SubTextProperty =
			BindableProperty.Create(nameof(SubText),// Make BindableProperty with ID
						typeof(string),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(string),	// Default value when property is did not set
						defaultValueCreator: (bindable) =>	// default value when property can be read and the value is null
						{
							var instance = (TextTileComplex)bindable;
							return instance.privateSubText;
						},
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSubText = (string)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderVisibility
		/// <value>true if TextTile slider visibility</value> </summary>
		public new static readonly BindableProperty SliderVisibilityProperty =
			BindableProperty.Create(nameof(SliderVisibility),// Make BindableProperty with ID
						typeof(bool),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(bool),	// Default value when property is did not set
						defaultValueCreator: (bindable) =>	// default value when property can be read and the value is null
						{
							var instance = (TextTileComplex)bindable;
							return instance.privateSliderVisibility;
						},
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderVisibility = (bool)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderMaxValue
		/// <value>SliderMaxValue</value> </summary>
		public new static readonly BindableProperty SliderMaxValueProperty =
			BindableProperty.Create(nameof(SliderMaxValue),// Make BindableProperty with ID
						typeof(int),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(int),	// Default value when property is did not set
						defaultValueCreator: (bindable) =>	// default value when property can be read and the value is null
						{
							var instance = (TextTileComplex)bindable;
							return instance.privateSliderMaxValue;
						},
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderMaxValue = (int)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderMinValue
		/// <value>SliderMinValue</value> </summary>
		public new static readonly BindableProperty SliderMinValueProperty =
			BindableProperty.Create(nameof(SliderMinValue),// Make BindableProperty with ID
						typeof(int),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(int),	// Default value when property is did not set
						defaultValueCreator: (bindable) =>	// default value when property can be read and the value is null
						{
							var instance = (TextTileComplex)bindable;
							return instance.privateSliderMinValue;
						},
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderMinValue = (int)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderCurrentValue
		/// <value>SliderCurrentValue</value> </summary>
		public new static readonly BindableProperty SliderCurrentValueProperty =
			BindableProperty.Create(nameof(SliderCurrentValue),// Make BindableProperty with ID
						typeof(int),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(int),	// Default value when property is did not set
						defaultValueCreator: (bindable) =>	// default value when property can be read and the value is null
						{
							var instance = (TextTileComplex)bindable;
							return instance.privateSliderCurrentValue;
						},
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderCurrentValue = (int)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderTrackPreset
		/// <value>SliderTrackPreset</value> </summary>
		public static readonly BindableProperty SliderTrackPresetProperty =
			BindableProperty.Create(nameof(SliderTrackPreset),// Make BindableProperty with ID
						typeof(string),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(string),	// Default value when property is did not set
						defaultValueCreator: (bindable) =>	// default value when property can be read and the value is null
						{
							var instance = (TextTileComplex)bindable;
							return instance.privateSliderTrackPreset;
						},
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderTrackPreset = (string)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderIndicatorPreset
		/// <value>SliderIndicatorPreset</value> </summary>
		public static readonly BindableProperty SliderIndicatorPresetProperty =
			BindableProperty.Create(nameof(SliderIndicatorPreset),// Make BindableProperty with ID
						typeof(string),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(string),	// Default value when property is did not set
						defaultValueCreator: (bindable) =>	// default value when property can be read and the value is null
						{
							var instance = (TextTileComplex)bindable;
							return instance.privateSliderIndicatorPreset;
						},
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderIndicatorPreset = (string)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderStep
		/// <value>SliderStep</value> </summary>
		public new static readonly BindableProperty SliderStepProperty =
			BindableProperty.Create(nameof(SliderStep),// Make BindableProperty with ID
						typeof(int),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(int),	// Default value when property is did not set
						defaultValueCreator: (bindable) =>	// default value when property can be read and the value is null
						{
							var instance = (TextTileComplex)bindable;
							return instance.privateSliderStep;
						},
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderStep = (int)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderHandleUnitSize
		/// <value>SliderHandleUnitSize</value> </summary>
		public new static readonly BindableProperty SliderHandleUnitSizeProperty =
			BindableProperty.Create(nameof(SliderHandleUnitSize),// Make BindableProperty with ID
						typeof(UnitSize),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(UnitSize),	// Default value when property is did not set
						defaultValueCreator: (bindable) =>	// default value when property can be read and the value is null
						{
							var instance = (TextTileComplex)bindable;
							return instance.privateSliderHandleUnitSize;
						},
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderHandleUnitSize = (UnitSize)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderHandleOverlayColorPreset
		/// <value>SliderHandleOverlayColorPreset</value> </summary>
		public static readonly BindableProperty SliderHandleOverlayColorPresetProperty =
			BindableProperty.Create(nameof(SliderHandleOverlayColorPreset),// Make BindableProperty with ID
						typeof(string),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(string),	// Default value when property is did not set
						defaultValueCreator: (bindable) =>	// default value when property can be read and the value is null
						{
							var instance = (TextTileComplex)bindable;
							return instance.privateSliderHandleOverlayColorPreset;
						},
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderHandleOverlayColorPreset = (string)newValue;
						});

		/// <summary>
		/// This property has no defaultValueCreator. SliderTitleLeftVisibility is set-only, so its
		/// value cannot be read back from the view.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderTitleLeftVisibility
		/// <value>true if slider left title visibility</value> </summary>
		public static readonly BindableProperty SliderTitleLeftVisibilityProperty =
			BindableProperty.Create(nameof(SliderTitleLeftVisibility),// Make BindableProperty with ID
						typeof(bool),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(bool),	// Default value when property is did not set
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderTitleLeftVisibility = (bool)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderTitleRightVisibility
		/// <value>true if slider right title visibility</value> </summary>
		public static readonly BindableProperty SliderTitleRightVisibilityProperty =
			BindableProperty.Create(nameof(SliderTitleRightVisibility),// Make BindableProperty with ID
						typeof(bool),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(bool),	// Default value when property is did not set
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderTitleRightVisibility = (bool)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderTitleLeft
		/// <value>SliderTitleLeft</value> </summary>
		public static readonly BindableProperty SliderTitleLeftProperty =
			BindableProperty.Create(nameof(SliderTitleLeft),// Make BindableProperty with ID
						typeof(string),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(string),	// Default value when property is did not set
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderTitleLeft = (string)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderTitleRight
		/// <value>SliderTitleRight</value> </summary>
		public static readonly BindableProperty SliderTitleRightProperty =
			BindableProperty.Create(nameof(SliderTitleRight),// Make BindableProperty with ID
						typeof(string),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(string),	// Default value when property is did not set
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderTitleRight = (string)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderPlusIndicatorVisibility
		/// <value>true if slider plus indicator visibility</value> </summary>
		public static readonly BindableProperty SliderPlusIndicatorVisibilityProperty =
			BindableProperty.Create(nameof(SliderPlusIndicatorVisibility),// Make BindableProperty with ID
						typeof(bool),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(bool),	// Default value when property is did not set
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderPlusIndicatorVisibility = (bool)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderMinusIndicatorVisibility
		/// <value>true if slider minus indicator visibility</value> </summary>
		public static readonly BindableProperty SliderMinusIndicatorVisibilityProperty =
			BindableProperty.Create(nameof(SliderMinusIndicatorVisibility),// Make BindableProperty with ID
						typeof(bool),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(bool),	// Default value when property is did not set
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderMinusIndicatorVisibility = (bool)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderPlusIndicatorResourceURL
		/// <value>SliderPlusIndicatorResourceURL</value> </summary>
		public static readonly BindableProperty SliderPlusIndicatorResourceURLProperty =
			BindableProperty.Create(nameof(SliderPlusIndicatorResourceURL),// Make BindableProperty with ID
						typeof(string),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(string),	// Default value when property is did not set
						defaultValueCreator: (bindable) =>	// default value when property can be read and the value is null
						{
							var instance = (TextTileComplex)bindable;
							return instance.privateSliderPlusIndicatorResourceURL;
						},
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderPlusIndicatorResourceURL = (string)newValue;
						});

		[EditorBrowsable(EditorBrowsableState.Never)]
		/// \~English <summary>Bindable Property for SliderMinusIndicatorResourceURL
		/// <value>SliderMinusIndicatorResourceURL</value> </summary>
		public static readonly BindableProperty SliderMinusIndicatorResourceURLProperty =
			BindableProperty.Create(nameof(SliderMinusIndicatorResourceURL),// Make BindableProperty with ID
						typeof(string),				// Type of value
						typeof(TextTileComplex),	// Context type of BindableProprty
						defaultValue: default(string),	// Default value when property is did not set
						defaultValueCreator: (bindable) =>	// default value when property can be read and the value is null
						{
							var instance = (TextTileComplex)bindable;
							return instance.privateSliderMinusIndicatorResourceURL;
						},
						propertyChanged: (bindable, oldValue, newValue) =>
						{	// Property changed event
							var instance = (TextTileComplex)bindable;
							instance.privateSliderMinusIndicatorResourceURL = (string)newValue;
						});

		#endregion

		/// <summary>
		/// \~English main text of the TextTileComplex.
		/// </summary>
		public string MainText
		{
			get => (string)GetValue(MainTextProperty);
			set => SetValue(MainTextProperty, value);
		}

		private string privateMainText
		{
			get => base.MainTextBase;
			set => base.MainTextBase = value;
		}

		/// <summary>
		/// \~English sub-text of the TextTileComplex. The default <see cref="Alignment"/> is Center.
		/// </summary>
		public string SubText
		{
			get => (string)GetValue(SubTextProperty);
			set => SetValue(SubTextProperty, value);
		}

		private string privateSubText
		{
			get => textTilePreset.SubTextObj?.Text;
			set
			{
				// The size handler is attached only while SubTextObj is still null and SubText is
				// a TextBox. Once SubTextObj is non-null, later sets skip this step, so repeated
				// text changes do not add duplicate handlers.
				if(textTilePreset.SubTextObj == null && textTilePreset.SubText is TextBox textBox)
				{
					textBox.SizeChangedEvent += OnSubTextSizeChanged;
				}

				// Without a sub text view the value is dropped and no layout pass runs.
				if ( textTilePreset.SubText != null )
				{
					textTilePreset.SubText.Text = value;
					// New text can change the sub text height. Relaying out here lets the tile
					// height follow it.
					UpdateLayout();
				}
			}
		}

		/// <summary>
		/// \~English Gets or sets whether the slider is shown.
		/// </summary>
		public bool SliderVisibility
		{
			get => (bool)GetValue(SliderVisibilityProperty);
			set => SetValue(SliderVisibilityProperty, value);
		}

		private bool privateSliderVisibility
		{
			// The getter reads the slider view itself and returns false when there is no slider.
			// It can differ from the cached sliderVisibility field.
			get => textTilePreset.SliderObj?.Visibility ?? false;
			set
			{
				// The comparison uses the cached field, not the slider's real visibility.
				// Repeating the same value therefore neither calls Show/Hide nor runs UpdateLayout
				// again.
				if ( sliderVisibility == value ) return;

				sliderVisibility = value;

				if ( sliderVisibility )
				{
					textTilePreset.Slider?.Show();
				}
				else
				{
					textTilePreset?.Slider?.Hide();
				}
				// Showing or hiding the slider changes the content height, so the tile's
				// UnitSizeHeight must be recomputed from the root layout.
				UpdateLayout();
			}
		}

		/// <summary>
		/// \~English Gets or sets the slider max value.
		/// </summary>
		public int SliderMaxValue
		{
			get => (int)GetValue(SliderMaxValueProperty);
			set => SetValue(SliderMaxValueProperty, value);
		}

		private int privateSliderMaxValue
		{
			get => textTilePreset.SliderObj?.MaxValue ?? 0;
			set
			{
				if ( textTilePreset.Slider != null )
				{
					// Max and min are forwarded independently, with no check here that min does
					// not exceed max. Either can be set first.
					textTilePreset.Slider.MaxValue = value;
				}
			}
		}

		/// <summary>
		/// \~English Gets or sets the slider min value.
		/// </summary>
		public int SliderMinValue
		{
			get => (int)GetValue(SliderMinValueProperty);
			set => SetValue(SliderMinValueProperty, value);
		}

		private int privateSliderMinValue
		{
			get => textTilePreset.SliderObj?.MinValue ?? 0;
			set
			{
				if ( textTilePreset.Slider != null )
				{
					textTilePreset.Slider.MinValue = value;
				}
			}
		}

		/// <summary>
		/// \~English Gets or sets the slider current value.
		/// </summary>
		public int SliderCurrentValue
		{
			get => (int)GetValue(SliderCurrentValueProperty);
			set => SetValue(SliderCurrentValueProperty, value);
		}

		private int privateSliderCurrentValue
		{
			get => textTilePreset.SliderObj?.CurrentValue ?? 0;
			set
			{
				if ( textTilePreset.Slider != null )
				{
					// The current value is passed to the slider unclamped. Any limiting to min and
					// max happens in the slider, not here.
					textTilePreset.Slider.CurrentValue = value;
				}
			}
		}

		/// <summary>
		/// \~English Gets or sets the slider track preset.
		/// </summary>
		public string SliderTrackPreset
		{
			get => (string)GetValue(SliderTrackPresetProperty);
			set => SetValue(SliderTrackPresetProperty, value);
		}

		private string privateSliderTrackPreset
		{
			get => textTilePreset.SliderObj?.TrackPreset;
			set
			{
				if ( textTilePreset.Slider != null )
				{
					textTilePreset.Slider.TrackPreset = value;
				}
			}
		}

		/// <summary>
		/// \~English Gets or sets the slider indicator preset.
		/// </summary>
		public string SliderIndicatorPreset
		{
			get => (string)GetValue(SliderIndicatorPresetProperty);
			set => SetValue(SliderIndicatorPresetProperty, value);
		}

		private string privateSliderIndicatorPreset
		{
			get => textTilePreset.SliderObj?.IndicatorPreset;
			set
			{
				if ( textTilePreset.Slider != null )
				{
					textTilePreset.Slider.IndicatorPreset = value;
				}
			}
		}

		/// <summary>
		/// \~English Gets or sets the unit of the gesture which shows how much contents are scrolled by swipe gesture.
		/// </summary>
		/// <remarks>Value must be equal or greater than 1.</remarks>
		public int SliderStep
		{
			get => (int)GetValue(SliderStepProperty);
			set => SetValue(SliderStepProperty, value);
		}

		private int privateSliderStep
		{
			// Without a slider the step reads as 1, matching the rule that a step must be at least
			// 1.
			get => textTilePreset.SliderObj?.Step ?? 1;
			set
			{
				if ( textTilePreset.Slider != null )
				{
					// The value is passed through without range checks. Keeping the step at 1 or
					// more is left to the caller.
					textTilePreset.Slider.Step = value;
				}
			}
		}

		/// <summary>
		/// Unit size of slider hendle.
		/// </summary>
		public UnitSize SliderHandleUnitSize
		{
			get => (UnitSize)GetValue(SliderHandleUnitSizeProperty);
			set => SetValue(SliderHandleUnitSizeProperty, value);
		}

		/// <summary>
		/// \~English Gets or sets the unit size of the slider handle.
		/// </summary>
		private UnitSize privateSliderHandleUnitSize
		{
			get => textTilePreset.SliderObj?.HandleUnitSize;
			set
			{
				if ( textTilePreset.Slider != null )
				{
					textTilePreset.Slider.HandleUnitSize = value;
				}
			}
		}

		/// <summary>
		/// \~English Gets or sets the slider handle color preset. It has higher priority than "SliderHandleThemeColor".
		/// This property applies to the slider handle's overlay view.
		/// </summary>
		public string SliderHandleOverlayColorPreset
		{
			get => (string)GetValue(SliderHandleOverlayColorPresetProperty);
			set => SetValue(SliderHandleOverlayColorPresetProperty, value);
		}

		private string privateSliderHandleOverlayColorPreset
		{
			// The null-conditional on SliderObj also covers the indexer, so the getter returns
			// null without a slider. The indexer key must match the one used in the setter.
			get => textTilePreset.SliderObj?.ThemeColor[ "HandleOverlayColorInternal" ].ColorPreset;
			set
			{
				if ( textTilePreset.Slider != null )
				{
					// Writes the overlay color preset under the same theme key the getter reads.
					textTilePreset.Slider.ThemeColor[ "HandleOverlayColorInternal" ].ColorPreset = value;
				}
			}
		}
		/// <summary>
		/// Set title left visbility.
		/// </summary>
		public bool SliderTitleLeftVisibility
		{
			// Set-only: the value goes straight through the bindable property to the slider's
			// front title visibility.
			set => SetValue(SliderTitleLeftVisibilityProperty, value);
		}

		/// <summary>
		/// Set title right visbility.
		/// </summary>
		public bool SliderTitleRightVisibility
		{
			set => SetValue(SliderTitleRightVisibilityProperty, value);
		}

		private bool privateSliderTitleLeftVisibility
		{
			set
			{
				// Ignored while the slider is hidden. The call is not queued, so the value is
				// lost, not applied later.
				if ( !sliderVisibility ) return;
				if ( textTilePreset.Slider != null )
				{
					textTilePreset.Slider.TitleFrontVisibility = value;
				}
				// A title appearing or disappearing can change the slider's size, so the layout is
				// recomputed.
				UpdateLayout();
			}
		}

		private bool privateSliderTitleRightVisibility
		{
			set
			{
				// Same rule as the left title: dropped while the slider is hidden.
				if ( !sliderVisibility ) return;
				if ( textTilePreset.Slider != null )
				{
					textTilePreset.Slider.TitleBackVisibility = value;
				}
				UpdateLayout();
			}
		}

		/// <summary>
		/// Set title left label/
		/// </summary>
		public string SliderTitleLeft
		{
			set => SetValue(SliderTitleLeftProperty, value);
		}

		/// <summary>
		/// Set title right label
		/// </summary>
		public string SliderTitleRight
		{
			set => SetValue(SliderTitleRightProperty, value);
		}

		private string privateSliderTitleLeft
		{
			set
			{
				// Title text is dropped while the slider is hidden. No layout pass follows,
				// because only the visibility setters relayout.
				if ( !sliderVisibility ) return;
				if ( textTilePreset.Slider != null )
				{
					textTilePreset.Slider.TitleLeft = value;
				}
			}
		}

		private string privateSliderTitleRight
		{
			set
			{
				if ( !sliderVisibility ) return;
				if ( textTilePreset.Slider != null )
				{
					textTilePreset.Slider.TitleRight = value;
				}
			}
		}

		/// <summary>
		/// Set plus indicator visibility. It can be seen only when the 'min' and 'max' are different.
		/// </summary>
		public bool SliderPlusIndicatorVisibility
		{
			set => SetValue(SliderPlusIndicatorVisibilityProperty, value);
		}

		/// <summary>
		/// Set minus indicator visibility. It can be seen only when the 'min' and 'max' are different.
		/// </summary>
		public bool SliderMinusIndicatorVisibility
		{
			set => SetValue(SliderMinusIndicatorVisibilityProperty, value);
		}

		private bool privateSliderPlusIndicatorVisibility
		{
			set
			{
				// Indicator visibility is dropped while the slider is hidden. The public doc says
				// the slider shows indicators only when min and max differ.
				if ( !sliderVisibility ) return;
				if ( textTilePreset.Slider != null )
				{
					textTilePreset.Slider.PlusIndicatorVisibility = value;
				}
				// Indicators can change the slider's width, so the tile is relaid out.
				UpdateLayout();
			}
		}

		private bool privateSliderMinusIndicatorVisibility
		{
			set
			{
				if ( !sliderVisibility ) return;
				if ( textTilePreset.Slider != null )
				{
					textTilePreset.Slider.MinusIndicatorVisibility = value;
				}
				UpdateLayout();
			}
		}

		/// <summary>
		/// Set plus indicator's iamge resource URL.
		/// </summary>
		public string SliderPlusIndicatorResourceURL
		{
			get => (string)GetValue(SliderPlusIndicatorResourceURLProperty);
			set => SetValue(SliderPlusIndicatorResourceURLProperty, value);
		}

		/// <summary>
		/// Set minus indicator's iamge resource URL.
		/// </summary>
		public string SliderMinusIndicatorResourceURL
		{
			get => (string)GetValue(SliderMinusIndicatorResourceURLProperty);
			set => SetValue(SliderMinusIndicatorResourceURLProperty, value);
		}

		private string privateSliderPlusIndicatorResourceURL
		{
			get => textTilePreset.SliderObj?.PlusIndicatorResourceURL;
			set
			{
				// The resource URL is dropped while the slider is hidden. The getter still reads
				// the slider directly, so it can return an older URL.
				if ( !sliderVisibility ) return;
				if ( textTilePreset.Slider != null )
				{
					textTilePreset.Slider.PlusIndicatorResourceURL = value;
				}
			}
		}

		private string privateSliderMinusIndicatorResourceURL
		{
			get => textTilePreset.SliderObj?.MinusIndicatorResourceURL;
			set
			{
				// Same rule as the plus indicator URL: ignored until the slider is visible.
				if ( !sliderVisibility ) return;
				if ( textTilePreset.Slider != null )
				{
					textTilePreset.Slider.MinusIndicatorResourceURL = value;
				}
			}
		}

		#endregion
		#region Internal Implementation

		/*
		 * This function should be overridden by each BaseComponent contain TextTilePreset
		 * do not have TextTilePreset related function in here
		 * */
		/// <summary>
		/// \~English Dispose Processing.
		///
		/// </summary>
		/// <param name="type">Dispose type-Indicates explicit dispose.</param>
		protected override void Dispose(DisposeTypes type)
		{
			// A second Dispose call returns here, so the handler is not removed twice and
			// base.Dispose is not run again.
			if ( disposed )
			{
				return;
			}
			// The handler is removed only on explicit dispose. On implicit dispose the managed
			// views are left as they are.
			if ( type == DisposeTypes.Explicit )
			{
				if ( textTilePreset.SubTextObj != null )
				{
					textTilePreset.SubTextObj.SizeChangedEvent -= OnSubTextSizeChanged;
				}
			}
			base.Dispose(type);
			// Cleared after base.Dispose. Any property getter or setter used after this point
			// dereferences a null preset and throws NullReferenceException.
			textTilePreset = null;
		}

		/// <summary>
		/// Set resource And configure visibility And add to the TextTilePreset Layout(Root).
		/// This operation is same with constructor.
		/// </summary>
		private void Initialize()
		{
			// Runs after the base constructor has stored the preset. It throws if the preset is
			// not a TextTileComplexPresetBase, so every other member can assume textTilePreset is
			// non-null until Dispose.
			textTilePreset = preset as TextTileComplexPresetBase ?? throw new ArgumentNullException("preset was wrong : " + preset);
		}
		/// <summary>
		/// Updates the root layout once the sub text has a valid size.
		/// </summary>
		private void OnSubTextSizeChanged(object sender, EventArgs e)
		{
			// Only TextBox senders are handled; other senders are ignored.
			if (sender is TextBox subText)
			{
				// Size events with a zero width or height are ignored. The root layout is updated
				// only once the sub text has a real size.
				if ( subText.SizeWidth > 0f && subText.SizeHeight > 0f )
				{
					textTilePreset.RootLayout?.UpdateLayout();
				}
			}
		}
		#endregion
	}
}
