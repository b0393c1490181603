/*
 * Keeps a native virtual screen, reached through VirtualScreenLinker, matched to this component's
 * on-screen rectangle and state name. On each UpdateLayout, SetGeometry compares the current state
 * name, screen position, position and size with a snapshot taken at the last push. It builds a
 * VirtualScreenRect, copies it to unmanaged memory and sends it only when those values differ,
 * when forced, or when iconifying. In sync states the state change waits for a frame-rendered
 * callback, and the shared VirtualScreenComponentManager allows only one such callback at a time;
 * in other states the change is requested at once. The class also manages an inner outline sized
 * to the real window's aspect ratio, a screen saver timer, a fading thumbnail image and a
 * VideoCanvasView layer. Each bindable property stores its value through a private property that
 * carries the actual behavior.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application;
using Tizen.TV.Application.Window;
using Tizen.TV.System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Draws a window in which applications can be created on the Virtual Screen.
    /// </summary>
    public class VirtualScreenComponent : ContainerComponent
    {
        /// <summary>
        /// Theme color keys. SetColorByPropertyInternal sends these two names to InnerLineColor and
        /// DimColor instead of the base class.
        /// </summary>
        public const string LineThemeColor = "InnerLineColor";
        public const string DimThemeColor = "DimColor";

        /// <summary>
        /// Created by UpdateVideoCanvasView and kept beneath the other children. It is taken out of
        /// the view tree while animation is supported and destroyed only on explicit disposal.
        /// </summary>
        private VideoCanvasView videoCanvasView;

        /// <summary>
        /// Created on the first read of InnerLine. It is added as a child when focus is gained and
        /// removed when focus is lost.
        /// </summary>
        private InnerLine innerLine;
        internal VirtualScreenComponentPreset virtualScreenComponentPreset;
        /// <summary>
        /// Created on the first StartScreenSaverTimer call. Each tick asks the linker to turn the
        /// screen saver on for this VirtualScreenID.
        /// </summary>
        private Timer screenSaverTimer;
        /// <summary>
        /// Backing field for the state name. Setting it through privateVirtualScreenState also
        /// resets preState.
        /// </summary>
        private string virtualScreenState;
        private bool supportAnimation;
        /// <summary>
        /// Created on the first HideThumbnail call that finds the thumbnail visible, then reused
        /// for later fades.
        /// </summary>
        private FluxAnimationPlayer fadeoutAnimation;

        #region sync variable
        /// <summary>
        /// True only inside ForceUpdateScreenGeometry, so that NeedUpdateGeometry returns true
        /// whatever the snapshot says.
        /// </summary>
        private bool forceUpdate = false;
        /// <summary>
        /// Filled by the GetRealWindowSize callback. It stays 0x0 until a callback for this
        /// VirtualScreenID reports a nonzero width and height, and while it is zero
        /// UpdateInnerLineSize falls back to the component size.
        /// </summary>
        private readonly Size2D realWindowSize = new Size2D(0, 0);
        /// <summary>
        /// One reusable result object for CalculateInnerLineSize. The same instance is returned on
        /// every call and assigned to innerLine.Size2D.
        /// </summary>
        private readonly Size2D innerLineSize = new Size2D(0, 0);
        private bool innerLineVisible = true;
        /// <summary>
        /// Stored in milliseconds, while the ScreenSaverTimeInterval property takes seconds.
        /// </summary>
        private uint screenSaverTimeInterval = 0;
        private readonly uint secondToMillsecond = 1000;
        private bool screenSaverEnabled = true;
        /// <summary>
        /// Holds the delegate handed to AddFrameRenderedCallback so that it stays referenced while
        /// registered. It is cleared on explicit disposal.
        /// </summary>
        private Tizen.NUI.Window.FrameCallbackType frameRenderCallback = null;
        /// <summary>
        /// The pre* fields below snapshot the state name (with the SYNC suffix in sync states),
        /// screen position, local position and size at the last geometry push.
        /// IsPreEqualToCurrentValue compares against them to skip repeated pushes.
        /// </summary>
        private string preState;
        private int preScreenPositionX;
        private int preScreenPositionY;
        private int prePositionX;
        private int prePositionY;
        private int preSizeWidth;
        private int preSizeHeight;
        /// <summary>
        /// ShowThumbnail and HideThumbnail return early when this flag already matches the
        /// requested visibility.
        /// </summary>
        private bool thumbnailVisible = false;
        private readonly int DimWindowDepth32 = 1;
        private readonly int DimWindowDepth24 = 0;
        /// <summary>
        /// "KeepRatio" makes the inner line match the component size. Any other value, including
        /// this default, fits the line to the real window's aspect ratio once that size is known.
        /// </summary>
        private string innerLineOption = "FitIn";
        /// <summary>
        /// When false, UpdateLayout does nothing while PolicyManager reports that a size change is
        /// in progress.
        /// </summary>
        private bool autoUpdateLayoutWindowResized = true;
        /// <summary>
        /// Suffix appended to VirtualScreenState to form the sync-state name sent to the linker and
        /// kept in preState.
        /// </summary>
        private readonly string SYNC = "SYNC";
        #endregion

        /// <summary>
        /// Create an instance of VirtualScreenComponent.
        /// </summary>
        /// <param name="preset"></param>
        /// <param name="virtualScreenID"> Virtual Screen ID</param>
        /// <param name="virtualScreenState"> Virtual Screen State </param>
        /// <param name="isSupportAnimation"> Support Animation</param>
        public VirtualScreenComponent(string preset = "C_VirtualScreenComponent_01", int virtualScreenID = 0, string virtualScreenState = "", bool isSupportAnimation = false) : base(preset)
        {
            // The ID and state are set before Initialize and the first geometry call, because both
            // are sent to the linker. Setting the state also primes preState and registers the
            // name with the manager.
            VirtualScreenID = virtualScreenID;
            VirtualScreenState = virtualScreenState;

            // Runs after the base constructor has set preset. Initialize casts that preset and
            // registers the window resize callback.
            Initialize(isSupportAnimation);

            // Sends a 1x1 rect at the origin so that the virtual screen has a nonzero geometry
            // before the first layout. SetGeometry likewise turns a zero width or height into 1.
            VirtualScreenRect rect = MakeVirtualScreenRect(0, 0, 1, 1);
            SetVirtualScreenGeometry(VirtualScreenComponentManager.Instance.IsSyncState(VirtualScreenState), rect);

            // Touch and tap input are turned on for the component.
            InputEnabler["Touch"] = true;
            InputEnabler["Tap"] = true;
            VirtualScreenComponentManager.Instance.AddStateName(VirtualScreenState);
        }

        #region Properties
        /// <summary>
        /// Gets or sets the ID of Virtual ScreenComponent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty VirtualScreenIDProperty = BindableProperty.Create(
            nameof(VirtualScreenID),
            typeof(int),
            typeof(VirtualScreenComponent),
            0,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                // The change handler writes through to the private property, and the getter
                // delegate below reads from it, so the bindable value always reflects that
                // storage.
                var control = (VirtualScreenComponent)bindable;
                control.privateVirtualScreenID = (int)newValue;
            },
            null,
            null,
            (bindable) =>
            {
                var control = (VirtualScreenComponent)bindable;
                return control.privateVirtualScreenID;
            });

        /// <summary>
        /// Gets or sets the ID of the Virtual ScreenComponent.
        /// </summary>
        public int VirtualScreenID
        {
            get { return (int)GetValue(VirtualScreenIDProperty); }
            set { SetValue(VirtualScreenIDProperty, value); }
        }
        /// <summary>
        /// Plain storage for the ID. Nothing happens when it changes; the ID is only read when
        /// talking to the linker.
        /// </summary>
        private int privateVirtualScreenID
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the state of the Virtual ScreenComponent.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty VirtualScreenStateProperty = BindableProperty.Create(
            nameof(VirtualScreenState),
            typeof(string),
            typeof(VirtualScreenComponent),
            null,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (VirtualScreenComponent)bindable;
                control.privateVirtualScreenState = (string)newValue;
            },
            null,
            null,
            (bindable) =>
            {
                var control = (VirtualScreenComponent)bindable;
                return control.privateVirtualScreenState;
            });

        /// <summary>
        /// Gets or sets the state of the Virtual ScreenComponent.
        /// </summary>
        public string VirtualScreenState
        {
            get { return (string)GetValue(VirtualScreenStateProperty); }
            set { SetValue(VirtualScreenStateProperty, value); }
        }
        private string privateVirtualScreenState
        {
            get
            {
                return virtualScreenState;
            }
            set
            {
                // preState takes the bare state name without the SYNC suffix. If the manager
                // treats the state as sync, GetCurrentState returns a different name, so the next
                // SetGeometry pushes. For example, state "Full" in sync gives "FullSYNC", which
                // differs from preState "Full".
                preState = virtualScreenState = value;
                VirtualScreenComponentManager.Instance.AddStateName(VirtualScreenState);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty DimColorChipProperty = BindableProperty.Create(
            nameof(DimColorChip),
            typeof(string),
            typeof(VirtualScreenComponent),
            null,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (VirtualScreenComponent)bindable;
                control.privateDimColorChip = (string)newValue;
            },
            null,
            null,
            (bindable) =>
            {
                var control = (VirtualScreenComponent)bindable;
                return control.privateDimColorChip;
            });

        /// <summary>
        /// The string is a color chip name stored in the DimColor theme entry, not a color value.
        /// </summary>
        public string DimColorChip
        {
            get { return (string)GetValue(DimColorChipProperty); }
            set { SetValue(DimColorChipProperty, value); }
        }

        private string privateDimColorChip
        {
            // Reads and writes the ColorChip of the DimColor theme entry directly, so the theme
            // decides the final root layout background.
            get => ThemeColor[VirtualScreenComponent.DimThemeColor].ColorChip;
            set => ThemeColor[VirtualScreenComponent.DimThemeColor].ColorChip = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty InnerLineColorChipProperty = BindableProperty.Create(
            nameof(InnerLineColorChip),
            typeof(string),
            typeof(VirtualScreenComponent),
            null,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (VirtualScreenComponent)bindable;
                control.privateInnerLineColorChip = (string)newValue;
            },
            null,
            null,
            (bindable) =>
            {
                var control = (VirtualScreenComponent)bindable;
                return control.privateInnerLineColorChip;
            });

        /// <summary>
        /// The string is a color chip name for the inner line theme entry. It replaces the default
        /// chip that Initialize sets.
        /// </summary>
        public string InnerLineColorChip
        {
            get { return (string)GetValue(InnerLineColorChipProperty); }
            set { SetValue(InnerLineColorChipProperty, value); }
        }

        private string privateInnerLineColorChip
        {
            get => ThemeColor[VirtualScreenComponent.LineThemeColor].ColorChip;
            set => ThemeColor[VirtualScreenComponent.LineThemeColor].ColorChip = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty InnerLineWidthProperty = BindableProperty.Create(
            nameof(InnerLineWidth),
            typeof(int),
            typeof(VirtualScreenComponent),
            0,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (VirtualScreenComponent)bindable;
                control.privateInnerLineWidth = (int)newValue;
            },
            null,
            null,
            (bindable) =>
            {
                var control = (VirtualScreenComponent)bindable;
                return control.privateInnerLineWidth;
            });

        public int InnerLineWidth
        {
            get { return (int)GetValue(InnerLineWidthProperty); }
            set { SetValue(InnerLineWidthProperty, value); }
        }
        private int privateInnerLineWidth
        {
            // Going through InnerLine creates the line on first access, so the width can be set
            // before the component is ever focused.
            get => this.InnerLine.LineWidth;
            set => this.InnerLine.LineWidth = value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty InnerLineVisibleProperty = BindableProperty.Create(
            nameof(InnerLineVisible),
            typeof(bool),
            typeof(VirtualScreenComponent),
            false,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (VirtualScreenComponent)bindable;
                control.privateInnerLineVisible = (bool)newValue;
            },
            null,
            null,
            (bindable) =>
            {
                var control = (VirtualScreenComponent)bindable;
                return control.privateInnerLineVisible;
            });

        public bool InnerLineVisible
        {
            get { return (bool)GetValue(InnerLineVisibleProperty); }
            set { SetValue(InnerLineVisibleProperty, value); }
        }
        private bool privateInnerLineVisible
        {
            get => innerLineVisible;
            set
            {
                innerLineVisible = value;
                // Show and Hide only change the line's visibility. Whether it is in the view tree
                // at all still depends on focus.
                if (innerLineVisible)
                {
                    InnerLine.Show();
                }
                else
                {
                    InnerLine.Hide();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ScreenSaverTimeIntervalProperty = BindableProperty.Create(
            nameof(ScreenSaverTimeInterval),
            typeof(uint),
            typeof(VirtualScreenComponent),
            0U,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (VirtualScreenComponent)bindable;
                control.privateScreenSaverTimeInterval = (uint)newValue;
            },
            null,
            null,
            (bindable) =>
            {
                var control = (VirtualScreenComponent)bindable;
                return control.privateScreenSaverTimeInterval;
            });

        /// <summary>
        /// The value is given in seconds and converted to milliseconds in the private setter.
        /// </summary>
        public uint ScreenSaverTimeInterval
        {
            get { return (uint)GetValue(ScreenSaverTimeIntervalProperty); }
            set { SetValue(ScreenSaverTimeIntervalProperty, value); }
        }

        private uint privateScreenSaverTimeInterval
        {
            get => screenSaverTimeInterval;
            set
            {
                // Seconds are turned into milliseconds, so 30 becomes 30000. Only an existing
                // timer is updated; if no timer exists yet, StartScreenSaverTimer later creates
                // one with the interval from the system config.
                screenSaverTimeInterval = value * secondToMillsecond;
                if (screenSaverTimer != null)
                {
                    screenSaverTimer.Interval = screenSaverTimeInterval;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ScreenSaverEnabledProperty = BindableProperty.Create(
            nameof(ScreenSaverEnabled),
            typeof(bool),
            typeof(VirtualScreenComponent),
            false,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (VirtualScreenComponent)bindable;
                control.privateScreenSaverEnabled = (bool)newValue;
            },
            null,
            null,
            (bindable) =>
            {
                var control = (VirtualScreenComponent)bindable;
                return control.privateScreenSaverEnabled;
            });

        public bool ScreenSaverEnabled
        {
            get { return (bool)GetValue(ScreenSaverEnabledProperty); }
            set { SetValue(ScreenSaverEnabledProperty, value); }
        }

        private bool privateScreenSaverEnabled
        {
            get => screenSaverEnabled;

            set
            {
                screenSaverEnabled = value;
                // True starts the timer, creating it if needed. False stops it and turns the
                // screen saver off, but only if a timer already exists.
                if (screenSaverEnabled)
                {
                    StartScreenSaverTimer();
                }
                else
                {
                    StopScreenSaverTimer();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SupportAnimationProperty = BindableProperty.Create(
            nameof(SupportAnimation),
            typeof(bool),
            typeof(VirtualScreenComponent),
            false,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (VirtualScreenComponent)bindable;
                control.privateSupportAnimation = (bool)newValue;
            },
            null,
            null,
            (bindable) =>
            {
                var control = (VirtualScreenComponent)bindable;
                return control.privateSupportAnimation;
            });

        public bool SupportAnimation
        {
            get { return (bool)GetValue(SupportAnimationProperty); }
            set { SetValue(SupportAnimationProperty, value); }
        }
        private bool privateSupportAnimation
        {
            get => supportAnimation;
            set
            {
                supportAnimation = value;
                // Passing true removes the canvas view from the tree; passing false adds it back
                // with the current corner radius.
                UpdateVideoCanvasView(supportAnimation);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ThumbnailResourceURLProperty = BindableProperty.Create(
            nameof(ThumbnailResourceURL),
            typeof(string),
            typeof(VirtualScreenComponent),
            null,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (VirtualScreenComponent)bindable;
                control.privateThumbnailResourceURL = (string)newValue;
            },
            null,
            null,
            (bindable) =>
            {
                var control = (VirtualScreenComponent)bindable;
                return control.privateThumbnailResourceURL;
            });

        public string ThumbnailResourceURL
        {
            get { return (string)GetValue(ThumbnailResourceURLProperty); }
            set { SetValue(ThumbnailResourceURLProperty, value); }
        }
        private string privateThumbnailResourceURL
        {
            // Returns null while no thumbnail image has been created yet.
            get => virtualScreenComponentPreset.ThumbnailImage == null ? null : virtualScreenComponentPreset.ThumbnailImage.ResourceUrl;
            set
            {
                // The image box is created on the first URL assignment. It is inserted first into
                // RootLayout and lowered to the bottom so that it stays behind the other children.
                if (virtualScreenComponentPreset.ThumbnailImage == null)
                {
                    virtualScreenComponentPreset.CreateImageBox();
                    virtualScreenComponentPreset.RootLayout?.AddToFirst(virtualScreenComponentPreset.ThumbnailImage);
                    virtualScreenComponentPreset.ThumbnailImage.LowerToBottom();
                }
                // The corner radius follows isRoundCornerEnabled each time a new URL is set.
                virtualScreenComponentPreset.ThumbnailImage.UnitCornerRadius = isRoundCornerEnabled ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
                virtualScreenComponentPreset.ThumbnailImage.ResourceUrl = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ThumbnailVisibleProperty = BindableProperty.Create(
            nameof(ThumbnailVisible),
            typeof(bool),
            typeof(VirtualScreenComponent),
            false,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (VirtualScreenComponent)bindable;
                control.privateThumbnailVisible = (bool)newValue;
            },
            null,
            null,
            (bindable) =>
            {
                var control = (VirtualScreenComponent)bindable;
                return control.privateThumbnailVisible;
            });

        public bool ThumbnailVisible
        {
            get { return (bool)GetValue(ThumbnailVisibleProperty); }
            set { SetValue(ThumbnailVisibleProperty, value); }
        }
        private bool privateThumbnailVisible
        {
            get => thumbnailVisible;
            set
            {
                // The thumbnailVisible field is updated inside ShowThumbnail and HideThumbnail,
                // not here.
                if (value)
                {
                    ShowThumbnail();
                }
                else
                {
                    HideThumbnail();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty InnerLineOptionProperty = BindableProperty.Create(
            nameof(InnerLineOption),
            typeof(string),
            typeof(VirtualScreenComponent),
            null,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (VirtualScreenComponent)bindable;
                control.privateInnerLineOption = (string)newValue;
            },
            null,
            null,
            (bindable) =>
            {
                var control = (VirtualScreenComponent)bindable;
                return control.privateInnerLineOption;
            });

        public string InnerLineOption
        {
            get { return (string)GetValue(InnerLineOptionProperty); }
            set { SetValue(InnerLineOptionProperty, value); }
        }

        private string privateInnerLineOption
        {
            get => innerLineOption;
            set
            {
                innerLineOption = value;
                // The line is resized at once with the new option. Nothing happens while the line
                // has not yet been created.
                UpdateInnerLineSize();
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty VSComponentContentProperty = BindableProperty.Create(
            nameof(VSComponentContent),
            typeof(ComponentBase),
            typeof(VirtualScreenComponent),
            null,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (VirtualScreenComponent)bindable;
                control.privateVSComponentContent = (ComponentBase)newValue;
            },
            null,
            null,
            null);
        /// <summary>
        /// Write-only property; each assignment runs the setter below.
        /// </summary>
        public ComponentBase VSComponentContent
        {
            set { SetValue(VSComponentContentProperty, value); }
        }

        private ComponentBase privateVSComponentContent
        {
            set
            {
                // Each assignment adds another child to the element named "RootLayout", and
                // earlier content is not removed. Nothing is added if that element is missing or
                // is not a Layout.
                Layout layout = GetElement("RootLayout") as Layout;
                if (layout != null)
                {
                    // State propagation is turned on for the layout when the new content wants it.
                    // It is never turned off here.
                    if (value.EnablePropagateState)
                    {
                        layout.EnablePropagateState = true;
                    }
                    layout.Add(value);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty AutoUpdateLayoutWindowResizedProperty = BindableProperty.Create(
            nameof(AutoUpdateLayoutWindowResized),
            typeof(bool),
            typeof(VirtualScreenComponent),
            false,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (VirtualScreenComponent)bindable;
                control.privateAutoUpdateLayoutWindowResized = (bool)newValue;
            },
            null,
            null,
            (bindable) =>
            {
                var control = (VirtualScreenComponent)bindable;
                return control.privateAutoUpdateLayoutWindowResized;
            });

        /// <summary>
        /// Hidden from the editor; it controls whether UpdateLayout runs during a window size
        /// change.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AutoUpdateLayoutWindowResized
        {
            get => (bool)GetValue(AutoUpdateLayoutWindowResizedProperty);
            set => SetValue(AutoUpdateLayoutWindowResizedProperty, value);
        }

        private bool privateAutoUpdateLayoutWindowResized
        {
            get => autoUpdateLayoutWindowResized;
            set => autoUpdateLayoutWindowResized = value;
        }

        /// <summary>
        /// When true, NeedUpdateGeometry returns false unless forceUpdate is set, so only
        /// ForceUpdateScreenGeometry and the iconified path of SetGeometry push geometry.
        /// </summary>
        public bool ManualScreenGeometryUpdate
        {
            get;
            set;
        } = false;
        #endregion

        /// <summary>
        /// Update the Virtual Screen Component to fit the layout size.
        /// </summary>
        public override void UpdateLayout()
        {
            // During a size change led by PolicyManager, layout is skipped entirely unless
            // automatic updates are allowed.
            if (PolicyManager.Instance.IsChangingSize && !autoUpdateLayoutWindowResized)
            {
                return;
            }
            FluxLogger.InfoP("CurrentValue ID :%d1 WorldPosition :[%d2,%d3] ,ScreenPosition : [%d4, %d5]", ID, (int)WorldPositionX, (int)WorldPositionY, (int)ScreenPosition.X, (int)ScreenPosition.Y);
            FluxLogger.InfoP(" Position : [%d1, %d2], Size : [%d3,%d4], Scale:%f1 ", Position2D.X, Position2D.Y, CurrentSize.Width, CurrentSize.Height, WorldScale.X);

            // The geometry is pushed before the base layout runs, and afterward the canvas view is
            // re-added with the current corner radius.
            SetGeometry();
            base.UpdateLayout();
            UpdateVideoCanvasView(false);
        }

        /// <summary>
        /// Force to update the ScreenGeometry with PreValues.
        /// </summary>
        public void ForceUpdateScreenGeometry()
        {
            // forceUpdate bypasses both ManualScreenGeometryUpdate and the snapshot comparison. It
            // is reset straight after, so only this one call is forced.
            forceUpdate = true;
            FluxLogger.InfoP("CurrentValue ID :%d1 WorldPosition :[%d2,%d3] ,ScreenPosition : [%d4, %d5]", ID, (int)WorldPositionX, (int)WorldPositionY, (int)ScreenPosition.X, (int)ScreenPosition.Y);
            FluxLogger.InfoP(" Position : [%d1, %d2], Size : [%d3,%d4], Scale:%f1 ", Position2D.X, Position2D.Y, CurrentSize.Width, CurrentSize.Height, WorldScale.X);

            SetGeometry();
            forceUpdate = false;
        }
        public override void OnFocusGained()
        {
            // The line is raised after being added so that it draws above the content and the
            // thumbnail while focused.
            Add(InnerLine);
            InnerLine.RaiseToTop();
            base.OnFocusGained();
        }

        public override void OnFocusLost()
        {
            // The inner line is taken out of the view tree when focus is lost; the object itself
            // is kept for the next focus.
            Remove(InnerLine);
            base.OnFocusLost();
        }

        /// <summary>
        /// Returns the VirtualScreenComponent to its original state by hiding the ScreenSaver.
        /// </summary>
        public void HideScreenSaver()
        {
            // The saver is turned off and the timer restarted, so the saver comes back after
            // another full interval.
            VirtualScreenLinker.Instance().VirtualScreenScreenSaverOff(VirtualScreenID);
            StartScreenSaverTimer();
        }

        /// <summary>
        /// Start the Screen Saver timer
        /// </summary>
        public void StartScreenSaverTimer()
        {
            // The timer and its interval are built only on the first call, from a system config
            // integer in seconds. For example, 60 gives 60000 ms; a value of zero falls back to
            // 1000 ms.
            if (screenSaverTimer == null)
            {
                screenSaverTimeInterval = (uint)Tizen.TV.System.Config.system_info.GetCustomInt("com.quavilor/featureconf/screensaver.timeout") > 0
                                              ? (uint)Tizen.TV.System.Config.system_info.GetCustomInt("com.quavilor/featureconf/screensaver.timeout") * secondToMillsecond
                                              : secondToMillsecond;
                screenSaverTimer = new Timer(screenSaverTimeInterval);
                screenSaverTimer.Tick += ScreenSaverTimerTick;
            }
            FluxLogger.InfoP("screenSaverTimeInterval:%d1 VirtualScreenID:%d2", screenSaverTimeInterval, VirtualScreenID);
            // Later calls restart the existing timer with its current interval.
            screenSaverTimer.Start();
        }

        /// <summary>
        /// Raise the Virtual Screen on top of all Virtual Screens.
        /// </summary>
        public void RaiseToTop()
        {
            // In a sync state the focus request is not sent now. The ID is stored in the manager,
            // and RequestGeometrySyncTime applies it on the next rendered frame. In other states
            // focus is set at once through the linker.
            bool syncState = VirtualScreenComponentManager.Instance.IsSyncState(VirtualScreenState);
            FluxLogger.InfoP("VirtualScreenState :%s1, syncState :%d1 VirtualScreenID:%d2", Convert.ToInt32(syncState), VirtualScreenID, 9999999, 9999999, 9999999, VirtualScreenState);

            if (syncState)
            {
                VirtualScreenComponentManager.Instance.FocusedVirtualScreenID = VirtualScreenID;
            }
            else
            {
                VirtualScreenLinker.Instance().SetVirtualScreenFocus(VirtualScreenID);
            }
        }

        /// <summary>
        /// When isIconfied is true, the given rect is pushed directly. When false, the normal
        /// geometry path runs with the component's own values, and x, y, w and h are ignored.
        /// </summary>
        public void Iconify(bool isIconfied = false, int x = 0, int y = 0, int w = 0, int h = 0)
        {
            FluxLogger.InfoP("VirtualScreenComponent ID:[%d1], iconifyState: [%s1] ", (long)ID, 9999999, 9999999, 9999999, 9999999, isIconfied.ToString());
            // Stored in iconifyState before the geometry call.
            iconifyState = isIconfied;
            SetGeometry(isIconfied, x, y, w, h);
        }

        public override bool SetColorByPropertyInternal(string property, Color color)
        {
            // Returns true when the property name was handled here or by the base class, and false
            // otherwise.
            switch (property)
            {
                case LineThemeColor:
                    InnerLineColor = color;
                    return true;
                case DimThemeColor:
                    DimColor = color;
                    return true;
                default:
                    // Any other property name is passed on to the base implementation.
                    if (base.SetColorByPropertyInternal(property, color))
                    {
                        return true;
                    }
                    break;
            }
            return false;
        }

        internal bool iconifyState = false;

        /// <summary>
        /// Hides the component and turns on move-resize sync in the linker with an all-zero rect
        /// for the length of an animation.
        /// </summary>
        internal void StartAnimation()
        {
            FluxLogger.InfoP("ID:%d1 VirtualScreenID :%d2", ID, VirtualScreenID);

            Hide();
            VirtualScreenLinker.Instance().SetVirtualScreenMoveResizeSyncOn(VirtualScreenID, 0, 0, 0, 0);
        }

        internal void StopAnimation()
        {
            FluxLogger.InfoP("ID:%d1 VirtualScreenID :%d2", ID, VirtualScreenID);
            // The layout runs before Show, so the new geometry is pushed before the component
            // becomes visible again; after that, move-resize sync is turned off.
            UpdateLayout();
            Show();
            VirtualScreenLinker.Instance().SetVirtualScreenMoveResizeSyncOff(VirtualScreenID);
        }

        internal InnerLine InnerLine
        {
            get
            {
                // Created centered in its parent. The preset and chip of the BorderlineColor theme
                // entry are cleared, so the theme does not override a border color set through
                // InnerLineColor.
                if (innerLine == null)
                {
                    innerLine = new InnerLine() { PivotPoint = PivotPoint.Center, ParentOrigin = ParentOrigin.Center, PositionUsesPivotPoint = true };
                    InnerLine.ThemeColor["BorderlineColor"].ColorPreset = null;
                    InnerLine.ThemeColor["BorderlineColor"].ColorChip = null;
                }
                // The size is recalculated on every read of this property, so callers always get a
                // line matching the current component and real window sizes.
                UpdateInnerLineSize();
                return innerLine;
            }
        }

        internal Color InnerLineColor
        {
            get
            {
                // InnerLine is never null here, because its getter creates the line when needed.
                return InnerLine?.BorderColor;
            }
            set
            {
                if (InnerLine != null)
                {
                    InnerLine.BorderColor = value;
                }
            }
        }

        internal Color DimColor
        {
            // The dim color is stored as the RootLayout background. It reads null, and writes are
            // ignored, while no RootLayout exists.
            get => virtualScreenComponentPreset.RootLayout?.BackgroundColor;

            set
            {
                if (virtualScreenComponentPreset.RootLayout != null)
                {
                    virtualScreenComponentPreset.RootLayout.BackgroundColor = value;
                }
            }
        }
        internal override void ApplyComponentStateSpec(string currentState, FluxAnimationPlayer animator = null)
        {
            // The common UI plate is present only while the state contains the focused state.
            if (currentState.Contains(StateUtility.Focused))
            {
                AddCommonUIPlate();
            }
            else
            {
                RemoveCommonUIPlate();
            }

            // The corner radius is recomputed on every state change. It is nonzero when either
            // rounding flag is set.
            UnitCornerRadius = (isRoundCornerEnabled || isRoundCornerForceEnabled) ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
            ApplyCommonStrokeViewStateSpec(currentState);
            base.ApplyComponentStateSpec(currentState, animator);
        }
        internal override int UpdateRoundCornerEnabledState(bool isRoundCornerEnabled)
        {
            // The base class computes the radius; the thumbnail and the video canvas are then
            // brought to the same value.
            int unitCornerRadius = base.UpdateRoundCornerEnabledState(isRoundCornerEnabled);
            if (virtualScreenComponentPreset.ThumbnailImage != null)
            {
                virtualScreenComponentPreset.ThumbnailImage.UnitCornerRadius = unitCornerRadius;
            }
            UpdateVideoCanvasView(false);
            return unitCornerRadius;
        }
        internal override void UpdateRoundCornerForceEnabledState(bool isRoundCornerForceEnabled)
        {
            // Only enabling is handled. Passing false leaves isRoundCornerForceEnabled and the
            // current radii unchanged.
            if (!isRoundCornerForceEnabled)
            {
                return;
            }
            this.isRoundCornerForceEnabled = isRoundCornerForceEnabled;
            int unitRoundCornerRadiusSize = Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType);
            UnitCornerRadius = unitRoundCornerRadiusSize;
            if (virtualScreenComponentPreset.ThumbnailImage != null)
            {
                virtualScreenComponentPreset.ThumbnailImage.UnitCornerRadius = unitRoundCornerRadiusSize;
            }
            UpdateVideoCanvasView(false);
        }

        internal override void UpdateStrokeEnabledState(bool isStrokeEnabled)
        {
            // Returns early when CheckStrokeEnabled rejects the request; otherwise the common
            // stroke view is created.
            if (!CheckStrokeEnabled(isStrokeEnabled))
            {
                return;
            }
            CreateCommonStrokeView();
        }

        internal override UnitCornerRadiusSizeTypes UnitCornerRadiusSizeTypeInternal
        {
            get => unitCornerRadiusSizeType;
            set
            {
                // Assigns only when the value changes. No radius is reapplied here; later state or
                // corner updates use the new size type.
                if (value == unitCornerRadiusSizeType)
                {
                    return;
                }
                unitCornerRadiusSizeType = value;
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            // Repeated Dispose calls return at once.
            if (disposed)
            {
                return;
            }
            // Native and linker resources are released only on explicit disposal; the implicit
            // path goes straight to the base class.
            if (type == DisposeTypes.Explicit)
            {
                //Called by User
                VirtualScreenLinker.Instance().RemoveVirtualScreenWindowResizeCallback(GetRealWindowSize);
                // The resize callback is unregistered before the virtual screen is deleted, so no
                // callback for this ID reaches a component being torn down.
                VirtualScreenLinker.Instance().DeleteVirtualScreen(VirtualScreenID);

                // The canvas view is detached from this component before it is destroyed.
                RemoveChildView(videoCanvasView);
                DestroyUtility.DestroyView(ref videoCanvasView);
                DestroyUtility.DestroyView(ref innerLine);

                frameRenderCallback = null;

                if (screenSaverTimer != null)
                {
                    // The tick handler is unsubscribed before the timer is destroyed.
                    screenSaverTimer.Tick -= ScreenSaverTimerTick;
                    DestroyUtility.DestroyTimer(ref screenSaverTimer);
                }

                // The fade-out player is destroyed as well.
                DestroyUtility.DestroyFluxAnimationPlayer(ref fadeoutAnimation);
            }

            base.Dispose(type);
        }

        internal override void SetGeometry(bool isIconified = false, int x = 0, int y = 0, int w = 0, int h = 0)
        {
            // The iconified path skips NeedUpdateGeometry and does not update the snapshot, so the
            // next normal layout compares against the values from before iconifying. It always
            // requests the state change directly.
            if (isIconified)
            {
                FluxLogger.InfoP("isIconified :%d1 ID :%d2 VirtualScreenID :%d3", Convert.ToInt32(isIconified), ID, VirtualScreenID);
                FluxLogger.InfoP("position: [%d1, %d2], Size:[%d3,%d4]", x, y, w, h);
                VirtualScreenRect newRect = MakeVirtualScreenRect(x, y, w, h);
                SetVirtualScreenGeometry(VirtualScreenComponentManager.Instance.IsSyncState(VirtualScreenState), newRect);
                VirtualScreenLinker.Instance().RequestVirtualScreenStateChange(VirtualScreenState);
            }
            else
            {
                // Returns without any linker call when nothing has changed since the last push,
                // unless the update is forced.
                if (NeedUpdateGeometry() == false)
                {
                    return;
                }
                FluxLogger.InfoP("PreValue pixel ID :%d1 VirtualScreenID: %d2 ScreenPosition : [%d3, %d4]", ID, VirtualScreenID, preScreenPositionX, preScreenPositionY);
                FluxLogger.InfoP("Position : [%d1, %d2], Size : [%d3,%d4]", prePositionX, prePositionY, preSizeWidth, preSizeHeight);
                FluxLogger.InfoP("CurrentValue ID: %d1  VirtualScreenID: %d2  WorldPosition:[%d3, %d4]", ID, VirtualScreenID, (int)WorldPositionX, (int)WorldPositionY);
                FluxLogger.InfoP("ScreenPosition : [%d1, %d2], Position : [%d3, %d4]", (int)ScreenPosition.X, (int)ScreenPosition.Y, Position2D.X, Position2D.Y);
                FluxLogger.InfoP("Size : [%d1,%d2], Scale:%f1", CurrentSize.Width, CurrentSize.Height, WorldScale.X);

                // Layout size is scaled by the world scale, and a zero result becomes 1. For
                // example, a width of 1920 at scale 0.5 gives 960, while a width of 1 at scale 0.4
                // truncates to 0 and is sent as 1.
                int width = (int)(CurrentSize.Width * WorldScale.X);
                if (width == 0) width = 1;
                int height = (int)(CurrentSize.Height * WorldScale.Y);
                if (height == 0) height = 1;
                // The rect uses ScreenPosition, while the snapshot also records the local
                // position, so moving either one triggers the next push.
                VirtualScreenRect rect = MakeVirtualScreenRect((int)ScreenPosition.X, (int)ScreenPosition.Y, width, height);
                // The snapshot is taken before the push, so a second layout with unchanged values
                // is skipped.
                UpdatePreValueToCurrentValue();

                bool syncState = VirtualScreenComponentManager.Instance.IsSyncState(VirtualScreenState);

                SetVirtualScreenGeometry(syncState, rect);
                UpdateInnerLineSize();

                // In sync states the state change is delayed until after a frame has been
                // rendered.
                frameRenderCallback = RequestGeometrySyncTime;
                PrintStateLog();
                if (syncState)
                {
                    // The manager flag allows only one frame-rendered callback across all
                    // components at a time. RequestGeometrySyncTime clears the flag when the
                    // callback runs.
                    if (VirtualScreenComponentManager.Instance.RenderCallbackRegistered == false)
                    {
                        Tizen.NUI.Window.Instance.AddFrameRenderedCallback(frameRenderCallback, 0);
                        VirtualScreenComponentManager.Instance.RenderCallbackRegistered = true;
                    }
                }
                else
                {
                    // In other states the state change is requested straight after the geometry.
                    VirtualScreenLinker.Instance().RequestVirtualScreenStateChange(VirtualScreenState);
                }
            }
        }

        private void ChangeVSState(string state)
        {
            // While the manager's animation is playing, only the state change is requested.
            // Otherwise the change is wrapped in move-resize sync on and off for this screen.
            if (VirtualScreenComponentManager.Instance.animation?.State == Animation.States.Playing)
            {
                VirtualScreenLinker.Instance().RequestVirtualScreenStateChange(state);
            }
            else
            {
                VirtualScreenLinker.Instance().SetVirtualScreenMoveResizeSyncOn(VirtualScreenID, 0, 0, 0, 0);
                VirtualScreenLinker.Instance().RequestVirtualScreenStateChange(state);
                VirtualScreenLinker.Instance().SetVirtualScreenMoveResizeSyncOff(VirtualScreenID);
            }
        }

        private string GetCurrentState()
        {
            // Example: state "Full" that the manager treats as sync gives "FullSYNC"; otherwise
            // the name is returned unchanged.
            return VirtualScreenComponentManager.Instance.IsSyncState(VirtualScreenState) ? VirtualScreenState + SYNC : VirtualScreenState;
        }

        private void UpdatePreValueToCurrentValue()
        {
            // The recorded state includes the SYNC suffix, so a later switch between sync and
            // async counts as a change even when the geometry is the same.
            preState = GetCurrentState();
            preScreenPositionX = (int)ScreenPosition.X;
            preScreenPositionY = (int)ScreenPosition.Y;
            preSizeWidth = CurrentSize.Width;
            preSizeHeight = CurrentSize.Height;
            prePositionX = (int)PositionX;
            prePositionY = (int)PositionY;
        }

        private void PrintStateLog()
        {
            // Logs the current state name with its SYNC suffix, together with whether a frame
            // callback is registered.
            bool syncState = VirtualScreenComponentManager.Instance.IsSyncState(VirtualScreenState);
            FluxLogger.InfoP("ID :%d1 VirtualScreenID :%d2  State: [%s1] RegisterRenderCallback :%d3 ",
                ID, VirtualScreenID, Convert.ToInt32(VirtualScreenComponentManager.Instance.RenderCallbackRegistered), 9999999, 9999999, VirtualScreenState + (syncState ? SYNC : ""));
        }

        /// <summary>
        /// Checked in this order: a forced update always pushes, manual mode never pushes, and
        /// otherwise a push happens only when something differs from the snapshot.
        /// </summary>
        private bool NeedUpdateGeometry()
        {
            if (forceUpdate)
            {
                FluxLogger.InfoP(" Force Geometry Update ");
                return true;
            }
            if (ManualScreenGeometryUpdate)
            {
                FluxLogger.InfoP(" Manual Geometry Update. ");
                return false;
            }
            return !IsPreEqualToCurrentValue();
        }

        private bool IsPreEqualToCurrentValue()
        {
            string curState = GetCurrentState();
            // Any difference in state name counts as a change, even when position and size are the
            // same.
            if (preState.CompareTo(curState) != 0)
            {
                FluxLogger.InfoP("StateChange: PreState [%s1] vs CurState [%s2]", 9999999, 9999999, 9999999, 9999999, 9999999, preState, curState);
                return false;
            }

            // All six values are compared as truncated integers, so movements smaller than a pixel
            // do not trigger a push.
            if (preScreenPositionX == (int)ScreenPosition.X && preScreenPositionY == (int)ScreenPosition.Y &&
                prePositionX == (int)PositionX && prePositionY == (int)PositionY &&
                preSizeWidth == CurrentSize.Width && preSizeHeight == CurrentSize.Height)
            {
                FluxLogger.InfoP("SKIP: PreValue is Same CurrentValue pixel ID :%d1 VirtualScreenID :%d2", ID, VirtualScreenID);
                FluxLogger.InfoP("SKIP: PreScreenPosition : [%d1, %d2] | CurScreenPosition : [%d3, %d4]", preScreenPositionX, preScreenPositionY, (int)ScreenPosition.X, (int)ScreenPosition.Y);
                FluxLogger.InfoP("SKIP: PrePosition : [%d1, %d2], PreSize : [%d3 x %d4]", prePositionX, prePositionY, preSizeWidth, preSizeHeight);
                FluxLogger.InfoP("SKIP: CurPosition : [%d1, %d2], CurSize : [%d3 x %d4]", (int)PositionX, (int)PositionY, CurrentSize.Width, CurrentSize.Height);
                return true;
            }
            return false;
        }

        private void RequestGeometrySyncTime(int frameID)
        {
            // Returns early when the component no longer has a native body.
            if (HasBody() == false)
            {
                return;
            }
            // If the state stopped being sync after registration, the flag is cleared so that a
            // later SetGeometry can register again, and the state change is skipped.
            if (VirtualScreenComponentManager.Instance.IsSyncState(VirtualScreenState) == false)
            {
                FluxLogger.ErrorP("ID :%d1 VirtualScreenID :%d2 STATE IS CHANGED!!! NOW ASYNC STATE! skip this!", ID, VirtualScreenID);
                VirtualScreenComponentManager.Instance.RenderCallbackRegistered = false;
                return;
            }
            FluxLogger.InfoP("ID :%d1 VirtualScreenID :%d2 RequestGeometrySyncTime State:%s1", ID, VirtualScreenID, 9999999, 9999999, 9999999, VirtualScreenState + SYNC);
            // A focus request stored by RaiseToTop is applied first and then reset, with 0 meaning
            // none is pending.
            if (VirtualScreenComponentManager.Instance.FocusedVirtualScreenID != 0)
            {
                VirtualScreenLinker.Instance().SetVirtualScreenFocus(VirtualScreenComponentManager.Instance.FocusedVirtualScreenID);
                VirtualScreenComponentManager.Instance.FocusedVirtualScreenID = 0;
            }
            // Requests the sync-suffixed state, then clears the flag so that the next geometry
            // change can register a new callback.
            ChangeVSState(VirtualScreenState + SYNC);
            VirtualScreenComponentManager.Instance.RenderCallbackRegistered = false;
        }

        /// <summary>
        /// Fills the fields of the VirtualScreenRect struct one by one and returns it by value.
        /// </summary>
        private VirtualScreenRect MakeVirtualScreenRect(int x, int y, int width, int height)
        {
            VirtualScreenRect rect;
            rect.x = x;
            rect.y = y;
            rect.width = width;
            rect.height = height;
            return rect;
        }

        private void SetVirtualScreenGeometry(bool syncState, VirtualScreenRect rect)
        {
            // The rect is copied into an unmanaged buffer sized with Marshal.SizeOf, passed to
            // both linker calls, and freed immediately after, so the pointer is valid only during
            // those calls.
            IntPtr plugged_rect = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(VirtualScreenRect)));
            Marshal.StructureToPtr(rect, plugged_rect, false);
            string nowState = syncState ? VirtualScreenState + SYNC : VirtualScreenState;

            FluxLogger.InfoP("VirtualScreenID: %d1 VirtualScreenState:%s1 nowState:%s2", VirtualScreenID, 9999999, 9999999, 9999999, 9999999, virtualScreenState, nowState);
            // The geometry is sent under nowState and then under the plain state name; outside a
            // sync state both names are the same.
            VirtualScreenLinker.Instance().SetVirtualScreenGeometry(nowState, VirtualScreenID, plugged_rect);
            VirtualScreenLinker.Instance().SetVirtualScreenGeometry(VirtualScreenState, VirtualScreenID, plugged_rect);
            Marshal.FreeHGlobal(plugged_rect);
            plugged_rect = IntPtr.Zero;
        }

        private void Initialize(bool isSupportAnimation)
        {
            // Other members read ThumbnailImage and RootLayout through this cast preset.
            virtualScreenComponentPreset = preset as VirtualScreenComponentPreset;
            UpdateVideoCanvasView(isSupportAnimation);
            Focusable = true;
            // The callback receives resize reports for every virtual screen; GetRealWindowSize
            // keeps only those that match this VirtualScreenID.
            VirtualScreenLinker.Instance().SetVirtualScreenWindowResizeCallback(GetRealWindowSize, IntPtr.Zero);
            // Default chip for the inner line color, which the InnerLineColorChip property can
            // replace later.
            ThemeColor[LineThemeColor].ColorChip = "CC_BG1100";
            enableCommonStrokeView = true;
            // Because the flag is already false, the HideThumbnail call returns early after
            // logging and plays no animation.
            thumbnailVisible = false;
            HideThumbnail();
        }

        private void UpdateVideoCanvasView(bool animation)
        {
            // With animation off, the canvas view is created if needed, given the current corner
            // radius, added and lowered beneath the other children. With animation on, an existing
            // canvas view is only removed from the tree and kept for later.
            if (animation == false)
            {
                if (videoCanvasView == null)
                {
                    videoCanvasView = new VideoCanvasView();
                }

                if (isRoundCornerEnabled || isRoundCornerForceEnabled)
                {
                    videoCanvasView.UnitCornerRadius = 0;  // Initialize 
                    videoCanvasView.UnitCornerRadius = Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType);
                }
                else
                {
                    videoCanvasView.UnitCornerRadius = 0;
                }
                AddChildView(videoCanvasView);
                videoCanvasView?.LowerToBottom();
            }
            else
            {
                if (videoCanvasView == null)
                {
                    return;
                }
                else
                {
                    RemoveChildView(videoCanvasView);
                }
            }
        }

        /// <summary>
        /// Reports for other virtual screens are ignored. A zero width or height is ignored too, so
        /// the last known real size is kept.
        /// </summary>
        private void GetRealWindowSize(int vsid, int pid, int resid, int width, int height, IntPtr data)
        {
            if (vsid != VirtualScreenID)
            {
                return;
            }

            if (width != 0 && height != 0)
            {
                FluxLogger.InfoP("GetRealWindowSize VSID :%d1 resid: %d2 , real window width : %d3, real window height :%d4", vsid, resid, width, height);
                realWindowSize.Width = width;
                realWindowSize.Height = height;
            }
        }

        private void UpdateInnerLineSize()
        {
            // Nothing happens until the line has been created through InnerLine.
            if (innerLine == null)
            {
                return;
            }
            Size2D adjustedSize;
            // With "KeepRatio", or while no real window size is known, the line simply copies the
            // component's pixel size.
            if (innerLineOption == "KeepRatio" || realWindowSize == null || realWindowSize.Width == 0 || realWindowSize.Height == 0)
            {
                innerLine.SizeWidth = Size2D.Width;
                innerLine.SizeHeight = Size2D.Height;
                FluxLogger.InfoP("innerLineOption:%s1 ScreenPosition : [%d1, %d2] innerLine width(px) : %d3, height(px): %d4", (int)innerLine.ScreenPosition.X, (int)innerLine.ScreenPosition.Y, innerLine.Size2D.Width, innerLine.Size2D.Height, 9999999, innerLineOption);
                return;
            }

            // The component size is used as the basis when the real window fits inside it in both
            // dimensions; otherwise the real window size is used. The basis only decides which
            // side is treated as longer in CalculateInnerLineSize.
            adjustedSize = (realWindowSize.Width <= Size2D.Width && realWindowSize.Height <= Size2D.Height) ? Size2D : realWindowSize;

            innerLine.Size2D = CalculateInnerLineSize(adjustedSize.Width, adjustedSize.Height);

            FluxLogger.InfoP("realWindowSizeWidth : %d1, realWindowSizeHeight:%d2, this Size(px) w:%d3, h:%d4", realWindowSize.Width, realWindowSize.Height, Size2D.Width, Size2D.Height);
            FluxLogger.InfoP("innerLine ScreenPosition : [%d1, %d2] width(px) : %d3, height(px): %d4", (int)innerLine.ScreenPosition.X, (int)innerLine.ScreenPosition.Y, innerLine.Size2D.Width, innerLine.Size2D.Height);
        }

        /// <summary>
        /// Keeps the real window's aspect ratio, filling the component width when the basis is
        /// wider than tall and the height otherwise, and rounding up. Example: a 1000x800 component
        /// with a 1920x1080 real window uses the real size as basis; the ratio is 1080/1920 =
        /// 0.5625, giving width 1000 and height ceil(562.5) = 563.
        /// </summary>
        private Size2D CalculateInnerLineSize(int width, int height)
        {
            double adjustedRatio;
            if (width > height)
            {
                adjustedRatio = (double)realWindowSize.Height / realWindowSize.Width;
                innerLineSize.Width = Size2D.Width;
                innerLineSize.Height = (int)Math.Ceiling(adjustedRatio * Size2D.Width);
            }
            else
            {
                adjustedRatio = (double)realWindowSize.Width / realWindowSize.Height;
                innerLineSize.Width = (int)Math.Ceiling(adjustedRatio * Size2D.Height);
                innerLineSize.Height = Size2D.Height;
            }
            return innerLineSize;
        }

        private void StopScreenSaverTimer()
        {
            // Does nothing while no timer exists. Otherwise the saver is turned off before the
            // timer stops, so the screen does not stay in saver mode.
            if (screenSaverTimer != null)
            {
                VirtualScreenLinker.Instance().VirtualScreenScreenSaverOff(VirtualScreenID);
                screenSaverTimer.Stop();
                FluxLogger.InfoP("StopScreenSaverTimer  VirtualScreenID %d1", VirtualScreenID);
            }
        }

        private bool ScreenSaverTimerTick(object source, Timer.TickEventArgs e)
        {
            // Returning true keeps the timer repeating, so saver-on is requested again on every
            // interval.
            VirtualScreenLinker.Instance().VirtualScreenScreenSaverOn(VirtualScreenID);
            FluxLogger.InfoP("ScreenSaverTime Interval: %d1 , VirtualScreenID %d2", screenSaverTimeInterval, VirtualScreenID);
            return true;
        }

        private void HideThumbnail()
        {
            FluxLogger.InfoP("%s1.%d1 thumbnailVisible :%d2", ID, Convert.ToInt32(thumbnailVisible), 9999999, 9999999, 9999999, this?.GetType()?.Name);
            // Returns early when already hidden; otherwise the thumbnail fades out rather than
            // being hidden outright.
            if (thumbnailVisible == false)
            {
                return;
            }
            else
            {
                if (fadeoutAnimation == null)
                {
                    fadeoutAnimation = new FluxAnimationPlayer(MotionTypes.FadeOut_03);
                }
                // Any fade still running is stopped first, and the layout is updated before the
                // fade-out plays on the image.
                StopThumbnailAnimation();
                if (virtualScreenComponentPreset.ThumbnailImage != null)
                {
                    virtualScreenComponentPreset.RootLayout?.UpdateLayout();
                    fadeoutAnimation.Play(virtualScreenComponentPreset.ThumbnailImage);
                }
                // The flag is cleared even when no thumbnail image exists, and the inner line is
                // raised to stay above the thumbnail.
                thumbnailVisible = false;
                innerLine?.RaiseToTop();
            }
        }

        private void ShowThumbnail()
        {
            FluxLogger.InfoP("%s1.%d1 thumbnailVisible :%d2", ID, Convert.ToInt32(thumbnailVisible), 9999999, 9999999, 9999999, this?.GetType()?.Name);
            if (thumbnailVisible == true)
            {
                return;
            }
            else
            {
                // A running fade is stopped first so that it cannot work against the show.
                StopThumbnailAnimation();
                if (virtualScreenComponentPreset.ThumbnailImage != null)
                {
                    // Opacity is reset to 1 so that an image faded by an earlier HideThumbnail
                    // appears fully. Its corner radius is recomputed from both rounding flags.
                    virtualScreenComponentPreset.ThumbnailImage.Opacity = 1f;
                    virtualScreenComponentPreset.ThumbnailImage.UnitCornerRadius = (isRoundCornerEnabled || isRoundCornerForceEnabled) ? Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType) : 0;
                    virtualScreenComponentPreset.ThumbnailImage.Show();
                    virtualScreenComponentPreset.RootLayout?.UpdateLayout();
                }
                // The flag is set even when no thumbnail image exists, and the inner line is
                // raised to stay above the image.
                thumbnailVisible = true;
                innerLine?.RaiseToTop();
            }
        }

        private void StopThumbnailAnimation()
        {
            FluxLogger.DebugP();

            // The fade is reset with StopFinal only when it is actually playing; otherwise nothing
            // happens.
            if (fadeoutAnimation?.State == FluxAnimationPlayer.States.Playing)
                fadeoutAnimation.Reset(FluxAnimationPlayer.EndActions.StopFinal);
        }
    }
}
