using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.Binding;
using System.Collections.Generic;
using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Presents a text tile that has main text
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextTileSingleLine : TextTileBase
    {
        private TextTileSingleLinePresetBase textTilePreset;

        /// <summary>
        /// The TextTileSingleLine constructor.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TextTileSingleLine(string preset, bool enableUIPlte = true) : base(preset, enableUIPlte)
        {
            Initialize();
        }

        /// <summary>
        /// The TextTileSingleLine constructor.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TextTileSingleLine(string preset, SelectionTypes selectionType, bool enableUIPlte = true) : base(preset, enableUIPlte, selectionType)
        {
            Initialize();
        }

        /// <summary>
        /// The TextTileSingleLine constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TextTileSingleLine(bool enableSubTextCreateOnDemand, string preset, bool enableUIPlte = true) : base(preset, enableUIPlte)
        {
            // This overload lets the caller choose whether sub texts are created on demand. The
            // other constructors default to false.
            Initialize(enableSubTextCreateOnDemand);
        }

        /// <summary>
        /// The TextTileSingleLine constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TextTileSingleLine(bool enableSubTextCreateOnDemand, string preset, SelectionTypes selectionType, bool enableUIPlte = true) : base(preset, enableUIPlte, selectionType)
        {
            Initialize(enableSubTextCreateOnDemand);
        }

        #region BindableProperty

        /// <summary>
        /// Identifies the MainText bindable property.
        /// </summary>
        /// <remarks>
        /// This API supports the InHouse infrastructure and is not intended to be used directly from your code.<br />
        /// Value type : string[readwrite]<br />
        /// Default : null
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty MainTextProperty = BindableProperty.Create("MainText", typeof(string), typeof(TextTileSingleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var obj = (TextTileSingleLine)bindable;
                // Setting the main text also recalculates the reserved width and the root layout,
                // as the private setter shows.
                obj.privateMainText = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var obj = (TextTileSingleLine)bindable;
                return obj.privateMainText;
            });

        /// <summary>
        /// Identifies the SubText1 bindable property.
        /// </summary>
        /// <remarks>
        /// This API supports the InHouse infrastructure and is not intended to be used directly from your code.<br />
        /// Value type : string[readwrite]<br />
        /// Default : null
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText1Property = BindableProperty.Create("SubText1", typeof(string), typeof(TextTileSingleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var obj = (TextTileSingleLine)bindable;
                obj.privateSubText1 = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var obj = (TextTileSingleLine)bindable;
                return obj.privateSubText1;
            });

        /// <summary>
        /// Identifies the SubText1PropertyMapProperty bindable property.
        /// </summary>
        /// <remarks>
        /// This API supports the InHouse infrastructure and is not intended to be used directly from your code.<br />
        /// Value type : Dictionary[write]
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText1PropertyMapProperty = BindableProperty.Create("SubText1PropertyMap", typeof(Dictionary<string, object>), typeof(TextTileSingleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var obj = (TextTileSingleLine)bindable;
                obj.privateSubText1PropertyMap = (Dictionary<string, object>)newValue;
            });

        /// <summary>
        /// Identifies the SubText1Weight bindable property.
        /// Identifies the layout weight of the SubText1.
        /// </summary>
        /// <remarks>
        /// This API supports the InHouse infrastructure and is not intended to be used directly from your code.<br />
        /// Value type : int[write]<br />
        /// Default : 0
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText1WeightProperty = BindableProperty.Create("SubText1Weight", typeof(int), typeof(TextTileSingleLine), 0,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                // The default is 0. A bindable property raises propertyChanged only when the value
                // differs, so setting 0 on a fresh tile never reaches the view.
                var obj = (TextTileSingleLine)bindable;
                obj.privateSubText1Weight = (int)newValue;
            });

        /// <summary>
        /// Sets or gets the Main text.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public string MainText
        {
            get
            {
                return (string)GetValue(MainTextProperty);
            }
            set
            {
                SetValue(MainTextProperty, value);
            }
        }

        /// <summary>
        /// Sets or gets the Sub text 1.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public string SubText1
        {
            get
            {
                return (string)GetValue(SubText1Property);
            }
            set
            {
                SetValue(SubText1Property, value);
            }
        }

        /// <summary>
        /// Sets the Dictionary data.
        /// Can set the properties of the SubText1 by Dictionary.
        /// </summary>
        /// <remarks>
        /// Map data is the same data of object.SetProperty of NUI. <br />
        /// How to process the map data is the same. <br />
        /// When using the map written in XAML, Consider how you write map data in XAML. <br />
        /// <br />
        /// **Json always uses enum via string. <br />
        /// *VerticalAlignment should be use a word of enum Tizen.NUI.VerticalAlignment([Top/Center/Bottom], Not Case Sensitive). <br />
        /// e.g. "verticalAlignment" : "top", <br />
        /// <br />
        /// **XAML should use enum for some properties. <br />
        /// *VerticalAlignment should be use a word of enum type "{x:Static nui:VerticalAlignment.Top}". You should add a namespace of Tizen.NUI to xaml element of View which has SubText1PropertyMap.<br />
        /// e..g xmlns:nui = "clr-namespace:Tizen.NUI;assembly=Tizen.NUI". <br />
        /// e.g. <key="verticalAlignment" value="{x:Static nui:VerticalAlignment.Top}" />. <br />
        /// <br />
        /// <br />
        /// Here's a list of properties that should use an enum through the csx file. <br />
        /// *VerticalAlignment should be use a word of enum type "{x:Static nui:VerticalAlignment.Top}" of XAML / "top" of Json. <br />
        /// *Target properties : verticalAlignment. <br />
        /// <br />
        /// This Property is Deprecated(Since API 5). <br />
        /// This is to solve the problem that the previous style type cannot be distinguished. <br />
        /// If you don't set the property Stylein xaml, Processed normally. <br />
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Dictionary<string, object> SubText1PropertyMap
        {
            set
            {
                SetValue(SubText1PropertyMapProperty, value);
            }
        }

        /// <summary>
        /// Sets the Weight of the SubText1.
        /// </summary>
        /// <remarks>
        /// Invalid if this object has not its own size.<br />
        /// The layout weight is ignored if its width also has specified in LayoutParam.<br />
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public int SubText1Weight
        {
            set
            {
                SetValue(SubText1WeightProperty, value);
            }
        }

        #endregion

        private string privateMainText
        {
            get
            {
                return MainTextBase;
            }
            set
            {
                MainTextBase = value;
                // The reserved width of the main info area is recalculated first, because the main
                // text change can alter it. The root layout update then uses that width.
                UpdateUIForMainInfoAreaWidthReserved();
                UpdateUIWhenRootLayoutHasSize();
            }
        }

        private string privateSubText1
        {
            get
            {
                if(textTilePreset.SubText1R != null)
                {
                    return textTilePreset.SubText1R.Text;
                }

                // Unlike the double-line tile, a missing SubText1R view reads as an empty string,
                // not null.
                return string.Empty;
            }
            set
            {
                if (textTilePreset.SubText1R != null)
                {
                    // A null or empty value hides the view instead of showing an empty box. The
                    // old text stays in the view while it is hidden.
                    if (string.IsNullOrEmpty(value))
                    {
                        ((View)textTilePreset.SubText1R).Hide();
                        // Hiding removes the sub text from the layout, so the root layout is
                        // updated straight away when it already has a size.
                        UpdateUIWhenRootLayoutHasSize();
                    }
                    else
                    {
                        ((View)textTilePreset.SubText1R).Show();
                        // The text is assigned after Show, so the view is already visible when it
                        // changes.
                        textTilePreset.SubText1R.Text = value;
                        // The layout is refreshed after the new text is assigned.
                        UpdateUIWhenRootLayoutHasSize();
                    }
                }
            }
        }

        private Dictionary<string, object> privateSubText1PropertyMap
        {
            set
            {
                // A null map is ignored, and the current properties of the sub text stay as they
                // are.
                if (value == null)
                {
                    return;
                }

                // The property map targets SubText1, while the text and the weight target
                // SubText1R.
                var subText = textTilePreset.SubText1;
                if (subText != null)
                {
                    value = new Dictionary<string, object>(value);
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        // Keys the sub text refuses to change are removed from a copy of the map
                        // that was passed in. Only the remaining keys are applied.
                        if (!subText.CanBeChanged(item.Key))
                        {
                            value.Remove(item.Key);
                        }
                    }
                    // The whole filtered map is applied in one call.
                    subText.SetProperty(value);
                }
            }
        }

        private int privateSubText1Weight
        {
            set
            {
                var subText = textTilePreset.SubText1R;
                if (subText != null)
                {
                    // The weight goes into the layout parameters of SubText1R. It shares the row
                    // with the other items according to their weights.
                    subText.LayoutParam.Weight = value;
                }
            }
        }

        /// <summary>
        /// This follows the same order as the double-line tile: guard against repeat calls, dispose
        /// the base, then drop the preset.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (disposed)
            {
                return;
            }

            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                //Release your own managed resources here.
                //You should release all of your own disposable objects here.
            }
            base.Dispose(type);
            textTilePreset = null;
        }

        internal bool MainTextMarkupEnabled
        {
            get
            {
                // When the preset has no MainText view, markup reads as disabled and writes are
                // dropped.
                if (textTilePreset.MainText != null)
                {
                    return textTilePreset.MainText.EnableMarkup;
                }

                return false;
            }
            set
            {
                if (textTilePreset.MainText != null)
                {
                    textTilePreset.MainText.EnableMarkup = value;
                }
            }
        }

        /// <summary>
        /// The reserved width of the main info area is recomputed before each layout pass, so the
        /// layout works from current text.
        /// </summary>
        internal override void PreUpdateLayout()
        {
            UpdateUIForMainInfoAreaWidthReserved();
        }

        private void Initialize(bool enableSubTextCreateOnDemand = false)
        {
            // The preset must be a TextTileSingleLinePresetBase, or construction fails.
            textTilePreset = preset as TextTileSingleLinePresetBase;
            if (textTilePreset == null)
            {
                throw new ArgumentNullException("preset was wrong : " + preset);
            }

            // The on-demand flag is set only after the preset type has been checked. The two
            // constructors without the flag leave it false.
            textTilePreset.EnableSubTextCreateOnDemand = enableSubTextCreateOnDemand;
        }
    };
}
