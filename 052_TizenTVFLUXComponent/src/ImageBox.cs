/*
 * Wraps a native NUI image view and builds its image visual lazily. Most setters write keys into
 * cachedImagePropertyMap through UpdateImage(key, value). Once a resource url is set, a single
 * deferred pass is queued on ProcessorController's once event. That pass, UpdateImage(), chooses
 * the visual type, adds corner radius, borderline and desired-size keys, and then pushes the
 * merged map to the native IMAGE property. Bindable properties send each public or internal
 * property either to this cache or straight to a native property. ScaleType drives PixelArea and
 * FittingMode, and Crop recomputes the crop area on resource-ready, size change and layout.
 */
using static Tizen.NUI.Visual.Property;
using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using System;
using System.ComponentModel;
using Tizen.TV.UIFW.UIConfig;
using System.Collections.Generic;
using static Tizen.NUI.ImageVisualProperty;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// ImageBox is a image view capable of specifying a texture to display.
    /// </summary>
    public class ImageBox : Component
    {
        /// <summary>
        /// At the view attributes, define the overlay's OVERLAY_COLOR element representative of the key value.
        /// Reference to color key in ColorChipTable class.
        /// Usage: myImageBox.ThemeColor[ImageBox.OverlayThemeColor].ColorChip = "colorChipKey";.
        /// </summary>
        public const string OverlayThemeColor = "OverlayColor";
        /// <summary>
        /// Managed subscribers to ResourceReady. The native signal is connected when this goes from
        /// null to its first handler and disconnected when it returns to null.
        /// </summary>
        private event EventHandler<ResourceReadyEventArgs> resourceReadyHandler;
        /// <summary>
        /// Holds the delegate handed to the native signal, so the same instance can be passed to
        /// Disconnect and stays referenced while connected.
        /// </summary>
        private ResourceReadyEventCallbackType resourceReadyEventCallback;
        /// <summary>
        /// Image visual keys waiting to be pushed, plus the last known values that getters read
        /// back. It is created on first use and replaced wholesale when Image or ImageMap is
        /// assigned.
        /// </summary>
        internal PropertyMap cachedImagePropertyMap;
        /// <summary>
        /// A non-null border turns the visual into an NPatch in UpdateImage(). It also makes the
        /// Image and ImageMap getters return null and their setters do nothing.
        /// </summary>
        private Rectangle _border;
        /// <summary>
        /// Set only when a url selector has no single "All" value; it re-applies SetResourceUrl as
        /// the view state changes.
        /// </summary>
        private TriggerableSelector<string> resourceUrlSelector;
        /// <summary>
        /// State-dependent border selector; it is reset before a new Border value is applied and on
        /// explicit dispose.
        /// </summary>
        private TriggerableSelector<Rectangle> borderSelector;
        /// <summary>
        /// A handler that contains information of ResourceReady Event.
        /// </summary>
        public class ResourceReadyEventArgs : EventArgs
        {
            /// <summary>
            /// The Constructor of ResourceReadyEventArgs.
            /// </summary>
            public ResourceReadyEventArgs() : base() { }
        };

        /// <summary>
        /// Constructor.
        /// </summary>
        public ImageBox() : this(Tizen.NUI.Interop.ImageView.ImageView_New__SWIG_0(), true, true)
        {
            // Runs the default-setting setters: not focusable, fixed width and height resize
            // policies, Detached release policy, crop-to-mask on and no url.
            Initialize();
            // Rethrows any native error that SWIG recorded while creating the view.
            if (NDalicPINVOKE.SWIGPendingException.Pending)
                throw NDalicPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Constructor with resource url.
        /// </summary>
        /// <param name="url">The image resource url to load.</param>
        /// @since_tizen 3
        public ImageBox(string url) : this(Tizen.NUI.Interop.ImageView.New(ConvertResourceUrl(ref url)), true, true)
        {
            // Initialize sets ResourceUrl to null, which leaves _resourceUrl empty; the next line
            // restores it afterwards.
            Initialize();
            // url already has any "*Resource*" marker replaced, because ConvertResourceUrl(ref
            // url) rewrote the parameter in the constructor initializer.
            _resourceUrl = url;
            using var urlValue = new PropertyValue(_resourceUrl);
            // Caches the URL with requiredVisualCreation false, so no deferred rebuild is queued
            // here; the native view was already created with this url.
            UpdateImage(ImageVisualProperty.URL, urlValue, false);
            if (NDalicPINVOKE.SWIGPendingException.Pending)
                throw NDalicPINVOKE.SWIGPendingException.Retrieve();
        }

        /// <summary>
        /// Enumeration for describing the LoadingStatus types.
        /// </summary>
        public enum LoadingStatusTypes
        {
            /// <summary>
            /// Preparing the image.
            /// </summary>
            Preparing = 0,
            /// <summary>
            /// The image is ready.
            /// </summary>
            Ready = 1,
            /// <summary>
            /// Loading the image has failed.
            /// </summary>
            Failed = 2,
        };

        /// <summary>
        /// ImageBox loading status.
        /// </summary>
        public LoadingStatusTypes LoadingStatus => (LoadingStatusTypes)Tizen.NUI.Interop.View.GetVisualResourceStatus(SwigCPtr, ImageBox.Property.IMAGE);

        /// <summary>
        /// Event callback for resource ready event.
        /// </summary>
        public event EventHandler<ResourceReadyEventArgs> ResourceReady
        {
            // Subscribing logs the view id, whether it is on a window, and the current url.
            add
            {
                FluxLogger.InfoP("ImageBox [ID: %d1, URL: %s1] added to scene: boolean[%d2]", (int)ID, IsOnWindow ? 1 : 0, 9999999L, 9999999L, 9999999L, ResourceUrl);
                // Only the first subscriber connects the native signal; later subscribers just
                // join the managed multicast delegate.
                if (resourceReadyHandler == null)
                {
                    resourceReadyEventCallback = OnResourceReady;
                    // Each call wraps a fresh signal handle, which the using declaration disposes
                    // at the end of the accessor.
                    using var signal = ResourceReadySignal(this);
                    signal?.Connect(resourceReadyEventCallback);
                }
                resourceReadyHandler += value;
            }
            remove
            {
                // The native callback is disconnected only after the last managed handler is gone
                // and the signal still reports connections.
                resourceReadyHandler -= value;
                using var signal = ResourceReadySignal(this);
                if (resourceReadyHandler == null && (signal?.Empty() == false))
                {
                    if (resourceReadyEventCallback != null)
                    {
                        signal?.Disconnect(resourceReadyEventCallback);
                    }
                }
            }
        }

        /// <summary>
        /// Backing value returned by the AlphaMaskUrl getter. The getter does not read the mask url
        /// that is actually cached for the visual.
        /// </summary>
        string alphaMaskUrl = null;

        /// <summary>
        /// The alpha mask url.
        /// </summary>
        public string AlphaMaskUrl
        {
            get { return alphaMaskUrl; }
            set
            {
                // The local copy is stored first; the AlphaMaskURL bindable then calls
                // InternalAlphaMaskURL, which caches the mask on the visual.
                alphaMaskUrl = value;
                AlphaMaskURL = alphaMaskUrl;
            }
        }

        /// <summary>
        /// The last url passed to SetResourceUrlProperty, before "*Resource*" conversion;
        /// _resourceUrl holds the converted form.
        /// </summary>
        string resourceUrl = null;

        /// <summary>
        /// The image resource url.
        /// </summary>
        public string ResourceUrl
        {
            get { return resourceUrl; }
            // Clears the stored url, re-applies the scale type, then stores and pushes the new
            // url.
            set
            {
                // Logs the view id and the url being assigned.
                FluxLogger.InfoP("resourceUrl: [ID: %d1, URL: %s1] ", (int)ID, 9999999L, 9999999L, 9999999L, 9999999L, value);
                // Clearing first matters because ApplyScaleType may change FittingMode.
                // InternalFittingMode then sees an empty ResourceUrl and only caches the mode,
                // instead of removing and re-setting the old url.
                resourceUrl = null;
                ApplyScaleType();
                // Ends in SetResourceUrl: an empty or null value removes the image, and any other
                // value caches it and rebuilds the visual at once.
                SetResourceUrlProperty(value);
            }
        }

        /// <summary>
        /// Mirror of the SynchronousLoading bindable; the real value lives in the cached visual
        /// map.
        /// </summary>
        private bool synchronousLoading = false;

        /// <summary>
        /// Enable or disable synchronous loading.
        /// The flag value indicates whether the image resource should be load synchronously.
        /// If SynchronousLoading is set to 'true', the image resource will be loaded synchronously.
        /// Synchronous loading would stop the current thread, hence there is no guarantee it will be called before ResourceReady event.
        /// </summary>
        public bool SynchronousLoading
        {
            get
            {
                return synchronousLoading;
            }
            set
            {
                synchronousLoading = value;
                // The bindable's change handler caches the SynchronousLoading key and passes the
                // flag as requiredVisualCreation. Turning it on queues a rebuild; turning it off
                // only caches the key.
                SetValue(SynchronousLoadingProperty, value);
                NotifyPropertyChanged("SynchronousLoading");
            }
        }

        /// <summary>
        /// Fill is the default; ApplyScaleType is not called until ScaleType or ResourceUrl is set.
        /// </summary>
        private ScaleTypes scaleType = ScaleTypes.Fill;

        /// <summary>
        /// Set the image scale type.
        /// If set fill, image will fill the view.
        /// If set fit, image will scale-to-fit (maintain aspect ratio, not crop).
        /// If set crop, image will be Scale-to-fill-with-crop (maintain aspect ratio and crop) if possible.
        /// </summary>
        public ScaleTypes ScaleType
        {
            get
            {
                return scaleType;
            }
            set
            {
                scaleType = value;
                // Fit and Fill reset PixelArea to the whole image. Crop subscribes to resize and
                // ready events and computes a clipped area.
                ApplyScaleType();
            }
        }

        /// <summary>
        /// Enumeration for describing the ScaleTypes.
        /// </summary>
        public enum ScaleTypes
        {
            /// <summary>
            /// The image will fill the view
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            Fill,

            /// <summary>
            /// The image will scale-to-fit (maintain aspect ratio, not crop)
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            Fit,

            /// <summary>
            /// The image will be Scale-to-fill-with-crop (maintain aspect ratio and crop) if possible
            /// </summary>
            /// <since_tizen> 3 </since_tizen>
            Crop,
        }

        /// <summary>
        /// Mirror only; the bindable writes the value straight to the native PreMultipliedAlpha
        /// property.
        /// </summary>
        bool preMultipliedAlpha = false;

        /// <summary>
        /// If ImageBox have a alpha channel and it's not premultiplyed, this flag
        /// will be set true to premultiply aplha of that image.
        /// </summary>
        public bool PreMultipliedAlpha
        {
            get
            {
                return preMultipliedAlpha;
            }
            set
            {
                preMultipliedAlpha = value;
                // No visual rebuild is involved; the native view property is set directly.
                SetValue(PreMultipliedAlphaProperty, value);
                NotifyPropertyChanged("PreMultipliedAlpha");
            }
        }

        /// <summary>
        /// Starts true while UseOverlayColorProperty's registered default is false. The setter and
        /// InternalUseOverlayColor keep the field and the bindable in step.
        /// </summary>
        bool useOverlayColor = true;

        /// <summary>
        /// Set ImageBox follow ColorTheme's OverlayColor or not.<br />
        /// If true, setting ColorTheme's OverlayColor changes ImageBox's image color.
        /// </summary>
        public bool UseOverlayColor
        {
            get
            {
                return useOverlayColor;
            }
            set
            {
                useOverlayColor = value;
                // The bindable's handler calls InternalUseOverlayColor, which sets the field again
                // and re-applies the image color through ApplyOverlayColor.
                SetValue(UseOverlayColorProperty, value);
                NotifyPropertyChanged("UseOverlayColor");
            }
        }

        /// <summary>
        /// Unit-based padding; only its pixel conversion reaches the view's Padding.
        /// </summary>
        Extents unitPadding = null;

        /// <summary>
        /// The padding for the ImageBox in unit. This represents the space between the ImageBox and its child.
        /// The valid value is from 0 to 2147483647.
        /// </summary>
        public Extents UnitPadding
        {
            get
            {
                return unitPadding;
            }
            set
            {
                // The value must not be null, because each edge is read right below.
                unitPadding = value;
                // Each edge is converted from units to pixels by DisplayMetrics and then narrowed
                // to ushort for the Extents constructor.
                Padding = new Extents((ushort)DisplayMetrics.Instance.UnitToPixel(unitPadding.Start),
                                        (ushort)DisplayMetrics.Instance.UnitToPixel(unitPadding.End),
                                        (ushort)DisplayMetrics.Instance.UnitToPixel(unitPadding.Top),
                                        (ushort)DisplayMetrics.Instance.UnitToPixel(unitPadding.Bottom));
            }
        }

        /// <summary>
        /// Size of the last assigned ImageBuffer. SetClipPixelArea prefers it over NaturalSize;
        /// assigning a null ImageBuffer clears it.
        /// </summary>
        Size2D imageBufferSize = null;

        /// <summary>
        /// Set ImageBox Buffer.<br />
        /// Set the image data when the ImageBox share the PixelBuffer.
        /// </summary>
        public ImageBuffer ImageBuffer
        {
            set
            {
                // The size is recorded before the url is set, so a crop computed from the url
                // change already uses the buffer size.
                imageBufferSize = value?.GetSize();
                // A null buffer also sets ResourceUrl to null, which removes the image.
                ResourceUrl = value?.GetTextureUrl();
            }
        }

        /// <summary>
        /// Public mirror of the release policy. The same numeric value is cast into
        /// Tizen.NUI.ReleasePolicyType and cached on the visual.
        /// </summary>
        private ReleasePolicyTypes releasePolicy = ReleasePolicyTypes.Detached;

        /// <summary>
        /// Set ReleasePolicyType.<br />
        /// Determines when memory used by the image resource will be released.
        /// </summary>
        public ReleasePolicyTypes ReleasePolicyType
        {
            get { return releasePolicy; }
            set
            {
                releasePolicy = value;
                // The cast keeps the numeric value: Detached 0, Destroyed 1, Never 2.
                ReleasePolicy = (Tizen.NUI.ReleasePolicyType)releasePolicy;
            }
        }

        /// <summary>
        /// Mirror of CropToMask; the value used by the visual is the cached CropToMask key.
        /// </summary>
        bool cropToMask = true;

        /// <summary>
        /// Set CropToMask.<br />
        /// If true, image clipped to mask layer's alpha channel otherwise show complete image.
        /// </summary>
        public bool CropToMask
        {
            get
            {
                return cropToMask;
            }
            set
            {
                cropToMask = value;
                // The change handler sends the value to InternalCropToMask, which caches it with a
                // visual rebuild.
                SetValue(CropToMaskProperty, value);
                NotifyPropertyChanged("CropToMask");
            }
        }

        /// <summary>
        /// The area of the image (in pixel coordinates) that is displayed.<br />
        /// The view is padded if the defined  pixel area is smaller than the original size.<br />
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RelativeVector4 PixelArea
        {
            // When no local value exists, the getter is served by PixelAreaProperty's
            // defaultValueCreator, which reads the native pixel area into a reused vector.
            get => (RelativeVector4)GetValue(PixelAreaProperty);
            set
            {
                // The change handler writes the vector straight to the native PixelArea property;
                // a null value is ignored by that handler.
                SetValue(PixelAreaProperty, value);
                NotifyPropertyChanged("PixelArea");
            }
        }

        /// <summary>
        /// Set DirectImageUpload.<br />
        /// If true, image bypasses the event pipeline and uploaded to GL straight away.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DirectImageUpload
        {
            // Backed by the cached FastTrackUploading key, or by the last value set.
            get => (bool)GetValue(DirectImageUploadProperty);
            set
            {
                // InternalDirectImageUpload caches FastTrackUploading without queuing a rebuild,
                // and does so only when the value changes.
                SetValue(DirectImageUploadProperty, value);
                NotifyPropertyChanged("DirectImageUpload");
            }
        }

        /// <summary>
        /// Overlay color apply on view.
        /// </summary>
        [Obsolete("@Deprecated OverlayColor is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset"), EditorBrowsable(EditorBrowsableState.Never)]
        public Color OverlayColor
        {
            // Returns the color last assigned here, not the color currently cached on the visual.
            get { return overlayColor; }
            set
            {
                overlayColor = value;
                // Shown only while UseOverlayColor is true; otherwise ApplyOverlayColor falls back
                // to the default overlay chip.
                ApplyOverlayColor();
            }
        }

        /// <summary>
        /// Color of overlay apply on View. <br />
        /// This API used ColorChip.<br />
        /// Setting is invalid if imageBox's theme is not equal to current theme.<br />
        /// *ColorChip could be changed by the theme changing.
        /// </summary>
        [Obsolete("@Deprecated ThemeOverlayColorPreset is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ThemeOverlayColorPreset
        {
            get
            {
                // Stored in the component's ThemeColor entry under OverlayThemeColor; a theme
                // change reaches the image through SetColorByPropertyInternal.
                return this.ThemeColor[OverlayThemeColor].ColorPreset;
            }
            set
            {
                // Writes the preset into the same ThemeColor entry that ThemeOverlayColorChip
                // uses.
                this.ThemeColor[OverlayThemeColor].ColorPreset = value;
            }
        }

        /// <summary>
        /// Color of overlay apply on View.<br />
        /// This API used ColorChip.<br />
        /// Setting is invalid if imageBox's theme is not equal to current theme.<br />
        /// *ColorPreset could be changed by the theme changing.
        /// </summary>
        [Obsolete("@Deprecated ThemeOverlayColorChip is deprecated. Please use ThemeColor[**].ColorChip or ColorPreset")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ThemeOverlayColorChip
        {
            get
            {
                return this.ThemeColor[OverlayThemeColor].ColorChip;
            }
            set
            {
                // Writes the chip key into the shared OverlayThemeColor ThemeColor entry.
                this.ThemeColor[OverlayThemeColor].ColorChip = value;
            }
        }


        /// <inheritdoc/>
        public override void UpdateLayout() 
        {
            // The crop is recomputed after the base layout pass, so SizeWidth and SizeHeight hold
            // the laid-out size.
            base.UpdateLayout();
            if (ScaleType == ScaleTypes.Crop)
            {
                SetClipPixelArea();
            }
        }

        /// <inheritdoc/>
        public override bool SetColorByPropertyInternal(string property, Color color)
        {
            // Called with a property key and a resolved color, as when a ThemeColor entry is
            // applied.
            switch (property)
            {
                case OverlayThemeColor:
                    {
                        // Goes through the OverlayColor setter, so the color is shown only when
                        // UseOverlayColor is true.
                        OverlayColor = color;
                        return true;
                    }
                default:
                    {
                        // Keys this class does not know are offered to the base class; the method
                        // returns false when neither side handles the key.
                        if (base.SetColorByPropertyInternal(property, color))
                        {
                            return true;
                        }
                        break;
                    }
            }
            return false;
        }

        /// <summary>
        /// Reload Visual.
        /// </summary>
        public void Reload()
        {
            // Pending cached changes are flushed first, so the action targets the visual built
            // from the current settings.
            UpdateImage();
            // The action takes an argument; 0 is passed, and the value is disposed after the call.
            var requiredValue = new PropertyValue(0);
            DoAction(ImageView.Property.IMAGE, ActionReload, requiredValue);
            requiredValue?.Dispose();
        }
        
        /// <summary>
        /// Play the animation for the AnimatedImageVisual. <br />
        /// The play action only is valid for AnimatedImageVisual.
        /// </summary>
        public void Play()
        {
            // Flushes pending cached keys so the animation action applies to the up-to-date
            // visual.
            UpdateImage();
            var requiredValue = new PropertyValue(0);
            DoAction(ImageView.Property.IMAGE, ActionPlay, requiredValue);
            requiredValue?.Dispose();
        }

        /// <summary>
        /// Pause the animation for the AnimatedImageVisual. <br />
        /// The pause action only is valid for AnimatedImageVisual.
        /// </summary>
        public void Pause()
        {
            // Same flush-then-act sequence as Play, sending the pause action id.
            UpdateImage();
            var requiredValue = new PropertyValue(0);
            DoAction(ImageView.Property.IMAGE, ActionPause, requiredValue);
            requiredValue?.Dispose();
        }

        /// <summary>
        /// Stop the animation for the AnimatedImageVisual. <br />
        /// The stop action only is valid for AnimatedImageVisual.
        /// </summary>
        public void Stop()
        {
            // Same flush-then-act sequence as Play, sending the stop action id.
            UpdateImage();
            var requiredValue = new PropertyValue(0);
            DoAction(ImageView.Property.IMAGE, ActionStop, requiredValue);
            requiredValue?.Dispose();
        }

        /// <inheritdoc />
        internal override bool CanBeChanged(string key)
        {
            // Property and enum names this class accepts even when the base class would refuse
            // them; the comparison is exact and case-sensitive.
            string[] listOnlyChangedByCode = { "LoadingStatusTypes", //Enum
                                          "ScaleTypes", //Enum
                                          "ReleasePolicyTypes", //Enum
                                          "AlphaMaskUrl",
                                          "ResourceUrl",
                                          "SynchronousLoading",
                                          "ScaleType",
                                          "PreMultipliedAlpha",
                                          "UseOverlayColor",
                                          OverlayThemeColor,
                                          "ThemeOverlayColorPreset",
                                          "ThemeOverlayColorChip",
                                          "UnitPadding",
                                          "ImageBuffer",
                                          "ReleasePolicyType",
                                          "CropToMask"
            };
            // A linear scan returns true on the first exact match; any other key is decided by the
            // base class.
            for (var i = 0; i < listOnlyChangedByCode.Length; i++)
            {
                if (key == listOnlyChangedByCode[i])
                {
                    return true;
                }
            }

            return base.CanBeChanged(key);
        }

        internal override void ApplyComponentStateSpec(string currentState, FluxAnimationPlayer animator = null)
        {
            // The stroke view gets its state spec before the base class applies the rest of the
            // state.
            ApplyCommonStrokeViewStateSpec(currentState);
            base.ApplyComponentStateSpec(currentState, animator);
        }

        internal override void ApplyStateProperty(string changeState, FluxAnimationPlayer animator = null)
        {
            // A missing State is logged as fatal and nothing is applied.
            if (State == null)
            {
                FluxLogger.FatalP("State is null");
                return;
            }
            // With the pressed-to-normal animation switch on, the base class handles the whole
            // state change, including the animator.
            if (Component.EnablePressedToNormalAnimation)
            {
                base.ApplyStateProperty(changeState, animator);
                return;
            }
            // Otherwise the current state's properties are applied directly, and the animator
            // argument is not used.
            StateProperty stateProperty = State.GetCurrentStateProperty();
            if (stateProperty == null)
            {
                FluxLogger.FatalP("Property of state [%s1] is null", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, changeState);
                return;
            }

            // Animatable properties go through SetPropertyBoost; empty groups are skipped.
            if (stateProperty.animatable.Count != 0)
            {
                SetPropertyBoost(stateProperty.animatable);
            }

            // Properties that cannot be animated are set plainly.
            if (stateProperty.unanimatable.Count != 0)
            {
                SetProperty(stateProperty.unanimatable);
            }
            FluxLogger.DebugP("ApplyStateProperty done animtable [%d1] unanimatable [%d2] ", stateProperty.animatable.Count, stateProperty.unanimatable.Count);
        }

        /// <summary>
        /// Returns whatever the base class returns.
        /// </summary>
        internal override int UpdateRoundCornerEnabledState(bool isRoundCornerEnabled)
        {
            return base.UpdateRoundCornerEnabledState(isRoundCornerEnabled);
        }

        internal override void UpdateRoundCornerForceEnabledState(bool isRoundCornerForceEnabled)
        {
            // Only a true request is handled; false returns without clearing the stored flag or
            // the radius.
            if (!isRoundCornerForceEnabled)
            {
                return;
            }
            this.isRoundCornerForceEnabled = isRoundCornerForceEnabled;
            // The corner radius is recomputed from the current size type and applied through
            // UnitCornerRadius.
            UnitCornerRadius = Utility.GetUnitCornerRadiusSize(unitCornerRadiusSizeType);
        }

        internal override void UpdateStrokeEnabledState(bool isStrokeEnabled)
        {
            // CheckStrokeEnabled decides whether a stroke view is needed; when it is not, nothing
            // is created.
            if (!CheckStrokeEnabled(isStrokeEnabled))
            {
                return;
            }
            CreateCommonStrokeView();
        }

        /// <summary>
        /// Stored on the native view's placeholder image property, read and written directly.
        /// </summary>
        internal string PlaceHolderUrl
        {
            get
            {
                return (string)GetValue(PlaceHolderUrlProperty);
            }
            set
            {
                SetValue(PlaceHolderUrlProperty, value);
                NotifyPropertyChanged("PlaceHolderUrl");
            }
        }

        /// <summary>
        /// Native boolean property, read and written directly without the visual cache.
        /// </summary>
        internal bool TransitionEffect
        {
            get
            {
                return (bool)GetValue(TransitionEffectProperty);
            }
            set
            {
                SetValue(TransitionEffectProperty, value);
                NotifyPropertyChanged("TransitionEffect");
            }
        }

        /// <summary>
        /// Called from both public constructors before any url is applied.
        /// </summary>
        void Initialize()
        {
            // An image shows; it takes no focus.
            Focusable = false;
            // Forwards through the SynchronosLoading alias to SynchronousLoading.
            SynchronosLoading = false;
            PreMultipliedAlpha = false;
            // With the default Fill scale type this resets PixelArea and FittingMode, and passes a
            // null url to SetResourceUrl, which treats it as empty.
            ResourceUrl = null;
            AlphaMaskUrl = null;
            // CropToMask defaults to true, unlike the false registered on CropToMaskProperty.
            CropToMask = true;
            PixelArea = null;
            // Goes through the ReleasePolicy bindable, which caches the policy key on the visual.
            ReleasePolicy = Tizen.NUI.ReleasePolicyType.Detached;
            WidthResizePolicy = ResizePolicyType.Fixed;
            HeightResizePolicy = ResizePolicyType.Fixed;

            // Lets this box use the common stroke view that UpdateStrokeEnabledState creates.
            enableCommonStrokeView = true;
        }

        private void OnResourceReady(global::System.IntPtr data)
        {
            // Raises nothing once the application is terminating or when no handler remains.
            if (resourceReadyHandler != null && !FluxApplication.IsTerminated)
            {
                ResourceReadyEventArgs e = new ResourceReadyEventArgs();
                resourceReadyHandler(this, e);
            }
        }

        ViewResourceReadySignal ResourceReadySignal(global::Tizen.NUI.BaseComponents.View view)
        {
            // A new managed wrapper is made around the native signal on each call; callers dispose
            // it.
            ViewResourceReadySignal ret = new global::Tizen.NUI.ViewResourceReadySignal(global::Tizen.NUI.Interop.View.ResourceReadySignal(global::Tizen.NUI.BaseComponents.View.getCPtr(view)), false);
            // Any native error recorded during the call is rethrown as a managed exception.
            if (global::Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Pending) throw global::Tizen.NUI.NDalicPINVOKE.SWIGPendingException.Retrieve();
            return ret;
        }

        private void OnResourceReadyForClipArea(object sender, ResourceReadyEventArgs e)
        {
            // Runs only for Crop and only once the resource is Ready, when NaturalSize is known.
            if (LoadingStatus == LoadingStatusTypes.Ready && scaleType == ScaleTypes.Crop)
            {
                SetClipPixelArea();
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A size change under Crop changes the box-to-image ratio, so the clip area is
            // recomputed.
            if (scaleType == ScaleTypes.Crop)
            {
                SetClipPixelArea();
            }
        }

        private void SetResourceUrlProperty(string value)
        {
            // The plain url is kept here; SetResourceUrl, reached through the bindable, stores the
            // converted form in _resourceUrl.
            resourceUrl = value;
            // The change handler sends the value to SetResourceUrl, or installs a selector when
            // the value is a Selector<string>.
            SetValue(ResourceUrlProperty, value);
            NotifyPropertyChanged("SetResourceUrlProperty");
        }

        /// <summary>
        /// Chip key looked up in ColorChipTable when no overlay color is to be shown.
        /// </summary>
        private readonly string overlayDefaultColor = "OverlayColorWhite";
        /// <summary>
        /// Set only through the OverlayColor setter; null means no overlay has been chosen.
        /// </summary>
        private Color overlayColor = null;

        private void ApplyOverlayColor()
        {
            // The stored overlay color is used only when overlays are enabled and a color has been
            // given.
            if (useOverlayColor && overlayColor != null)
            {
                ImageColor = overlayColor;
            }
            else
            {
                // Do not have ThemeColor so need revert to default color
                ImageColor = ColorChipTable.Instance.GetColor(overlayDefaultColor);
            }
        }

        /// <summary>
        /// Called on every ScaleType assignment and every ResourceUrl assignment.
        /// </summary>
        private void ApplyScaleType()
        {
            switch (scaleType)
            {
                case ScaleTypes.Fit:
                    // Fit shows the whole image (x 0, y 0, width 1, height 1) and maps FittingMode
                    // ShrinkToFit to FitKeepAspectRatio.
                    PixelArea = new RelativeVector4(0.0f, 0.0f, 1.0f, 1.0f);
                    FittingMode = FittingModeType.ShrinkToFit;
                    break;
                case ScaleTypes.Crop:
                    // Removing before adding keeps a single subscription even when ApplyScaleType
                    // runs many times.
                    ResourceReady -= OnResourceReadyForClipArea;
                    ResourceReady += OnResourceReadyForClipArea;
                    // Handlers stay attached after switching away from Crop; both check scaleType
                    // and do nothing outside Crop.
                    SizeChanged -= OnSizeChanged;
                    SizeChanged += OnSizeChanged;
                    // Crop loads with Fill, and the cropping itself is done through PixelArea.
                    FittingMode = FittingModeType.Fill;
                    // Returns early until the resource is Ready; the ResourceReady handler then
                    // repeats the computation.
                    SetClipPixelArea();
                    break;
                // Fill and any unknown value show the whole image stretched to the view.
                case ScaleTypes.Fill:
                default:
                    PixelArea = new RelativeVector4(0.0f, 0.0f, 1.0f, 1.0f);
                    FittingMode = FittingModeType.Fill;
                    break;
            }
        }

        /// <summary>
        /// Sets PixelArea for Crop from the image size and the box size.
        /// </summary>
        private void SetClipPixelArea()
        {
            Vector3 imageSize;

            // Until the image is Ready its natural size is not usable, so the step is skipped and
            // logged.
            if (LoadingStatus != LoadingStatusTypes.Ready)
            {
                FluxLogger.InfoP("ID[%d1], LoadingStatus: %s1 --> skip", (int)ID, 9999999L, 9999999L, 9999999L, 9999999L, LoadingStatus.ToString());
                return;
            }

            // A shared buffer's recorded size wins over NaturalSize.
            if (imageBufferSize != null)
            {
                imageSize = new Vector3()
                {
                    Width = imageBufferSize.Width,
                    Height = imageBufferSize.Height
                };
            }
            else
            {
                imageSize = this.NaturalSize;
            }

            // A zero dimension on either side falls back to the whole image, which also avoids a
            // division inside the crop helper.
            if (imageSize == null || imageSize.Width == 0 || imageSize.Height == 0
                || SizeWidth.Equals(0) || SizeHeight.Equals(0))
            {
                FluxLogger.ErrorP("Image size is null or zero");
                PixelArea = new RelativeVector4(0,0,1,1);
            }
            else
            {
                FluxLogger.InfoP("ID[%d1], imageSize: [%d2 x %d3], boxSize: [%d4 x %d5]",
                                 (int)ID, (int)imageSize.Width, (int)imageSize.Height, (int)SizeWidth, (int)SizeHeight);
                // When the image is smaller in both directions, for example 100x50 in a 200x200
                // box, nothing is cropped and the whole image is shown.
                if (imageSize.Width < SizeWidth && imageSize.Height < SizeHeight)
                {
                    FluxLogger.ErrorP("Image size is smaller than view size. " +
                                             "Apply a different mode according to UX spec");
                    PixelArea = new RelativeVector4(0, 0, 1, 1);
                }
                else
                {
                    // Any other case goes to the crop helper, for example a 400x300 image in a
                    // 200x200 box, or a 150x300 image, which is narrower but taller than the box.
                    PixelArea = Utility.CalculateCropPixelArea(SizeWidth, SizeHeight,
                                                               imageSize.Width, imageSize.Height);
                }
            }
        }

        /// <summary>
        /// Reused vector filled from the native pixel area by PixelAreaProperty's default creator;
        /// edits to it come back through OnPixelAreaChanged.
        /// </summary>
        private RelativeVector4 pixelArea = null;

        /// <summary>
        /// Stored and returned by AdjustViewSizeProperty.
        /// </summary>
        bool adjustViewSize = false;

        /// <summary>
        /// Shared by the public constructors; passing false for shown hides the view at once.
        /// </summary>
        internal ImageBox(global::System.IntPtr cPtr, bool cMemoryOwn, bool shown = true) : base(cPtr, cMemoryOwn)
        {
            if (!shown)
            {
                SetVisible(false);
            }
        }

        /// <summary>
        /// Native action id for reloading an image visual, read once per instance.
        /// </summary>
        int ActionReload { get; set; } = Tizen.NUI.Interop.ImageView.ImageVisualActionReloadGet();

        /// <summary>
        /// Native action ids for the animated image visual; DoAction sends them to the IMAGE
        /// visual.
        /// </summary>
        int ActionPlay { get; set; } = Tizen.NUI.Interop.AnimatedImageView.AnimatedImageVisualActionPlayGet();

        int ActionPause { get; set; } = Tizen.NUI.Interop.AnimatedImageView.AnimatedImageVisualActionPauseGet();

        int ActionStop { get; set; } = Tizen.NUI.Interop.AnimatedImageView.AnimatedImageVisualActionStopGet();

        /// <summary>
        /// Stored as the cached MaskingMode key through InternalMaskingMode.
        /// </summary>
        internal MaskingModeType MaskingMode
        {
            get { return (MaskingModeType)GetValue(MaskingModeProperty); }
            set
            {
                SetValue(MaskingModeProperty, value);
                NotifyPropertyChanged("MaskingMode");
            }
        }

        // Required to make round corner if the background property is set.
        internal override void ApplyCornerRadius()
        {
            // The base class applies the radius to the view background; the block below sends the
            // same radius to the image visual.
            base.ApplyCornerRadius();

            // Without background extra data there is no radius to copy.
            if (backgroundExtraData == null)
            {
                return;
            }

            // A null radius is sent as an empty PropertyValue.
            PropertyValue cornerRadius = backgroundExtraData.CornerRadius == null ?
                                   new PropertyValue() :
                                   new PropertyValue(backgroundExtraData.CornerRadius);
            PropertyValue cornerRadiusPolicy = new PropertyValue((int)backgroundExtraData.CornerRadiusPolicy);
            PropertyMap backgroundMap = new PropertyMap();
            backgroundMap[Visual.Property.CornerRadius] = cornerRadius;
            backgroundMap[Visual.Property.CornerRadiusPolicy] = cornerRadiusPolicy;
            PropertyValue requiredValue = new PropertyValue(backgroundMap);
            // The update-property action changes the existing visual in place rather than
            // rebuilding it.
            DoAction(ImageView.Property.IMAGE, Tizen.NUI.Interop.Visual.GetActionUpdateProperty(), requiredValue);
            requiredValue.Dispose();
            backgroundMap.Dispose();
            cornerRadius.Dispose();
            cornerRadiusPolicy.Dispose();
        }

        /// <summary>
        /// Mirrors ApplyCornerRadius for the borderline width, color and offset.
        /// </summary>
        internal override void ApplyBorderline()
        {
            base.ApplyBorderline();

            if (backgroundExtraData == null)
            {
                return;
            }

            PropertyValue borderlineWidth = new PropertyValue(backgroundExtraData.BorderlineWidth);
            // A null borderline color is sent as black.
            PropertyValue borderlineColor = backgroundExtraData.BorderlineColor == null ? new PropertyValue(Color.Black) :
                                   new PropertyValue(backgroundExtraData.BorderlineColor);
            PropertyValue borderlineOffset = new PropertyValue(backgroundExtraData.BorderlineOffset);
            PropertyMap backgroundMap = new PropertyMap();
            backgroundMap[Visual.Property.BorderlineWidth] = borderlineWidth;
            backgroundMap[Visual.Property.BorderlineColor] = borderlineColor;
            backgroundMap[Visual.Property.BorderlineOffset] = borderlineOffset;
            PropertyValue requiredValue = new PropertyValue(backgroundMap);
            DoAction(ImageView.Property.IMAGE, Tizen.NUI.Interop.Visual.GetActionUpdateProperty(), requiredValue);
            requiredValue.Dispose();
            backgroundMap.Dispose();
            borderlineWidth.Dispose();
            borderlineColor.Dispose();
            borderlineOffset.Dispose();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override ViewStyle CreateViewStyle()
        {
            return new ImageViewStyle();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        /// <inheritdoc/>
        protected override void ReleaseSwigCPtr(global::System.Runtime.InteropServices.HandleRef swigCPtr)
        {
            // Releases the native handle with the image-view delete call matching ImageView_New.
            Tizen.NUI.Interop.ImageView.DeleteImageView(swigCPtr);
        }

        #region Custom View Implementation

        /// <summary>
        /// A Selector&lt;string&gt; value installs state-driven urls; any other value resets the
        /// selector and applies the string.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty ResourceUrlProperty = BindableProperty.Create("ResourceUrl", typeof(string), typeof(ImageBox), string.Empty, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (newValue is Selector<string> selector)
            {
                self.ResourceUrlSelector = selector;
            }
            else
            {
                self.resourceUrlSelector?.Reset(self);
                // SetResourceUrl converts the "*Resource*" marker and does nothing when the
                // converted url equals the current one.
                self.SetResourceUrl((string)newValue);
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            var value = "";
            // Default read-back comes from the cached URL key, or "" when none is cached.
            self.GetCachedImageVisualProperty(ImageVisualProperty.URL)?.Get(out value);

            return value;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PreMultipliedAlphaProperty = BindableProperty.Create("PreMultipliedAlpha", typeof(bool), typeof(ImageBox), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // Writes straight to the native view property; the visual cache is not involved.
                Tizen.NUI.Interop.Actor.InternalSetPropertyBool(self.SwigCPtr, ImageBox.Property.PreMultipliedAlpha, (bool)newValue);
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return Tizen.NUI.Interop.Actor.InternalGetPropertyBool(self.SwigCPtr, ImageBox.Property.PreMultipliedAlpha);
        });

        /// <summary>
        /// Registered with the same property name, default and handlers as
        /// SynchronousLoadingProperty; the setters in this class use SynchronousLoadingProperty.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SynchronosLoadingProperty = BindableProperty.Create("SynchronousLoading", typeof(bool), typeof(ImageBox), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                if (oldValue != null)
                {
                    bool oldState = (bool)oldValue;
                    bool newState = (bool)newValue;
                    if (oldState == newState)
                        return;
                }
                self.UpdateImage(ImageVisualProperty.SynchronousLoading, new PropertyValue((bool)newValue), (bool)newValue);
            }
        }, defaultValueCreator: (bindable) =>
       {
           ImageBox self = (ImageBox)bindable;
           var synchronousLoadingFlag = false;
           self.GetCachedImageVisualProperty(ImageVisualProperty.SynchronousLoading)?.Get(out synchronousLoadingFlag);
           return synchronousLoadingFlag;
       });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty SynchronousLoadingProperty = BindableProperty.Create("SynchronousLoading", typeof(bool), typeof(ImageBox), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                if (oldValue != null)
                {
                    bool oldState = (bool)oldValue;
                    bool newState = (bool)newValue;
                    // Setting the same value again returns early, so no rebuild is queued.
                    if (oldState == newState)
                        return;
                }
                // The new flag is also the requiredVisualCreation argument: true queues a rebuild,
                // false only caches the key.
                self.UpdateImage(ImageVisualProperty.SynchronousLoading, new PropertyValue((bool)newValue), (bool)newValue);
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            var synchronousLoadingFlag = false;
            // Reads the cached key, or false when it was never set.
            self.GetCachedImageVisualProperty(ImageVisualProperty.SynchronousLoading)?.Get(out synchronousLoadingFlag);
            return synchronousLoadingFlag;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty CropToMaskProperty = BindableProperty.Create("CropToMask", typeof(bool), typeof(ImageBox), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // InternalCropToMask caches the key through the two-argument UpdateImage, which
                // marks the visual for rebuild.
                self.InternalCropToMask = (bool)newValue;
            }
        }, defaultValueCreator: (bindable) => 
        {
            ImageBox self = (ImageBox)bindable;
            return self.InternalCropToMask;
        });

        /// <summary>
        /// Applies a url to the visual; both the bindable handler and the url selector call it.
        /// </summary>
        private void SetResourceUrl(string value)
        {
            // ConvertResourceUrl turns null into "" and replaces the "*Resource*" marker, for
            // example "*Resource*a.png" becomes the application's resource directory followed by
            // "a.png".
            if (_resourceUrl != ConvertResourceUrl(ref value))
            {
                // _resourceUrl must be set before UpdateImage, because queuing and the flush both
                // return early while it is empty.
                _resourceUrl = value;
                if (string.IsNullOrEmpty(_resourceUrl))
                {
                    // An empty url removes the native visual and cancels any pending rebuild.
                    RemoveImage();
                }
                else
                {
                    using var requestURL = new PropertyValue(value);
                    // This two-argument call binds to the protected overload, because C# prefers
                    // the candidate that needs no default arguments; it caches URL, marks the
                    // cache dirty and queues a deferred pass.
                    UpdateImage(URL, requestURL);

                    // Flushes at once; the deferred pass queued above then finds the dirty flag
                    // cleared and does nothing unless newer changes arrive.
                    UpdateImage();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty PixelAreaProperty = BindableProperty.Create("PixelArea", typeof(RelativeVector4), typeof(ImageBox), null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // Written straight to the native PixelArea property.
                Tizen.NUI.Interop.Actor.InternalSetPropertyVector4(self.SwigCPtr, ImageBox.Property.PixelArea, ((RelativeVector4)newValue).SwigCPtr);
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            // The same vector is kept and refilled on later reads, so callers share one instance
            // per box.
            if (self.pixelArea == null)
            {
                self.pixelArea = new RelativeVector4(self.OnPixelAreaChanged, 0.0f, 0.0f, 0.0f, 0.0f);
            }
            // Copies the current native pixel area into the reused vector.
            Tizen.NUI.Interop.Actor.InternalRetrievingPropertyVector4(self.SwigCPtr, ImageBox.Property.PixelArea, self.pixelArea.SwigCPtr);

            return self.pixelArea;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty DirectImageUploadProperty = BindableProperty.Create("DirectImageUpload", typeof(bool), typeof(ImageBox), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // Cached through InternalDirectImageUpload, which skips repeated values.
                self.InternalDirectImageUpload = (bool)newValue;
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return self.InternalDirectImageUpload;
        });

        /// <summary>
        /// Replaces the whole image property map at once.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty ImageProperty = BindableProperty.Create("Image", typeof(PropertyMap), typeof(ImageBox), null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                PropertyMap imageMap = (PropertyMap)newValue;
                
                // Only maps from XAML get their "*Resource*" markers expanded, for the url, alpha
                // mask and auxiliary image keys.
                if (self.IsCreateByXaml)
                {
                    var urlflag = "";
                    var alphaMaskUrlFlag = "";
                    var auxiliaryImageUrlFlag = "";
                    // The application's resource directory replaces the marker.
                    var applicationResource = Applications.Application.Current.DirectoryInfo.Resource;
                    // Each key is read only when it is present and holds a string; a miss leaves
                    // that key untouched.
                    PropertyValue urlValue = imageMap.Find(NDalic.ImageVisualUrl);
                    bool isGeted = false;
                    if (urlValue != null)
                    {
                        isGeted = urlValue.Get(out urlflag);
                    }
                    PropertyMap urlMap = new PropertyMap();
                    // Replace rewrites every occurrence of the marker, not just the leading one.
                    if (isGeted && urlflag.StartsWith("*Resource*"))
                    {
                        urlflag = urlflag.Replace("*Resource*", applicationResource);
                        urlMap.Add(NDalic.ImageVisualUrl, new PropertyValue(urlflag));
                    }


                    isGeted = false;
                    PropertyValue alphaMaskUrlValue = imageMap.Find(NDalic.ImageVisualAlphaMaskUrl);
                    if (alphaMaskUrlValue != null)
                    {
                        isGeted = alphaMaskUrlValue.Get(out alphaMaskUrlFlag);
                    }

                    if (isGeted && alphaMaskUrlFlag.StartsWith("*Resource*"))
                    {
                        alphaMaskUrlFlag = alphaMaskUrlFlag.Replace("*Resource*", applicationResource);
                        urlMap.Add(NDalic.ImageVisualAlphaMaskUrl, new PropertyValue(alphaMaskUrlFlag));
                    }

                    isGeted = false;
                    PropertyValue auxiliaryImageUrlValue = imageMap.Find(NDalic.ImageVisualAuxiliaryImageUrl);
                    if (auxiliaryImageUrlValue != null)
                    {
                        isGeted = auxiliaryImageUrlValue.Get(out auxiliaryImageUrlFlag);
                    }
                    
                    if (isGeted && auxiliaryImageUrlFlag.StartsWith("*Resource*"))
                    {
                        auxiliaryImageUrlFlag = auxiliaryImageUrlFlag.Replace("*Resource*", applicationResource);
                        urlMap.Add(NDalic.ImageVisualAuxiliaryImageUrl, new PropertyValue(auxiliaryImageUrlFlag));
                    }

                    // The rewritten urls are merged over the original entries of the incoming map.
                    imageMap.Merge(urlMap);
                }

                // An NPatch border blocks replacing the whole image map.
                if (self._border == null)
                {
                    // Pending cached edits are dropped, and the cache is rebuilt from the listed
                    // keys of the new map.
                    self.imagePropertyUpdatedFlag = false;
                    self.cachedImagePropertyMap?.Dispose();
                    self.cachedImagePropertyMap = null;
                    self.MergeCachedImageVisualProperty(imageMap);
                    // The map is pushed to the native IMAGE property directly, without the
                    // deferred pass.
                    self.SetProperty(ImageBox.Property.IMAGE, new PropertyValue(imageMap));       
                }
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;

            // Reading Image with a border set gives null.
            if (self._border == null)
            {
                // Pending edits are flushed first, so the returned map matches what is shown.
                self.UpdateImage();
                PropertyMap property = new PropertyMap();
                // The native map is read back and its listed keys are merged into the cache.
                self.GetProperty(ImageBox.Property.IMAGE).Get(property);
                if (property != null)
                {
                    self.MergeCachedImageVisualProperty(property);
                }
                return property;
            }
            else
            {
                return null;
            }
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty BorderProperty = BindableProperty.Create("Border", typeof(Rectangle), typeof(ImageBox), null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            // Any earlier state-driven border stops applying before the new value is handled.
            self.borderSelector?.Reset(self);
            if (newValue is Selector<Rectangle> selector)
            {
                // A selector with one value for all states is applied once; otherwise a
                // TriggerableSelector re-applies SetBorder on state changes.
                if (selector.HasAll())
                {
                    self.SetBorder(selector.All);
                }
                else
                {
                    self.borderSelector = new TriggerableSelector<Rectangle>(self, selector, self.SetBorder, true);
                }
            }
            else
            {
                // SetBorder ignores null and the very same instance.
                self.SetBorder((Rectangle)newValue);
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            // Returns the stored border itself; the Border property getter hands out a copy.
            return self._border;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty BorderOnlyProperty = BindableProperty.Create("BorderOnly", typeof(bool), typeof(ImageBox), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                if (oldValue != null)
                {
                    bool oldState = (bool)oldValue;
                    bool newState = (bool)newValue;
                    if (oldState == newState)
                        return;
                }
                // Reaches the protected UpdateImage, which marks the visual for rebuild.
                self.UpdateImage(NpatchImageVisualProperty.BorderOnly, new PropertyValue((bool)newValue));
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            var borderOnly = false;
            self.GetCachedImageVisualProperty(NpatchImageVisualProperty.BorderOnly)?.Get(out borderOnly);
            return borderOnly;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty OrientationCorrectionProperty = BindableProperty.Create("OrientationCorrection", typeof(bool), typeof(ImageBox), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                if (oldValue != null)
                {
                    bool oldState = (bool)oldValue;
                    bool newState = (bool)newValue;
                    if (oldState == newState)
                        return;
                }
                // Repeated values are skipped; a change is cached with a rebuild queued.
                self.UpdateImage(ImageVisualProperty.OrientationCorrection, new PropertyValue((bool)newValue));
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            var orientationCorrection = false;
            self.GetCachedImageVisualProperty(ImageVisualProperty.OrientationCorrection)?.Get(out orientationCorrection);
            return orientationCorrection;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty ImageMapProperty = BindableProperty.Create("ImageMap", typeof(PropertyMap), typeof(ImageBox), null, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // Replaces the native image map and resets the cache, as InternalImageMap does.
                self.InternalImageMap = (PropertyMap)newValue;
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return self.InternalImageMap;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty AlphaMaskURLProperty = BindableProperty.Create("AlphaMaskURL", typeof(string), typeof(ImageBox), string.Empty, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // InternalAlphaMaskURL may briefly clear and restore the resource url so the mask
                // takes effect.
                self.InternalAlphaMaskURL = (string)newValue;
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return self.InternalAlphaMaskURL;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty FittingModeProperty = BindableProperty.Create("FittingMode", typeof(FittingModeType), typeof(ImageBox), FittingModeType.ShrinkToFit, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // FittingModeType values are converted to VisualFittingModeType before caching.
                self.InternalFittingMode = (FittingModeType)newValue;
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return self.InternalFittingMode;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty DesiredWidthProperty = BindableProperty.Create("DesiredWidth", typeof(int), typeof(ImageBox), 0, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // Stored without rebuilding; UpdateImage() later adjusts it to the image's aspect
                // ratio.
                self.InternalDesiredWidth = (int)newValue;
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return self.InternalDesiredWidth;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty DesiredHeightProperty = BindableProperty.Create("DesiredHeight", typeof(int), typeof(ImageBox), 0, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                self.InternalDesiredHeight = (int)newValue;
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return self.InternalDesiredHeight;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty ReleasePolicyProperty = BindableProperty.Create("ReleasePolicy", typeof(Tizen.NUI.ReleasePolicyType), typeof(ImageBox), Tizen.NUI.ReleasePolicyType.Detached, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // Cached as an int on the visual's release policy key.
                self.InternalReleasePolicy = (Tizen.NUI.ReleasePolicyType)newValue;
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return self.InternalReleasePolicy;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty WrapModeUProperty = BindableProperty.Create("WrapModeU", typeof(WrapModeType), typeof(ImageBox), WrapModeType.Default, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // WrapModeU and WrapModeV are cached as ints and rebuild the visual.
                self.InternalWrapModeU = (WrapModeType)newValue;
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return self.InternalWrapModeU;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty WrapModeVProperty = BindableProperty.Create("WrapModeV", typeof(WrapModeType), typeof(ImageBox), WrapModeType.Default, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                self.InternalWrapModeV = (WrapModeType)newValue;
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return self.InternalWrapModeV;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty AdjustViewSizeProperty = BindableProperty.Create("AdjustViewSize", typeof(bool), typeof(ImageBox), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // Only stored in the field; nothing else in this class reads it.
                self.adjustViewSize = (bool)newValue;
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return self.adjustViewSize;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty MaskingModeProperty = BindableProperty.Create("MaskingMode", typeof(MaskingModeType), typeof(ImageBox), MaskingModeType.MaskingOnRendering, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // Default here is MaskingOnRendering, while the InternalMaskingMode getter falls
                // back to MaskingOnLoading when nothing is cached.
                self.InternalMaskingMode = (MaskingModeType)newValue;
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return self.InternalMaskingMode;
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty PlaceHolderUrlProperty = BindableProperty.Create("PlaceHolderUrl", typeof(string), typeof(ImageBox), string.Empty, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // Written straight to the native placeholder image property.
                Tizen.NUI.Interop.Actor.InternalSetPropertyString(self.SwigCPtr, ImageBox.Property.PlaceHolderUrl, (string)newValue);
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return Tizen.NUI.Interop.Actor.InternalGetPropertyString(self.SwigCPtr, ImageBox.Property.PlaceHolderUrl);
        });

        private static readonly BindableProperty TransitionEffectProperty = BindableProperty.Create("TransitionEffect", typeof(bool), typeof(ImageBox), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // Written straight to the native TransitionEffect property.
                Tizen.NUI.Interop.Actor.InternalSetPropertyBool(self.SwigCPtr, ImageBox.Property.TransitionEffect, (bool)newValue);
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return Tizen.NUI.Interop.Actor.InternalGetPropertyBool(self.SwigCPtr, ImageBox.Property.TransitionEffect);
        });

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly BindableProperty UseOverlayColorProperty = BindableProperty.Create("UseOverlayColor", typeof(bool), typeof(ImageBox), false, propertyChanged: (bindable, oldValue, newValue) =>
        {
            ImageBox self = (ImageBox)bindable;
            if (null != newValue)
            {
                // Updates the field and re-applies the image color at once.
                self.InternalUseOverlayColor = (bool)newValue;
            }
        }, defaultValueCreator: (bindable) =>
        {
            ImageBox self = (ImageBox)bindable;
            return self.InternalUseOverlayColor;
        });

        #endregion

        PropertyMap Image
        {
            get
            {
                // With a border set, the getter returns null and the setter ignores the value.
                if (_border == null)
                {
                    return (PropertyMap)GetValue(ImageProperty);
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (_border == null)
                {
                    SetValue(ImageProperty, value);
                    NotifyPropertyChanged("Image");
                }
            }
        }

        Rectangle Border
        {
            get
            {
                var border = (Rectangle)GetValue(BorderProperty);

                if (null == border)
                {
                    return null;
                }

                // A copy is returned whose change callback OnBorderChanged writes edits back
                // through the Border setter.
                return new Rectangle(OnBorderChanged, border.X, border.Y, border.Width, border.Height);
            }
            set
            {
                SetValue(BorderProperty, value);
                NotifyPropertyChanged("Border");
            }
        }

        bool BorderOnly
        {
            get { return (bool)GetValue(BorderOnlyProperty); }
            set
            {
                SetValue(BorderOnlyProperty, value);
                NotifyPropertyChanged("BorderOnly");
            }
        }

        /// <summary>
        /// Alias kept for Initialize; reads and writes SynchronousLoading.
        /// </summary>
        bool SynchronosLoading
        {
            get => SynchronousLoading;
            set => SynchronousLoading = value;
        }

        bool OrientationCorrection
        {
            get { return (bool)GetValue(OrientationCorrectionProperty); }
            set
            {
                SetValue(OrientationCorrectionProperty, value);
                NotifyPropertyChanged("OrientationCorrection");
            }
        }

        string AlphaMaskURL
        {
            get
            {
                // Returns null when the stored value is not a string.
                return GetValue(AlphaMaskURLProperty) as string;
            }
            set
            {
                SetValue(AlphaMaskURLProperty, value);
                NotifyPropertyChanged("AlphaMaskURL");
            }
        }

        string InternalAlphaMaskURL
        {
            get
            {
                // Falls back to "" when no mask url is cached.
                var url = "";
                PropertyValue value = GetCachedImageVisualProperty(ImageVisualProperty.AlphaMaskURL);
                if (value != null)
                {
                    value.Get(out url);
                }
                value?.Dispose();

                return url;
            }
            set
            {
                // A null mask is sent as an empty string.
                var alphaMaskUrl = new PropertyValue(value ?? "");

                // It would be to check if it is masked on an imageview until the Tizen.NUI Toolkit is corrected.
                if (!string.IsNullOrEmpty(ResourceUrl) && !string.IsNullOrEmpty(value))
                {
                    // The url is kept, then cleared: ResourceUrl "" ends in RemoveImage, which
                    // drops the native visual and any pending rebuild.
                    var url = ResourceUrl;
                    ResourceUrl = "";
                    // The mask is cached while no url is shown.
                    UpdateImage(ImageVisualProperty.AlphaMaskURL, alphaMaskUrl);

                    // CropToMask is added as true only when it was never cached, so an explicit
                    // false stays as it is.
                    using var cropToMask = GetCachedImageVisualProperty(ImageVisualProperty.CropToMask);
                    {
                        if(cropToMask == null)
                        {
                            using var crop = new PropertyValue(true);
                            UpdateImage(ImageVisualProperty.CropToMask, crop);
                        }
                    }
                    // Restoring the url rebuilds the visual with the mask already cached.
                    ResourceUrl = url;
                }
                else
                {
                    // With no url or no mask, the key is only cached; a later url assignment
                    // builds the visual with it.
                    UpdateImage(ImageVisualProperty.AlphaMaskURL, alphaMaskUrl);
                    using var cropToMask = GetCachedImageVisualProperty(ImageVisualProperty.CropToMask);
                    if (cropToMask == null)
                    {
                        using var crop = new PropertyValue(true);
                        UpdateImage(ImageVisualProperty.CropToMask, crop);
                    }
                }
                // Disposes only the local wrapper; the cache keeps its own entry.
                alphaMaskUrl?.Dispose();
            }
        }

        bool InternalCropToMask
        {
            get
            {
                // Reads the cached key, or false when absent.
                bool cropToMask = false;
                PropertyValue value = GetCachedImageVisualProperty(ImageVisualProperty.CropToMask);
                if (value != null)
                {
                    value.Get(out cropToMask);
                }
                value?.Dispose();

                return cropToMask;
            }
            set
            {
                var cropToMask = new PropertyValue(value);
                UpdateImage(ImageVisualProperty.CropToMask, cropToMask);
                cropToMask?.Dispose();
            }
        }

        bool InternalUseOverlayColor
        {
            get
            {
                return useOverlayColor;
            }
            set
            {
                useOverlayColor = value;
                // Shows the overlay color, or the default chip when overlays are off or none is
                // set.
                ApplyOverlayColor();
            }
        }

        FittingModeType FittingMode
        {
            get { return (FittingModeType)GetValue(FittingModeProperty); }
            set
            {
                SetValue(FittingModeProperty, value);
                NotifyPropertyChanged("FittingMode");
            }
        }


        FittingModeType InternalFittingMode
        {
            get
            {
                // With nothing cached the mode reads as Fill, which maps back to
                // FittingModeType.Fill.
                int visualFittingMode = (int)VisualFittingModeType.Fill;
                PropertyValue value = GetCachedImageVisualProperty(Visual.Property.VisualFittingMode);
                if (value != null)
                {
                    value.Get(out visualFittingMode);
                }
                value?.Dispose();

                return ConvertVisualFittingModetoFittingMode((VisualFittingModeType)visualFittingMode);
            }
            set
            {
                // For example ShrinkToFit becomes FitKeepAspectRatio and ScaleToFill becomes
                // OverFitKeepAspectRatio.
                VisualFittingModeType fittingMode = ConvertFittingModetoVisualFittingMode(value);
                var modeSet = new PropertyValue((int)fittingMode);

                if (!string.IsNullOrEmpty(ResourceUrl))
                {
                    // Bypass setting the resource URL if it's empty.
                    // This is then triggered by setting the URL below.
                    var url = ResourceUrl;
                    // Clearing the url removes the current visual, so restoring it below rebuilds
                    // from the new mode.
                    SetResourceUrlProperty("");
                    UpdateImage(Visual.Property.VisualFittingMode, modeSet);
                    // SetResourceUrl caches the url and flushes the cache, rebuilding with the new
                    // fitting mode.
                    SetResourceUrlProperty(url);
                }
                else
                {
                    // With no url, the mode is only cached for the next build.
                    UpdateImage(Visual.Property.VisualFittingMode, modeSet);
                }

                modeSet?.Dispose();
            }
        }


        int DesiredWidth
        {
            get { return (int)GetValue(DesiredWidthProperty); }
            set
            {
                SetValue(DesiredWidthProperty, value);
                NotifyPropertyChanged("DesiredWidth");
            }
        }


        int InternalDesiredWidth
        {
            get
            {
                // With both desired sizes set, the pending flush is run first, so the cached width
                // is the aspect-adjusted one.
                if (_desired_width != -1 && _desired_height != -1)
                {
                    UpdateImage();
                }
                PropertyValue value = GetCachedImageVisualProperty(ImageVisualProperty.DesiredWidth);
                // When the key is cached, the field is overwritten with it; for example a desired
                // 200x100 on a 400x400 image reads back width 200 and height 200.
                value?.Get(out _desired_width);
                value?.Dispose();
                return _desired_width;
            }
            set
            {
                // Unchanged values are ignored; a change is cached without queuing a rebuild.
                if (_desired_width != value)
                {
                    _desired_width = value;
                    PropertyValue property = new PropertyValue(value);
                    // The new value takes effect at the next flush, where UpdateImage() pairs it
                    // with the desired height.
                    UpdateImage(ImageVisualProperty.DesiredWidth, property, false);
                    property?.Dispose();
                }
            }
        }


        int DesiredHeight
        {
            get { return (int)GetValue(DesiredHeightProperty); }
            set
            {
                SetValue(DesiredHeightProperty, value);
                NotifyPropertyChanged("DesiredHeight");
            }
        }


        int InternalDesiredHeight
        {
            get
            {
                if (_desired_width != -1 && _desired_height != -1)
                {
                    UpdateImage();
                }
                PropertyValue value = GetCachedImageVisualProperty(ImageVisualProperty.DesiredHeight);
                value?.Get(out _desired_height);
                value?.Dispose();
                return _desired_height;
            }
            set
            {
                if (_desired_height != value)
                {
                    _desired_height = value;
                    PropertyValue property = new PropertyValue(value);
                    UpdateImage(ImageVisualProperty.DesiredHeight, property, false);
                    property?.Dispose();
                }
            }
        }


        ReleasePolicyType ReleasePolicy
        {
            get { return (ReleasePolicyType)GetValue(ReleasePolicyProperty); }
            set
            {
                SetValue(ReleasePolicyProperty, value);
                NotifyPropertyChanged("ReleasePolicy");
            }
        }


        ReleasePolicyType InternalReleasePolicy
        {
            get
            {
                // Detached is used when no policy is cached.
                int visualFittingMode = (int)Tizen.NUI.ReleasePolicyType.Detached;
                PropertyValue value = GetCachedImageVisualProperty(ImageVisualProperty.ReleasePolicy);
                if (value != null)
                {
                    value.Get(out visualFittingMode);
                }
                value?.Dispose();

                return (ReleasePolicyType)visualFittingMode;
            }
            set
            {
                var policy = new PropertyValue((int)value);
                UpdateImage(ImageVisualProperty.ReleasePolicy, policy);
                policy?.Dispose();
            }
        }


        WrapModeType WrapModeU
        {
            get { return (WrapModeType)GetValue(WrapModeUProperty); }
            set
            {
                SetValue(WrapModeUProperty, value);
                NotifyPropertyChanged("WrapModeU");
            }
        }


        /// <summary>
        /// The Default wrap mode is used when nothing is cached.
        /// </summary>
        WrapModeType InternalWrapModeU
        {
            get
            {
                int wrapMode = (int)WrapModeType.Default;
                PropertyValue value = GetCachedImageVisualProperty(ImageVisualProperty.WrapModeU);
                if (value != null)
                {
                    value.Get(out wrapMode);
                }
                value?.Dispose();

                return (WrapModeType)wrapMode;
            }
            set
            {
                var wrapMode = new PropertyValue((int)value);
                UpdateImage(ImageVisualProperty.WrapModeU, wrapMode);
                wrapMode?.Dispose();
            }
        }


        WrapModeType WrapModeV
        {
            get { return (WrapModeType)GetValue(WrapModeVProperty); }
            set
            {
                SetValue(WrapModeVProperty, value);
                NotifyPropertyChanged("WrapModeV");
            }
        }


        WrapModeType InternalWrapModeV
        {
            get
            {
                int wrapMode = (int)WrapModeType.Default;
                PropertyValue value = GetCachedImageVisualProperty(ImageVisualProperty.WrapModeV);
                if (value != null)
                {
                    value.Get(out wrapMode);
                }
                value?.Dispose();

                return (WrapModeType)wrapMode;
            }
            set
            {
                var wrapMode = new PropertyValue((int)value);
                UpdateImage(ImageVisualProperty.WrapModeV, wrapMode);
                wrapMode?.Dispose();
            }
        }


        bool AdjustViewSize
        {
            get { return (bool)GetValue(AdjustViewSizeProperty); }
            set
            {
                SetValue(AdjustViewSizeProperty, value);
                NotifyPropertyChanged("AdjustViewSize");
            }
        }


        MaskingModeType InternalMaskingMode
        {
            get
            {
                // MaskingOnLoading is used when nothing is cached.
                int visualMaskingMode = (int)MaskingModeType.MaskingOnLoading;
                PropertyValue value = GetCachedImageVisualProperty(ImageVisualProperty.MaskingMode);
                if (value != null)
                {
                    value.Get(out visualMaskingMode);
                }
                value?.Dispose();

                return (MaskingModeType)visualMaskingMode;
            }
            set
            {
                MaskingModeType mode = value;
                var maskingMode = new PropertyValue((int)mode);
                UpdateImage(ImageVisualProperty.MaskingMode, maskingMode);
                maskingMode?.Dispose();
            }
        }

        Selector<string> ResourceUrlSelector
        {
            // Reads the state-driven url through NUI ImageView's ResourceUrlProperty rather than
            // this class's ResourceUrlProperty.
            get => GetSelector(resourceUrlSelector, ImageView.ResourceUrlProperty);
            set
            {
                // Any earlier selector stops applying before the new one is handled.
                resourceUrlSelector?.Reset(this);
                // A null selector leaves the previous url in place.
                if (value == null) 
                {
                    //DoNothing.
                }
                else if (value.HasAll())
                {
                    // A selector with one value for all states is applied once.
                    SetResourceUrl(value.All);
                }
                else
                {
                    // Otherwise SetResourceUrl is re-run whenever the view state picks a new url.
                    resourceUrlSelector = new TriggerableSelector<string>(this, value, SetResourceUrl, true);
                }
            }
        }

        Color ImageColor
        {
            get
            {
                // Returns a default Color when no mix color is cached.
                Color color = new Color();
                GetCachedImageVisualProperty(Visual.Property.MixColor)?.Get(color);
                return color;
            }

            set
            {
                if (value != null)
                {
                    // Opacity takes the alpha channel; both keys are cached without a rebuild.
                    UpdateImage(Visual.Property.Opacity, new PropertyValue(value.A), false);
                    UpdateImage(Visual.Property.MixColor, new PropertyValue(value), false);
                    // The live visual's mix color is also changed in place, so the new color shows
                    // without rebuilding.
                    Tizen.NUI.Interop.View.InternalUpdateVisualPropertyVector4(SwigCPtr, ImageView.Property.IMAGE, Visual.Property.MixColor, Disposable.getCPtr(value));
                }
                NotifyPropertyChanged("ImageColor");
            }
        }

        /// <summary>
        /// Last requested fast-track upload flag; the getter refreshes it from the cache.
        /// </summary>
        bool _directImageUpload = false;
        bool InternalDirectImageUpload
        {
            get
            {
                PropertyValue value = GetCachedImageVisualProperty(ImageVisualProperty.FastTrackUploading);
                value?.Get(out _directImageUpload);
                value?.Dispose();
                return _directImageUpload;
            }

            set
            {
                // Equal values are skipped; a change is cached without queuing a rebuild.
                if (_directImageUpload != value)
                {
                    _directImageUpload = value;
                    var property = new PropertyValue(_directImageUpload);
                    UpdateImage(ImageVisualProperty.FastTrackUploading, property, false);
                    property?.Dispose();
                }
            }
        }

        /// <summary>
        /// Dirty flag: UpdateImage() does nothing while it is false and clears it before
        /// rebuilding.
        /// </summary>
        internal bool imagePropertyUpdatedFlag = false;
        /// <summary>
        /// Converted url that gates queuing and rebuilding; an empty value means no image.
        /// </summary>
        private string _resourceUrl = "";
        /// <summary>
        /// -1 means unset; the aspect-ratio adjustment in UpdateImage() runs only when both sizes
        /// have been set.
        /// </summary>
        int _desired_width = -1;
        int _desired_height = -1;

        /// <summary>
        /// True while UpdateImage(object, EventArgs) is subscribed to the once event, so at most
        /// one deferred pass is queued.
        /// </summary>
        bool imagePropertyUpdateProcessAttachedFlag = false;

        /// <summary>
        /// Writes the converted url back through ref and also returns it.
        /// </summary>
        static string ConvertResourceUrl(ref string value)
        {
            value = value ?? "";
            // StartsWith gates the rewrite, but Replace swaps every occurrence of the marker.
            if (value.StartsWith("*Resource*"))
            {
                var applicationResource = Applications.Application.Current.DirectoryInfo.Resource;
                value = value.Replace("*Resource*", applicationResource);
            }

            return value;
        }

        void SetBorder(Rectangle value)
        {
            // Null and the already stored instance are ignored.
            if (value == null || _border == value)
            {
                return;
            }

            if (_border == null)
            {
                // The first border is copied, so later edits to the caller's rectangle do not
                // change it.
                _border = new Rectangle(value);
            }
            else
            {
                // Later borders update the stored rectangle in place.
                _border.Set(value.X, value.Y, value.Width, value.Height);
            }

            // Caches the NPatch border through the protected overload, marking the visual for
            // rebuild.
            UpdateImage(NpatchImageVisualProperty.Border, new PropertyValue(_border));
        }

        /// <summary>
        /// Deferred pass run once by ProcessorController after UpdateImage(key, value) queued it.
        /// </summary>
        void UpdateImage(object source, EventArgs e)
        {
            // Skipped once the native view is gone or the application is terminating.
            if (!HasBody() || FluxApplication.IsTerminated)
            {
                return;
            }
            // Cleared first, so changes made after this pass can queue another one.
            imagePropertyUpdateProcessAttachedFlag = false;
            UpdateImage();
        }

        /// <summary>
        /// Variant taking requiredVisualCreation; only three-argument calls reach it.
        /// </summary>
        void UpdateImage(int key, PropertyValue value, bool requiredVisualCreation = true)
        {
            // The visual type is chosen in UpdateImage(), so direct Type writes are ignored.
            if(key == Visual.Property.Type)
            {
                return;
            }
            // Setting a property on a disposed view throws InvalidOperationException.
            if (!HasBody())
            {
                throw new global::System.InvalidOperationException("[NUI][ImageVIew] Someone try to change disposed ImageView's property.\n");
            }

            if (cachedImagePropertyMap == null)
            {
                cachedImagePropertyMap = new PropertyMap();
            }

            // OR-ing keeps an earlier request for a rebuild when a later call passes false.
            imagePropertyUpdatedFlag |= requiredVisualCreation;
            // The value is cached even when no rebuild is requested, so the next flush includes
            // it.
            cachedImagePropertyMap[key] = value;

            // Do not block requests for populating the cachedImagePropertyMap but block any further processing when visual not required.
            if (requiredVisualCreation && !string.IsNullOrEmpty(_resourceUrl) && !imagePropertyUpdateProcessAttachedFlag)
            {
                // Queues at most one deferred pass, and only when there is a url to build from.
                imagePropertyUpdateProcessAttachedFlag = true;
                // Assume this will be processed on idle timer
                ProcessorController.Instance.ProcessorOnceEvent += UpdateImage;

                if (Tizen.NUI.Window.IsInstalled())
                {
                    Tizen.NUI.Window.Instance.KeepRendering(0);
                }
            }
        }

        /// <summary>
        /// Pushes the cached keys to the native visual.
        /// </summary>
        void UpdateImageMap()
        {
            using PropertyMap map = new PropertyMap();
            // Starts from the current native map, so keys that are not cached survive.
            using (PropertyValue imageMap = GetProperty(ImageView.Property.IMAGE))
            {
                imageMap?.Get(map);
            }

            if (cachedImagePropertyMap != null)
            {
                // Cached keys override the native ones.
                map?.Merge(cachedImagePropertyMap);
            }

            using PropertyValue mapValue = new PropertyValue(map);
            // Setting IMAGE rebuilds the native visual from the merged map.
            SetProperty(ImageView.Property.IMAGE, mapValue);

            // The listed keys of the final map are copied back into the cache.
            MergeCachedImageVisualProperty(map);
        }

        void RemoveImage()
        {
            var url = "";
            PropertyValue resourceUrl = GetCachedImageVisualProperty(ImageVisualProperty.URL);
            // Runs only when a non-empty url is cached; otherwise nothing is removed.
            if (resourceUrl?.Get(out url) == true && !string.IsNullOrEmpty(url))
            {
                var empty = new PropertyValue();
                // An empty value clears the native image visual.
                SetProperty(ImageView.Property.IMAGE, empty);

                imagePropertyUpdatedFlag = false;
                // Any queued deferred pass is cancelled along with the dirty flag.
                if (imagePropertyUpdateProcessAttachedFlag)
                {
                    ProcessorController.Instance.ProcessorOnceEvent -= UpdateImage;
                    imagePropertyUpdateProcessAttachedFlag = false;
                }

                // The cached URL is replaced with the empty value, so later reads give no url.
                cachedImagePropertyMap[ImageVisualProperty.URL] = empty;
                empty?.Dispose();
            }
            resourceUrl?.Dispose();
        }

        private VisualFittingModeType ConvertFittingModetoVisualFittingMode(FittingModeType value)
        {
            switch (value)
            {
                case FittingModeType.ShrinkToFit:
                    return VisualFittingModeType.FitKeepAspectRatio;
                case FittingModeType.ScaleToFill:
                    return VisualFittingModeType.OverFitKeepAspectRatio;
                case FittingModeType.Center:
                    return VisualFittingModeType.Center;
                case FittingModeType.Fill:
                    return VisualFittingModeType.Fill;
                case FittingModeType.FitHeight:
                    return VisualFittingModeType.FitHeight;
                case FittingModeType.FitWidth:
                    return VisualFittingModeType.FitWidth;
                // Unknown modes map to Fill.
                default:
                    return VisualFittingModeType.Fill;
            }
        }

        private FittingModeType ConvertVisualFittingModetoFittingMode(VisualFittingModeType value)
        {
            switch (value)
            {
                case VisualFittingModeType.FitKeepAspectRatio:
                    return FittingModeType.ShrinkToFit;
                case VisualFittingModeType.OverFitKeepAspectRatio:
                    return FittingModeType.ScaleToFill;
                case VisualFittingModeType.Center:
                    return FittingModeType.Center;
                case VisualFittingModeType.Fill:
                    return FittingModeType.Fill;
                case VisualFittingModeType.FitHeight:
                    return FittingModeType.FitHeight;
                case VisualFittingModeType.FitWidth:
                    return FittingModeType.FitWidth;
                // Unknown visual modes map to ShrinkToFit, so the two conversions are not exact
                // inverses for values outside the list.
                default:
                    return FittingModeType.ShrinkToFit;
            }
        }

        /// <summary>
        /// Keys MergeCachedImageVisualProperty copies from a map into the cache; keys outside this
        /// list, such as corner radius or masking mode, are not copied back.
        /// </summary>
        private static readonly List<int> cachedImagePropertyKeyList = new List<int>{Visual.Property.Type,
                                                                              ImageVisualProperty.URL, 
                                                                              ImageVisualProperty.AlphaMaskURL, 
                                                                              ImageVisualProperty.CropToMask,
                                                                              Visual.Property.VisualFittingMode,
                                                                              ImageVisualProperty.DesiredWidth, 
                                                                              ImageVisualProperty.DesiredHeight, 
                                                                              ImageVisualProperty.ReleasePolicy, 
                                                                              ImageVisualProperty.WrapModeU, 
                                                                              ImageVisualProperty.WrapModeV, 
                                                                              ImageVisualProperty.SynchronousLoading, 
                                                                              Visual.Property.MixColor, 
                                                                              Visual.Property.Opacity,
                                                                              ImageVisualProperty.OrientationCorrection,
                                                                              ImageVisualProperty.FastTrackUploading,
                                                                              NpatchImageVisualProperty.Border,
                                                                              NpatchImageVisualProperty.BorderOnly};

        /// <summary>
        /// Static helper that reads the key list, so the class's static initializers have run by
        /// the time it returns.
        /// </summary>
        internal static void Preload()
        {
            var list = cachedImagePropertyKeyList;
        }

        /// <summary>
        /// Target of every two-argument UpdateImage call in this class; it always marks the visual
        /// for rebuild.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void UpdateImage(int key, PropertyValue value)
        {
            // Type writes are ignored; UpdateImage() chooses the type itself.
            if (key == Visual.Property.Type)
            {
                return;
            }
            if (!HasBody())
            {
                throw new global::System.InvalidOperationException("[NUI][ImageVIew] Someone try to change disposed ImageView's property.\n");
            }

            if (cachedImagePropertyMap == null)
            {
                cachedImagePropertyMap = new PropertyMap();
            }

            // Unlike the three-argument overload, this one always sets the dirty flag.
            imagePropertyUpdatedFlag = true;
            cachedImagePropertyMap[key] = value;

            // Queues a deferred pass when a url exists and none is pending.
            if (!string.IsNullOrEmpty(_resourceUrl) && !imagePropertyUpdateProcessAttachedFlag)
            {
                imagePropertyUpdateProcessAttachedFlag = true;
                // Assume this will be processed on idle timer
                ProcessorController.Instance.ProcessorOnceEvent += UpdateImage;

                if (Tizen.NUI.Window.IsInstalled())
                {
                    Tizen.NUI.Window.Instance.KeepRendering(0);
                }
            }
        }

        /// <summary>
        /// Flushes the cache into a rebuilt native visual; it runs only when the dirty flag is set.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void UpdateImage()
        {
            if (!imagePropertyUpdatedFlag)
            {
                return;
            }

            // The flag is cleared before any early return, so a skipped pass is not retried until
            // another change.
            imagePropertyUpdatedFlag = false;

            if(cachedImagePropertyMap == null)
            {
                cachedImagePropertyMap = new PropertyMap();
            }

            int type = -1;

            // The type is left alone for animated image and animated vector image visuals; any
            // other or missing type is set here.
            if (!(GetCachedImageVisualProperty(Visual.Property.Type)?.Get(out type) ?? false) ||
                (type != (int)Visual.Type.AnimatedImage && type != (int)Visual.Type.AnimatedVectorImage))
            {
                // With no url, nothing is built and cached edits wait for the next url.
                if (String.IsNullOrEmpty(_resourceUrl))
                {
                    return;
                }
                else if (_border == null)
                {
                    // Without a border the visual is a plain image; with one it is an NPatch
                    // carrying the stored border.
                    using var nonBorderImage = new PropertyValue((int)Visual.Type.Image);
                    cachedImagePropertyMap[Visual.Property.Type] = nonBorderImage;
                }
                else
                {
                    using var nPatchImage = new PropertyValue((int)Visual.Type.NPatch);
                    cachedImagePropertyMap[Visual.Property.Type] = nPatchImage;
                    using var border = new PropertyValue(_border);
                    cachedImagePropertyMap[NpatchImageVisualProperty.Border] = border;
                }
            }

            // A corner radius from the background extra data is copied only when it is not null.
            if (backgroundExtraData != null && backgroundExtraData.CornerRadius != null)
            {
                using var cornerRadius = new PropertyValue(backgroundExtraData.CornerRadius);
                using var cornerRadiusPolicy = new PropertyValue((int)backgroundExtraData.CornerRadiusPolicy);
                cachedImagePropertyMap[Visual.Property.CornerRadius] = cornerRadius;
                cachedImagePropertyMap[Visual.Property.CornerRadiusPolicy] = new PropertyValue((int)backgroundExtraData.CornerRadiusPolicy);
            }

            // Borderline keys are copied only for a positive width.
            if (backgroundExtraData != null && backgroundExtraData.BorderlineWidth > 0.0f)
            {
                using var borderlineWidth = new PropertyValue(backgroundExtraData.BorderlineWidth);
                using var borderlineColor = new PropertyValue(backgroundExtraData.BorderlineColor);
                using var borderlineOffset = new PropertyValue(backgroundExtraData.BorderlineOffset);
                cachedImagePropertyMap[Visual.Property.BorderlineWidth] = borderlineWidth;
                cachedImagePropertyMap[Visual.Property.BorderlineColor] = borderlineColor;
                cachedImagePropertyMap[Visual.Property.BorderlineOffset] = borderlineOffset;
            }

            // Aspect-ratio fitting runs only after both desired sizes have been set.
            if (_desired_width != -1 && _desired_height != -1)
            {
                if (_resourceUrl != null)
                {
                    // Reads the original image size for the url, which must be loadable for the
                    // adjustment.
                    var imageSize = ImageLoader.GetOriginalImageSize(_resourceUrl, true);
                    // Needs a known positive image size and positive desired sizes; otherwise the
                    // error is logged and the desired keys stay as cached.
                    if (imageSize != null && imageSize.Height > 0 && imageSize.Width > 0 && _desired_width > 0 && _desired_height > 0)
                    {
                        int targetWidth, targetHeight;
                        // Ratios are height over width, for example desired 200x100 gives 0.5.
                        float drawRatio = (float)_desired_height / _desired_width;
                        float imageRatio = (float)imageSize.Height / imageSize.Width;
                        // Taller image: keep the desired width. A 400x400 image (ratio 1.0 > 0.5)
                        // gives width 200 and height 400*200/400 = 200.
                        if (imageRatio > drawRatio)
                        {
                            targetWidth = _desired_width;
                            targetHeight = imageSize.Height * _desired_width / imageSize.Width;
                        }
                        else
                        {
                            // Wider image: keep the desired height. An 800x200 image (ratio 0.25)
                            // gives width 800*100/200 = 400 and height 100, using integer
                            // division.
                            targetWidth = imageSize.Width * _desired_height / imageSize.Height;
                            targetHeight = _desired_height;
                        }
                        using var widthValue = new PropertyValue(targetWidth);
                        cachedImagePropertyMap[ImageVisualProperty.DesiredWidth] = widthValue;
                        using var heightValue = new PropertyValue(targetHeight);
                        cachedImagePropertyMap[ImageVisualProperty.DesiredHeight] = heightValue;
                        // The adjusted sizes are loaded with the ScaleToFill fitting mode.
                        using var fittingMode = new PropertyValue((int)FittingModeType.ScaleToFill);
                        cachedImagePropertyMap[ImageVisualProperty.FittingMode] = fittingMode;
                    }
                    else
                    {
                        FluxLogger.FatalP("[ERROR] Can't use DesiredSize when ImageLoading is failed.");
                    }
                    imageSize?.Dispose();
                }
            }

            // Writes the cache onto the native visual and syncs it back.
            UpdateImageMap();
        }

        /// <summary>
        /// Looks in the cache first, then in the native image map.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual PropertyValue GetImageVisualProperty(int key)
        {
            PropertyValue value = GetCachedImageVisualProperty(key);

            // With a border set, Image is null, so the fallback gives null.
            if(value == null)
            {
                value = Image?.Find(key);
            }

            return value;
        }

        /// <summary>
        /// Returns null when the cache does not exist or lacks the key.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual PropertyValue GetCachedImageVisualProperty(int key)
        {
            return cachedImagePropertyMap?.Find(key);
        }

        /// <summary>
        /// Copies only the keys in cachedImagePropertyKeyList; a null map is ignored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void MergeCachedImageVisualProperty(PropertyMap map)
        {
            if (map == null)
            {
                return;
            }

            if (cachedImagePropertyMap == null)
            {
                cachedImagePropertyMap = new PropertyMap();
            }

            // Keys missing from the map keep their cached values.
            foreach (var key in cachedImagePropertyKeyList)
            {
                PropertyValue value = map.Find(key);
                if (value != null)
                {
                    cachedImagePropertyMap[key] = value;
                }
            }


        }

        /// <inheritdoc/>
        protected override void Dispose(DisposeTypes type)
        {
            // A second dispose returns at once.
            if (disposed == true)
            {
                return;
            }

            // Managed resources are released only on explicit dispose; the base class is called in
            // both cases.
            if (type == DisposeTypes.Explicit)
            {
                _border?.Dispose();
                _border = null;
                // Selectors are reset so they stop calling back into this box.
                borderSelector?.Reset(this);
                resourceUrlSelector?.Reset(this);

                imagePropertyUpdatedFlag = false;
                // The crop handlers are removed even if Crop was never used; removing a handler
                // that is not attached changes nothing.
                ResourceReady -= OnResourceReadyForClipArea;
                SizeChanged -= OnSizeChanged;

                // A pending deferred pass is unsubscribed so it cannot run on a disposed view.
                if (imagePropertyUpdateProcessAttachedFlag)
                {
                    ProcessorController.Instance.ProcessorOnceEvent -= UpdateImage;
                    imagePropertyUpdateProcessAttachedFlag = false;
                }
                // The cache is disposed and dropped last, after nothing can queue further writes.
                cachedImagePropertyMap?.Dispose();
                cachedImagePropertyMap = null;
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Change callback of the copy handed out by Border; it applies the edited rectangle as the
        /// new border.
        /// </summary>
        void OnBorderChanged(int x, int y, int width, int height)
        {
            Border = new Rectangle(x, y, width, height);
        }


        /// <summary>
        /// Whole-map access routed through ImageMapProperty to InternalImageMap.
        /// </summary>
        private PropertyMap ImageMap
        {
            get { return GetValue(ImageMapProperty) as PropertyMap; }
            set
            {
                SetValue(ImageMapProperty, value);
                NotifyPropertyChanged("ImageMap");
            }
        }


        /// <summary>
        /// Ignored while a border is set; reading then gives null.
        /// </summary>
        private PropertyMap InternalImageMap
        {
            get
            {
                if (_border == null)
                {
                    // Pending edits are flushed, so the returned map reflects the visual as shown.
                    UpdateImage();
                    PropertyMap map = new PropertyMap();
                    PropertyValue property = GetProperty(ImageView.Property.IMAGE);
                    property?.Get(map);
                    if (map != null)
                    {
                        MergeCachedImageVisualProperty(map);
                    }

                    return map;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (_border == null)
                {
                    var imageMap = new PropertyValue(value);
                    // The native visual is replaced first, then the cache is rebuilt from the
                    // listed keys of the new map.
                    SetProperty(ImageView.Property.IMAGE, imageMap);
                    // Pending edits are discarded, because the new map supersedes them.
                    imagePropertyUpdatedFlag = false;
                    cachedImagePropertyMap?.Dispose();
                    cachedImagePropertyMap = null;
                    MergeCachedImageVisualProperty(value);
                    NotifyPropertyChanged("InternalImageMap");
                    imageMap?.Dispose();
                }
            }
        }
        /// <summary>
        /// Change callback of the reused pixelArea vector; edits go back through PixelArea to the
        /// native property.
        /// </summary>
        private void OnPixelAreaChanged(float x, float y, float z, float w)
        {
            PixelArea = new RelativeVector4(x, y, z, w);
        }

        /// <summary>
        /// HashMap key definition for ImageBox.
        /// </summary>
        class Property
        {
            /// <summary>
            /// Native property indices, each read once during the class's static initialization.
            /// </summary>
            internal static readonly int IMAGE = Tizen.NUI.Interop.ImageView.ImageGet();
            internal static readonly int PreMultipliedAlpha = Tizen.NUI.Interop.ImageView.PreMultipliedAlphaGet();
            internal static readonly int PixelArea = Tizen.NUI.Interop.ImageView.PixelAreaGet();
            internal static readonly int PlaceHolderUrl = Tizen.NUI.Interop.ImageView.PlaceHolderImageGet();
            internal static readonly int TransitionEffect = Tizen.NUI.Interop.ImageView.TransitionEffectGet();
        }
        /// <summary>
        /// Enumeration for describing the ReleasePolicyType.
        /// </summary>
        public enum ReleasePolicyTypes
        {
            //
            // Summary:
            //     The image will be detached when ImageBox leaves the stage. This allows the memory
            //     to be released to the system, and will result in black or missing icon texture
            //     if this ImageBox is still displayed.
            /// <since_tizen> 3 </since_tizen>
            Detached = 0,
            //
            // Summary:
            //     The image will be destroyed when the last ImageBox using it is deleted.
            /// <since_tizen> 3 </since_tizen>
            Destroyed = 1,
            //
            // Summary:
            //     The image will never be released.
            /// <since_tizen> 3 </since_tizen>
            Never = 2
        }

        /// <summary>
        /// Numeric values are cached as ints on the visual's MaskingMode key.
        /// </summary>
        internal enum MaskingModeType
        {
            //
            // Summary:
            //     The masking and rendering will happen on rendering.
            /// @since_tizen 3
            MaskingOnRendering = 0,
            //
            // Summary:
            //     The returned bitmaps will be masked before they are uploaded to GPU.This will consume more CPU.
            /// @since_tizen 3
            MaskingOnLoading = 1
        }
        /// <summary>
        /// Signature of the native ResourceReady callback; the pointer argument is not used by
        /// OnResourceReady.
        /// </summary>
        private delegate void ResourceReadyEventCallbackType(global::System.IntPtr data);

        private delegate void _resourceLoadedCallbackType(global::System.IntPtr view);
    }
}
