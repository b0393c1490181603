using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.Binding;
using System.Collections.Generic;
using System;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Presents a text tile that has main text and two sub text based on TextTileBase
    /// </summary>
    /// <since_tizen> 9 </since_tizen>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TextTileDoubleLine : TextTileBase
    {
        private TextTileDoubleLinePresetBase textTilePreset;

        /// <summary>
        /// Create a TextTileDoubleLine by preset.
        /// </summary>
        /// <param name="preset">The preset name</param>
        /// <param name="enableUIPlate">Enable UIPlate or not</param>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TextTileDoubleLine(string preset, bool enableUIPlate = true) : base(preset, enableUIPlate)
        {
            // Initialize runs only after the base constructor has finished. Code reached from the
            // base constructor therefore sees textTilePreset as null.
            Initialize();
        }

        /// <summary>
        /// Create a TextTileDoubleLine by preset.
        /// </summary>
        /// <param name="preset">The preset name</param>
        /// <param name="selectionType">The selection type</param>
        /// <param name="enableUIPlte">Enable UIPlate or not</param>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TextTileDoubleLine(string preset, SelectionTypes selectionType, bool enableUIPlte = true) : base(preset, enableUIPlte, selectionType)
        {
            // This overload also passes the selection type to the base. It shares the same
            // Initialize, so the preset type rule is the same.
            Initialize();
        }

        /// <summary>
        /// Dispose This Object
        /// </summary>
        /// <param name="type">DisposeTypes</param>
        /// <since_tizen> 9 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void Dispose(DisposeTypes type)
        {
            // A second Dispose call returns at once, so the base is never disposed twice.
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
            // The base is disposed while textTilePreset is still set, so base dispose logic that
            // reaches overrides in this class can still use the preset.
            base.Dispose(type);
            // After this, any accessor that touches textTilePreset throws NullReferenceException.
            textTilePreset = null;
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
        public static readonly BindableProperty MainTextProperty = BindableProperty.Create("MainText", typeof(string), typeof(TextTileDoubleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                // Every change is forwarded straight to MainTextBase, so the bound value and the
                // displayed text stay in step.
                obj.privateMainText = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                // The default value is read from the preset, so GetValue before any SetValue
                // returns the text currently shown, not a fixed null.
                var obj = (TextTileDoubleLine)bindable;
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
        public static readonly BindableProperty SubText1Property = BindableProperty.Create("SubText1", typeof(string), typeof(TextTileDoubleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                // A null new value is passed through as-is and becomes the sub text's Text.
                obj.privateSubText1 = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                return obj.privateSubText1;
            });

        /// <summary>
        /// Identifies the SubText2 bindable property.
        /// </summary>
        /// <remarks>
        /// This API supports the InHouse infrastructure and is not intended to be used directly from your code.<br />
        /// Value type : string[readwrite]<br />
        /// Default : null
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText2Property = BindableProperty.Create("SubText2", typeof(string), typeof(TextTileDoubleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                obj.privateSubText2 = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                return obj.privateSubText2;
            });

        /// <summary>
        /// Identifies the SubText3 bindable property.
        /// </summary>
        /// <remarks>
        /// This API supports the InHouse infrastructure and is not intended to be used directly from your code.<br />
        /// Value type : string[readwrite]<br />
        /// Default : null
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText3Property = BindableProperty.Create("SubText3", typeof(string), typeof(TextTileDoubleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                obj.privateSubText3 = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                return obj.privateSubText3;
            });

        /// <summary>
        /// Identifies the SubText4 bindable property.
        /// </summary>
        /// <remarks>
        /// This API supports the InHouse infrastructure and is not intended to be used directly from your code.<br />
        /// Value type : string[readwrite]<br />
        /// Default : null
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText4Property = BindableProperty.Create("SubText4", typeof(string), typeof(TextTileDoubleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                obj.privateSubText4 = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                return obj.privateSubText4;
            });

        /// <summary>
        /// Identifies the SubText5 bindable property.
        /// </summary>
        /// <remarks>
        /// This API supports the InHouse infrastructure and is not intended to be used directly from your code.<br />
        /// Value type : string[readwrite]<br />
        /// Default : null
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText5Property = BindableProperty.Create("SubText5", typeof(string), typeof(TextTileDoubleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                obj.privateSubText5 = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                return obj.privateSubText5;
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
        public static readonly BindableProperty SubText1PropertyMapProperty = BindableProperty.Create("SubText1PropertyMap", typeof(Dictionary<string, object>), typeof(TextTileDoubleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                // There is no default value creator, and the public property has no getter, so the
                // map is write-only. GetValue returns only what was last set.
                var obj = (TextTileDoubleLine)bindable;
                obj.privateSubText1PropertyMap = (Dictionary<string, object>)newValue;
            });

        /// <summary>
        /// Identifies the SubText2PropertyMapProperty bindable property.
        /// </summary>
        /// <remarks>
        /// This API supports the InHouse infrastructure and is not intended to be used directly from your code.<br />
        /// Value type : Dictionary[write]
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText2PropertyMapProperty = BindableProperty.Create("SubText2PropertyMap", typeof(Dictionary<string, object>), typeof(TextTileDoubleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                obj.privateSubText2PropertyMap = (Dictionary<string, object>)newValue;
            });

        /// <summary>
        /// Identifies the SubText3PropertyMapProperty bindable property.
        /// </summary>
        /// <remarks>
        /// This API supports the InHouse infrastructure and is not intended to be used directly from your code.<br />
        /// Value type : Dictionary[write]
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText3PropertyMapProperty = BindableProperty.Create("SubText3PropertyMap", typeof(Dictionary<string, object>), typeof(TextTileDoubleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                obj.privateSubText3PropertyMap = (Dictionary<string, object>)newValue;
            });

        /// <summary>
        /// Identifies the SubText4PropertyMapProperty bindable property.
        /// </summary>
        /// <remarks>
        /// This API supports the InHouse infrastructure and is not intended to be used directly from your code.<br />
        /// Value type : Dictionary[write]
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText4PropertyMapProperty = BindableProperty.Create("SubText4PropertyMap", typeof(Dictionary<string, object>), typeof(TextTileDoubleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                obj.privateSubText4PropertyMap = (Dictionary<string, object>)newValue;
            });

        /// <summary>
        /// Identifies the SubText5PropertyMapProperty bindable property.
        /// </summary>
        /// <remarks>
        /// This API supports the InHouse infrastructure and is not intended to be used directly from your code.<br />
        /// Value type : Dictionary[write]
        /// </remarks>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static readonly BindableProperty SubText5PropertyMapProperty = BindableProperty.Create("SubText5PropertyMap", typeof(Dictionary<string, object>), typeof(TextTileDoubleLine), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var obj = (TextTileDoubleLine)bindable;
                obj.privateSubText5PropertyMap = (Dictionary<string, object>)newValue;
            });

        #region Property get/set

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
        /// Sets or gets the Sub text 2.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public string SubText2
        {
            get
            {
                return (string)GetValue(SubText2Property);
            }
            set
            {
                SetValue(SubText2Property, value);
            }
        }

        /// <summary>
        /// Sets or gets the Sub text 3.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public string SubText3
        {
            get
            {
                return (string)GetValue(SubText3Property);
            }
            set
            {
                SetValue(SubText3Property, value);
            }
        }

        /// <summary>
        /// Sets or gets the Sub text 4.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public string SubText4
        {
            get
            {
                return (string)GetValue(SubText4Property);
            }
            set
            {
                SetValue(SubText4Property, value);
            }
        }

        /// <summary>
        /// Sets or gets the Sub text 5.
        /// </summary>
        /// <since_tizen> 9 </since_tizen>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public string SubText5
        {
            get
            {
                return (string)GetValue(SubText5Property);
            }
            set
            {
                SetValue(SubText5Property, value);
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
        /// Sets the Dictionary data.
        /// Can set the properties of the SubText2 by Dictionary.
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
        /// *VerticalAlignment should be use a word of enum type "{x:Static nui:VerticalAlignment.Top}". You should add a namespace of Tizen.NUI to xaml element of View which has SubText2PropertyMap.<br />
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
        public Dictionary<string, object> SubText2PropertyMap
        {
            set
            {
                SetValue(SubText2PropertyMapProperty, value);
            }
        }

        /// <summary>
        /// Sets the Dictionary data.
        /// Can set the properties of the SubText3 by Dictionary.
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
        /// *VerticalAlignment should be use a word of enum type "{x:Static nui:VerticalAlignment.Top}". You should add a namespace of Tizen.NUI to xaml element of View which has SubText3PropertyMap.<br />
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
        public Dictionary<string, object> SubText3PropertyMap
        {
            set
            {
                SetValue(SubText3PropertyMapProperty, value);
            }
        }

        /// <summary>
        /// Sets the Dictionary data.
        /// Can set the properties of the SubText4 by Dictionary.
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
        /// *VerticalAlignment should be use a word of enum type "{x:Static nui:VerticalAlignment.Top}". You should add a namespace of Tizen.NUI to xaml element of View which has SubText4PropertyMap.<br />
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
        public Dictionary<string, object> SubText4PropertyMap
        {
            set
            {
                SetValue(SubText4PropertyMapProperty, value);
            }
        }

        /// <summary>
        /// Sets the Dictionary data.
        /// Can set the properties of the SubText5 by Dictionary.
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
        /// *VerticalAlignment should be use a word of enum type "{x:Static nui:VerticalAlignment.Top}". You should add a namespace of Tizen.NUI to xaml element of View which has SubText5PropertyMap.<br />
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
        public Dictionary<string, object> SubText5PropertyMap
        {
            set
            {
                SetValue(SubText5PropertyMapProperty, value);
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
            }
        }

        private string privateSubText1
        {
            get
            {
                // This returns null when the preset has no SubText1 view. The bindable property's
                // default value creator then reports null.
                return textTilePreset.SubText1?.Text;
            }
            set
            {
                // Sub text 1 only gets its text set. Unlike slots 2 to 5, it triggers no layout
                // refresh. If the preset has no SubText1 view, the value is silently dropped.
                if (textTilePreset.SubText1 != null)
                {
                    textTilePreset.SubText1.Text = value;
                }
            }
        }

        private string privateSubText2
        {
            get
            {
                return textTilePreset.SubText2?.Text;
            }
            set
            {
                var subText = textTilePreset.SubText2;
                // The preset may not create every sub text slot. Setting text on a slot that does
                // not exist does nothing, and no layout update runs.
                if (subText != null)
                {
                    subText.Text = value;
                    // After the text changes, the layout of the sub text row is recalculated. The
                    // arguments are this sub text's slot (2) and line 1, so a sub text that
                    // appears or disappears changes how the row is divided.
                    UpdateLayoutAfterSubTextVisibilityChanged(textTilePreset.subTextLayout, subText, 2, 1);
                }
            }
        }

        private string privateSubText3
        {
            get
            {
                return textTilePreset.SubText3?.Text;
            }
            set
            {
                var subText = textTilePreset.SubText3;
                if (subText != null)
                {
                    subText.Text = value;
                    // This is the same layout refresh as SubText2, but for slot 3 on line 1.
                    UpdateLayoutAfterSubTextVisibilityChanged(textTilePreset.subTextLayout, subText, 3, 1);
                }
            }
        }

        private string privateSubText4
        {
            get
            {
                return textTilePreset.SubText4?.Text;
            }
            set
            {
                var subText = textTilePreset.SubText4;
                if (subText != null)
                {
                    subText.Text = value;
                    // This is the same layout refresh as SubText2, but for slot 4 on line 1.
                    UpdateLayoutAfterSubTextVisibilityChanged(textTilePreset.subTextLayout, subText, 4, 1);
                }
            }
        }

        private string privateSubText5
        {
            get
            {
                return textTilePreset.SubText5?.Text;
            }
            set
            {
                var subText = textTilePreset.SubText5;
                if (subText != null)
                {
                    subText.Text = value;
                    // This is the same layout refresh as SubText2, but for slot 5 on line 1.
                    UpdateLayoutAfterSubTextVisibilityChanged(textTilePreset.subTextLayout, subText, 5, 1);
                }
            }
        }

        private Dictionary<string, object> privateSubText1PropertyMap
        {
            set
            {
                // A map aimed at a slot the preset did not create is passed on with a null target.
                SetPropertyToSubText(textTilePreset.SubText1, value);
            }
        }

        private Dictionary<string, object> privateSubText2PropertyMap
        {
            set
            {
                SetPropertyToSubText(textTilePreset.SubText2, value);
            }
        }

        private Dictionary<string, object> privateSubText3PropertyMap
        {
            set
            {
                SetPropertyToSubText(textTilePreset.SubText3, value);
            }
        }

        private Dictionary<string, object> privateSubText4PropertyMap
        {
            set
            {
                SetPropertyToSubText(textTilePreset.SubText4, value);
            }
        }

        private Dictionary<string, object> privateSubText5PropertyMap
        {
            set
            {
                SetPropertyToSubText(textTilePreset.SubText5, value);
            }
        }

        #endregion


        /// <summary>
        /// The base class recolours its own texts first. Only SubText2 then gets the sub text
        /// colour preset here; the other sub text slots are left to the base.
        /// </summary>
        internal override void ChangeTextColorPreset(string mainTextColorPreset, string subTextColorPreset)
        {
            base.ChangeTextColorPreset(mainTextColorPreset, subTextColorPreset);

            var subText = textTilePreset.SubText2;
            // SubText2 may not exist in this preset, and in that case only the base recolouring
            // applies.
            if(subText != null)
            {
                subText.ThemeTextColorPreset = subTextColorPreset;
            }
        }

        /// <summary>
        /// lineIndex is ignored. Every query returns the first-line collections, so callers on any
        /// line receive line 1's data.
        /// </summary>
        internal override Dictionary<int, TextBox> GetCreatedSubTexts(int lineIndex)
        {
            return textTilePreset.firstLineCreatedSubTexts;
        }

        /// <summary>
        /// lineIndex is ignored here too. The weights are always the first line's, keyed by slot.
        /// </summary>
        internal override Dictionary<int, List<int>> GetSubTextWeights(int lineIndex)
        {
            return textTilePreset.firstLineSubTextWeights;
        }

        /// <summary>
        /// lineIndex is ignored here too. The alignments are always the first line's, keyed by
        /// slot.
        /// </summary>
        internal override Dictionary<int, List<HorizontalAlignment>> GetSubTextHorizontalAlignment(int lineIndex)
        {
            return textTilePreset.firstLineSubTextHorizontalAlignments;
        }

        private void Initialize()
        {
            // The base constructor stores the preset, and it must be a
            // TextTileDoubleLinePresetBase. Every sub text accessor below dereferences
            // textTilePreset without a null check, so any other preset type is rejected here,
            // before the tile can be used.
            textTilePreset = preset as TextTileDoubleLinePresetBase;
            // The exception carries the preset string in its message, so a misspelt or mismatched
            // preset name shows up in the failure.
            if(textTilePreset == null)
            {
                throw new ArgumentNullException("preset was wrong : " + preset);
            }
        }
    };
}
