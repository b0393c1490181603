/*
 * A loading control built on a CLoading01 preset, which has an animated indicator, a main and a
 * sub text label, and a root layout. Each public property stores its value through a
 * BindableProperty, and that property's change callback forwards it to a private setter; the
 * setter edits the matching preset part and does nothing when that part is absent. The indicator
 * plays only while the application is not paused, the control is on a window, and the control and
 * every View ancestor are visible. That state is checked again on each visibility change, window
 * attachment, pause and resume. The constructor's Initialize reads loadingPreset, which only
 * InitializeComponent assigns, and explicit disposal unhooks every handler Initialize attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.UIFW;

namespace Tizen.TV.FLUX.Component
{
    public class Loading : Component
    {
        /// <summary>
        /// Kept so Dispose can detach the pause and resume handlers; stays null when the running
        /// application is not a FluxApplication.
        /// </summary>
        private FluxApplication application = null;
        /// <summary>
        /// One of the three conditions UpdateIndicator checks; only the pause and resume handlers
        /// change it.
        /// </summary>
        private bool IsAppPaused = false;
        private CLoading01 loadingPreset = null;
        /// <summary>
        /// Backing value for privateIndicatorSize; because IndicatorSizeProperty's
        /// defaultValueCreator reads it, IndicatorSize reports Medium before anything is assigned.
        /// </summary>
        private IndicatorSizeType indicatorSizeType = IndicatorSizeType.Medium;
        /// <summary>
        /// Unit size for each indicator size type, used for both width and height; UserDefined gets
        /// no entry.
        /// </summary>
        private Dictionary<IndicatorSizeType, int> indicatorSizeList = new Dictionary<IndicatorSizeType, int>();
        private readonly int XSMALL = 4;
        private readonly int SMALL = 7;
        private readonly int MEDIUM = 10;
        private readonly int LARGE = 13;
        /// <summary>
        /// Initializes a new instance of the Loading class.
        /// </summary>
        /// <param name="preset">Default preset used in View</param>
        public Loading(string preset = "C_Loading_01") : base(preset, null)
        {
            // Requires loadingPreset to be set already, since Initialize dereferences it without a
            // null check.
            Initialize();
        }

        /// <summary>
        /// Update layout.
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
            // Copies the preset's root layout size onto this control, so the control's Size2D
            // follows its content, for example after a hidden label is shown.
            if (loadingPreset.RootLayout != null)
            {
                Size2D = loadingPreset.RootLayout.Size2D;
            }
        }

        /// <summary>
        /// Dispose all resources claimed by this control
        /// </summary>
        /// <param name="type">DisposeTypes</param>
        /// <since_tizen>6</since_tizen>
        protected override void Dispose(DisposeTypes type)
        {
            // A second Dispose call returns here without repeating any work.
            if (disposed)
            {
                return;
            }

            // Event handlers and the size table are released only on explicit disposal; the base
            // disposal and dropping the preset reference happen for either dispose type.
            if (type == DisposeTypes.Explicit)
            {
                VisibilityChanged -= OnLoadingVisibilityChanged;
                AddedToWindow -= OnLoadingAddedToWindow;

                if (application != null)
                {
                    application.Paused -= ApplicationPaused;
                    application.Resumed -= ApplicationResumed;
                }
                indicatorSizeList.Clear();
                indicatorSizeList = null;
            }

            base.Dispose(type);
            // Cleared after base.Dispose, so the base disposal still runs while the preset
            // reference is set.
            loadingPreset = null;
        }

        /// <summary>
        /// Assigning a value goes through IndicatorSizeProperty, which resizes the indicator right
        /// away when the preset has one.
        /// </summary>
        public IndicatorSizeType IndicatorSize
        {
            get => (IndicatorSizeType)GetValue(IndicatorSizeProperty);
            set => SetValue(IndicatorSizeProperty, value);
        }

        public string Text1
        {
            get => (string)GetValue(Text1Property);
            set => SetValue(Text1Property, value);
        }

        public string Text2
        {
            get => (string)GetValue(Text2Property);
            set => SetValue(Text2Property, value);
        }

        public string MainTextThemeTextColorChip
        {
            get => (string)GetValue(MainTextThemeTextColorChipProperty);
            set => SetValue(MainTextThemeTextColorChipProperty, value);
        }

        public string SubTextThemeTextColorChip
        {
            get => (string)GetValue(SubTextThemeTextColorChipProperty);
            set => SetValue(SubTextThemeTextColorChipProperty, value);
        }

        /// <summary>
        /// Has no defaultValueCreator, so it reads null until a map is assigned; the getter returns
        /// the map as assigned, not the filtered copy that was applied.
        /// </summary>
        public Dictionary<string, object> MainTextPropertyMap
        {
            get => (Dictionary<string, object>)GetValue(MainTextPropertyMapProperty);
            set => SetValue(MainTextPropertyMapProperty, value);
        }

        /// <summary>
        /// Write-only, as are the two layout properties below; the values reach the preset only
        /// through their change callbacks.
        /// </summary>
        public Dictionary<string, object> SubTextPropertyMap
        {
            set => SetValue(SubTextPropertyMapProperty, value);
        }

        public Aligns RootLayoutAlignment
        {
            set => SetValue(RootLayoutAlignmentProperty, value);
        }

        public int RootLayoutItemGap
        {
            set => SetValue(RootLayoutItemGapProperty, value);
        }


        /// <summary>
        /// The setter stores the type even when the preset has no indicator, so the getter and
        /// IndicatorSize still report it.
        /// </summary>
        private IndicatorSizeType privateIndicatorSize
        {
            get
            {
                return indicatorSizeType;
            }
            set
            {
                indicatorSizeType = value;
                if (loadingPreset.Indicator == null)
                {
                    return;
                }
                ApplyIndicatorSize(loadingPreset.Indicator);
            }
        }

        private string privateText1
        {
            // Returns an empty string when the preset has no main text label.
            get => loadingPreset.MainText != null ? loadingPreset.MainText.Text : "";
            set
            {
                if (loadingPreset.MainText != null)
                {
                    loadingPreset.MainText.Text = value;

                    // The first text set on a hidden label shows it and recomputes the control
                    // size; later text changes on a visible label do not call UpdateLayout.
                    if (!loadingPreset.MainText.Visibility)
                    {
                        loadingPreset.MainText.Show();
                        UpdateLayout();
                    }
                }
            }
        }

        private string privateText2
        {
            get => loadingPreset.SubText != null ? loadingPreset.SubText.Text : "";
            set
            {
                if (loadingPreset.SubText != null)
                {
                    loadingPreset.SubText.Text = value;

                    if (!loadingPreset.SubText.Visibility)
                    {
                        loadingPreset.SubText.Show();
                        UpdateLayout();
                    }
                }
            }
        }

        private string privateMainTextThemeTextColorChip
        {
            get => loadingPreset.MainText != null ? loadingPreset.MainText.ThemeTextColorChip : string.Empty;
            set
            {
                if (loadingPreset.MainText != null)
                {
                    loadingPreset.MainText.ThemeTextColorChip = value;
                }
            }
        }

        private string privateSubTextThemeTextColorChip
        {
            get => loadingPreset.SubText != null ? loadingPreset.SubText.ThemeTextColorChip : string.Empty;
            set
            {
                if (loadingPreset.SubText != null)
                {
                    loadingPreset.SubText.ThemeTextColorChip = value;
                }
            }
        }

        private Dictionary<string, object> privateMainTextPropertyMap
        {
            set
            {
                // A null map is ignored, so assigning null does not undo properties applied
                // earlier.
                if (value == null)
                {
                    return;
                }

                if (loadingPreset.MainText != null)
                {
                    // Keys the text component refuses to change are removed from a copy of the
                    // caller's dictionary before the rest is applied, so the caller's map stays
                    // as it is.
                    value = new Dictionary<string, object>(value);
                    // Loops over a snapshot list because removing keys from a dictionary while
                    // enumerating it throws. Example: for {"a":1,"b":2} where CanBeChanged("b") is
                    // false, SetProperty receives only {"a":1}.
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        if (loadingPreset.MainText.CanBeChanged(item.Key) == false)
                        {
                            value.Remove(item.Key);
                        }
                    }

                    loadingPreset.MainText.SetProperty(value);
                }
            }
        }

        private Dictionary<string, object> privateSubTextPropertyMap
        {
            set
            {
                if (value == null)
                {
                    return;
                }

                if (loadingPreset.SubText != null)
                {
                    // Same filtering as the main text map: keys the sub text rejects are dropped
                    // from a copy, and the caller's map is left as it is.
                    value = new Dictionary<string, object>(value);
                    foreach (var item in new List<KeyValuePair<string, object>>(value))
                    {
                        if (loadingPreset.SubText.CanBeChanged(item.Key) == false)
                        {
                            value.Remove(item.Key);
                        }
                    }

                    loadingPreset.SubText.SetProperty(value);
                }
            }
        }

        private Aligns privateRootLayoutAlignment
        {
            set
            {
                if (loadingPreset.RootLayout != null)
                {
                    // Writes the layout parameter directly; unlike the text setters, it does not
                    // call UpdateLayout.
                    loadingPreset.RootLayout.LayoutParam.Align = value;
                }
            }
        }

        private int privateRootLayoutItemGap
        {
            set
            {
                if (loadingPreset.RootLayout != null)
                {
                    loadingPreset.RootLayout.LayoutParam.ItemGap = value;
                }
            }
        }

        /// <summary>
        /// Receives the preset and throws ArgumentNullException when it is not a CLoading01,
        /// including when it is null; the message includes the preset that was passed in.
        /// </summary>
        internal override void InitializeComponent(PresetBase preset)
        {
            loadingPreset = preset as CLoading01;
            if (loadingPreset == null)
            {
                throw new ArgumentNullException($"preset was wrong : {preset}");
            }
        }

        private void Initialize()
        {
            if (loadingPreset.Indicator != null)
            {
                loadingPreset.Indicator.LiteAnimationOff = false;
                // Sets the indicator's starting play state from the current state, before any of
                // the handlers below are attached.
                UpdateIndicator();
            }
            // The table is filled after that first update and no size is applied here; the
            // indicator keeps its preset size until IndicatorSize changes.
            indicatorSizeList[IndicatorSizeType.XSmall] = XSMALL;
            indicatorSizeList[IndicatorSizeType.Small] = SMALL;
            indicatorSizeList[IndicatorSizeType.Medium] = MEDIUM;
            indicatorSizeList[IndicatorSizeType.Large] = LARGE;
            AddedToWindow += OnLoadingAddedToWindow;
            VisibilityChanged += OnLoadingVisibilityChanged;

            // If the current application is not a FluxApplication, pause and resume are not
            // tracked and IsAppPaused stays false.
            application = Tizen.Applications.Application.Current as FluxApplication;
            if (application != null)
            {
                application.Paused += ApplicationPaused;
                application.Resumed += ApplicationResumed;
            }
        }

        private void UpdateIndicator()
        {
            if (loadingPreset.Indicator != null)
            {
                FluxLogger.InfoP("%s1:%d1, IsAppPaused:%d2, Visibility:%d3, IsOnWindow:%d4",
                    ID, Convert.ToInt32(IsAppPaused), Convert.ToInt32(Visibility), Convert.ToInt32(IsOnWindow), 9999999L, Name);
                // Example: the application is running and the control is on a window, but a parent
                // view is hidden; CheckVisibility returns false, so the indicator is stopped.
                if (IsAppPaused == false && IsOnWindow == true && CheckVisibility(this))
                {
                    loadingPreset.Indicator.Play();
                    FluxLogger.InfoP($"Play");
                }
                else
                {
                    // Stops with the Cancel end action whenever any one of the three play
                    // conditions fails.
                    loadingPreset.Indicator.Stop(FrameImageBox.EndActions.Cancel);
                    FluxLogger.InfoP($"Stop");
                }
            }
        }

        /// <summary>
        /// Each of the four handlers updates at most one input and then calls UpdateIndicator,
        /// which checks all conditions again.
        /// </summary>
        private void OnLoadingVisibilityChanged(object sender, View.VisibilityChangedEventArgs e)
        {
            FluxLogger.InfoP(".");
            UpdateIndicator();
        }

        private void OnLoadingAddedToWindow(object sender, EventArgs e)
        {
            FluxLogger.InfoP(".");
            UpdateIndicator();
        }

        private void ApplicationPaused(object sender, EventArgs e)
        {
            FluxLogger.InfoP(".");
            // Set before UpdateIndicator so that update sees the paused state and stops the
            // indicator.
            IsAppPaused = true;
            UpdateIndicator();
        }

        private void ApplicationResumed(object sender, EventArgs e)
        {
            FluxLogger.InfoP(".");
            // Cleared before UpdateIndicator so playback can resume if the control is still on a
            // window and visible.
            IsAppPaused = false;
            UpdateIndicator();
        }

        /// <summary>
        /// Walks up the parent chain recursively and returns false at the first view whose
        /// Visibility is false. It returns true once it reaches a parent that is not a View, or no
        /// parent.
        /// </summary>
        private bool CheckVisibility(View view)
        {
            if (!view.Visibility)
            {
                return false;
            }

            if (view.GetParent() is View parent)
            {
                return CheckVisibility(parent);
            }

            return true;
        }

        /// <summary>
        /// Looks up the current size type in the table; for Large both unit dimensions become 13.
        /// UserDefined has no entry, so the indicator's unit size is left unchanged.
        /// </summary>
        private void ApplyIndicatorSize(Component indicator)
        {
            int size;
            if (indicatorSizeList.TryGetValue(indicatorSizeType, out size))
            {
                indicator.UnitSizeWidth = size;
                indicator.UnitSizeHeight = size;
            }
        }
        /// <summary>
        /// The declared default is XSmall, the enum's zero value, but the defaultValueCreator
        /// returns the instance field, which starts as Medium; its change callback only forwards to
        /// privateIndicatorSize.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty IndicatorSizeProperty = BindableProperty.Create(nameof(IndicatorSize), typeof(IndicatorSizeType), typeof(Loading), default(IndicatorSizeType),
        propertyChanged: (bindable, oldValue, newValue) =>
        {
            Loading loading = (Loading)bindable;
            loading.privateIndicatorSize = (IndicatorSizeType)newValue;
        },
        defaultValueCreator: (bindable) =>
        {
            Loading loading = (Loading)bindable;
            return loading.privateIndicatorSize;
        });

        /// <summary>
        /// The defaultValueCreator reads the label's current text, so before any assignment Text1
        /// reports what the preset label already holds, or an empty string when there is no label.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty Text1Property = BindableProperty.Create(nameof(Text1), typeof(string), typeof(Loading), default(string),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                Loading loading = (Loading)bindable;
                loading.privateText1 = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                Loading loading = (Loading)bindable;
                return loading.privateText1;
            });

        /// <summary>
        /// Works like Text1Property, but on the sub text label.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty Text2Property = BindableProperty.Create(nameof(Text2), typeof(string), typeof(Loading), default(string),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                Loading loading = (Loading)bindable;
                loading.privateText2 = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                Loading loading = (Loading)bindable;
                return loading.privateText2;
            });

        /// <summary>
        /// Before any assignment, the getter reports the main label's current color chip, or an
        /// empty string when there is no label.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainTextThemeTextColorChipProperty = BindableProperty.Create(nameof(MainTextThemeTextColorChip), typeof(string), typeof(Loading), default(string),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                Loading loading = (Loading)bindable;
                loading.privateMainTextThemeTextColorChip = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                Loading loading = (Loading)bindable;
                return loading.privateMainTextThemeTextColorChip;
            });

        /// <summary>
        /// Works like MainTextThemeTextColorChipProperty, but on the sub text label.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubTextThemeTextColorChipProperty = BindableProperty.Create(nameof(SubTextThemeTextColorChip), typeof(string), typeof(Loading), default(string),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                Loading loading = (Loading)bindable;
                loading.privateSubTextThemeTextColorChip = (string)newValue;
            },
            defaultValueCreator: (bindable) =>
            {
                Loading loading = (Loading)bindable;
                return loading.privateSubTextThemeTextColorChip;
            });

        /// <summary>
        /// Its only callback forwards the new map to the filtering setter; the getter returns what
        /// was stored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MainTextPropertyMapProperty = BindableProperty.Create(nameof(MainTextPropertyMap), typeof(Dictionary<string, object>), typeof(Loading), default(Dictionary<string, object>),
        propertyChanged: (bindable, oldValue, newValue) =>
        {
            Loading loading = (Loading)bindable;
            loading.privateMainTextPropertyMap = (Dictionary<string, object>)newValue;
        });

        /// <summary>
        /// Forwards the new map to the sub text filtering setter; nothing reads this value back.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SubTextPropertyMapProperty = BindableProperty.Create(nameof(SubTextPropertyMap), typeof(Dictionary<string, object>), typeof(Loading), default(Dictionary<string, object>),
        propertyChanged: (bindable, oldValue, newValue) =>
        {
            Loading loading = (Loading)bindable;
            loading.privateSubTextPropertyMap = (Dictionary<string, object>)newValue;
        });

        /// <summary>
        /// Forwards the alignment to the root layout's parameters when the preset has a root
        /// layout.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutAlignmentProperty = BindableProperty.Create(nameof(RootLayoutAlignment), typeof(Aligns), typeof(Loading), default(Aligns),
        propertyChanged: (bindable, oldValue, newValue) =>
        {
            Loading loading = (Loading)bindable;
            loading.privateRootLayoutAlignment = (Aligns)newValue;
        });

        /// <summary>
        /// Forwards the item gap to the root layout's parameters when the preset has a root layout.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty RootLayoutItemGapProperty = BindableProperty.Create(nameof(RootLayoutItemGap), typeof(int), typeof(Loading), default(int),
        propertyChanged: (bindable, oldValue, newValue) =>
        {
            Loading loading = (Loading)bindable;
            loading.privateRootLayoutItemGap = (int)newValue;
        });
        /// <summary>
        /// Enumeration for the mode of Loading Indicator GIF sizes. UserDefined: Set IndicatorSize by using UnitSizeWidth/UnitSizeHeight.
        /// </summary>
        public enum IndicatorSizeType
        {
            XSmall = 0,
            Small = 1,
            Medium = 2,
            Large = 3,
            /// <summary>
            /// Has no entry in the size table, so choosing it leaves UnitSizeWidth and
            /// UnitSizeHeight as the caller sets them on the indicator.
            /// </summary>
            UserDefined = 4,
        }
    }
}
