/*
 * Builds a popup toast from a preset whose named elements ("RootLayout", "FlexV", "Message",
 * "Background") are looked up by name, and routes three bindable properties into them. Setting the
 * message text re-runs UpdateLayout. UpdateLayout pushes the toast's own min/max unit sizes down
 * to the root layout and to the message, where they are reduced by the FlexV padding cached at
 * construction. It then sizes the message for one preset, matches the background to FlexV, adopts
 * the root layout's size, and asks its parent to relayout when that size changed. Animation is
 * delegated to a PopupUtility that is created in Initialize and disposed with the toast. Window
 * attachment, visibility changes and explicit disposal set the static PopupUtility.NeedRestoreKey
 * flag.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.NUI.BaseComponents;
using View = Tizen.NUI.BaseComponents.View;

using Tizen.TV.UIFW.UIConfig;
using System.Text.Json;
using System.IO;
using static Tizen.NUI.Window;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// PopupToast class
    /// </summary>
    /// <since_tvm>3</since_tvm>
    public class PopupToast : Component
    {
        /// @cond internal
        /// <summary>
        /// bindablePropery for binding.
        /// </summary>
        /// <since_tvm>3</since_tvm>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MessageTextProperty = BindableProperty.Create(nameof(MessageText), typeof(string), typeof(PopupToast), default(string), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Storing the new value pushes it into the Message element and relayouts; if the
            // preset has no Message element, the value only stays in the bindable store.
            var popupToast = (PopupToast)bindable;
            popupToast.privateMessageText = (string)newValue;
        }, defaultValueCreator: bindable =>
        {
            // The default is read back from the Message element, so before any set the property
            // reports the preset's own text, or null without a Message element.
            var popupToast = (PopupToast)bindable;
            return popupToast.privateMessageText;
        });

        /// <summary>
        /// bindablePropery for binding.
        /// </summary>
        /// <since_tvm>3</since_tvm>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MessagePropertyMapProperty = BindableProperty.Create(nameof(MessagePropertyMap), typeof(Dictionary<string, object>), typeof(PopupToast), default(Dictionary<string, object>), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // The map is forwarded to the Message element; a null map is ignored by the setter it
            // reaches.
            var popupToast = (PopupToast)bindable;
            popupToast.privateMessagePropertyMap = (Dictionary<string, object>)newValue;
        });
        /// <summary>
        /// bindablePropery for binding.
        /// </summary>
        /// <since_tvm>3</since_tvm>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static readonly BindableProperty MessageAreaAlignmentProperty = BindableProperty.Create(nameof(MessageAreaAlignment), typeof(Aligns), typeof(PopupToast), default(Aligns), propertyChanged: (bindable, oldValue, newValue) =>
        {
            // The alignment is applied to FlexV's LayoutParam.Align and is not stored anywhere
            // else in this class.
            var popupToast = (PopupToast)bindable;
            popupToast.privateMessageAreaAlignment = (Aligns)newValue;
        });
        /// @endcond
        private PopupUtility popupUtility = null;
        /// <summary>
        /// Cached once from FlexV's LayoutParam.Padding in Initialize; it stays null when the
        /// preset has no FlexV, and then UpdateMessageMaxMinUnitSize skips its work.
        /// </summary>
        private Padding padding;

        /// <summary>
        /// Create an instance of PopupToast.
        /// </summary>
        /// <since_tvm>3</since_tvm>
        public PopupToast(string preset = "P_PopupToast_01") : base(preset, null)
        {
            // Initialize finds preset elements by name and subscribes handlers that Dispose
            // removes again.
            Initialize();
        }
        /// <summary>
        /// Update popup layout
        /// </summary>
        /// <since_tvm>3</since_tvm>
        public override void UpdateLayout()
        {

            // Limits are pushed down first so that the clamps and the message sizing below see the
            // toast's current limits; that call also zeroes the toast's maximum, so a later pass
            // leaves the root layout's maxima as they are until a new maximum is set.
            UpdateInternalElementMaxMinUnitSize();
            // Clamps the toast's own unit size into the root layout's limits; a zero limit leaves
            // that axis free.
            AdjustMinMaxSize(this);

            Layout rootlayout = GetElement("RootLayout") as Layout;
            if (rootlayout != null)
            {
                // Preset 02 stretches the root layout to the toast's current width.
                if (presetName.Equals("P_PopupToast_02"))
                {
                    rootlayout.SizeWidth = SizeWidth;
                }
                else if (presetName.Equals("P_PopupToast_03"))
                {
                    TextBox message = GetElement("Message") as TextBox;
                    if (message != null)
                    {
                        // Preset 03 sizes the message to its natural width, clamped to the root
                        // limits minus horizontal padding; for example, a root maximum of 800
                        // units with 20 + 20 padding caps the message at 760 units.
                        int messageNaturalWidth = message.TextBoxNaturalWidth;

                        // These limits replace the ones set by UpdateMessageMaxMinUnitSize and are
                        // derived from the root layout, which by now holds the toast's limits
                        // where those were positive.
                        message.MaximumUnitSize = new UnitSize(rootlayout.MaximumUnitSize.Width - padding.Left - padding.Right, rootlayout.MaximumUnitSize.Height - padding.Top - padding.Bottom);
                        message.MinimumUnitSize = new UnitSize(rootlayout.MinimumUnitSize.Width - padding.Left - padding.Right, rootlayout.MinimumUnitSize.Height - padding.Top - padding.Bottom);
                        // The natural width is in pixels, so each limit is converted before
                        // comparing; the clamped cases then set a unit width, while the in-range
                        // case sets the pixel width directly.
                        if (messageNaturalWidth > DisplayMetrics.Instance.UnitToPixel(message.MaximumUnitSize.Width))
                        {
                            message.UnitSizeWidth = message.MaximumUnitSize.Width;
                        }
                        else if (messageNaturalWidth < DisplayMetrics.Instance.UnitToPixel(message.MinimumUnitSize.Width))
                        {
                            message.UnitSizeWidth = message.MinimumUnitSize.Width;
                        }
                        else
                        {
                            message.SizeWidth = messageNaturalWidth;
                        }
                        FluxLogger.InfoP("messageWidth: %d1 messageHeight: %d2", message.UnitSizeWidth, message.UnitSizeHeight);
                    }
                }

                // FlexV is laid out first so its size is final before the background is matched to
                // it.
                Layout flexv = GetElement("FlexV") as Layout;
                if (flexv != null)
                {
                    flexv.UpdateLayout();
                    Component background = GetElement("Background") as Component;
                    if (background != null)
                    {
                        background.UnitSizeWidth = flexv.UnitSizeWidth;
                        background.UnitSizeHeight = flexv.UnitSizeHeight;
                    }
                }
                // The root layout is laid out after its children, and its size is clamped before
                // the toast adopts it.
                rootlayout.UpdateLayout();
                AdjustMinMaxSize(rootlayout);
                float rootLayoutWidth = rootlayout.SizeWidth;
                float rootLayoutHeight = rootlayout.SizeHeight;
                FluxLogger.InfoP("rootLayoutWidth: %d1 rootLayoutHeight: %d2", (int)rootLayoutWidth, (int)rootLayoutHeight);
                FluxLogger.InfoP("this.SizeWidth: %d1 this.SizeHeight: %d2", (int)SizeWidth, (int)SizeHeight);
                // The parent is asked to relayout only when the toast's size actually changes, so
                // an unchanged toast causes no extra parent layout.
                if (SizeWidth != rootLayoutWidth || SizeHeight != rootLayoutHeight)
                {
                    SizeWidth = rootLayoutWidth;
                    SizeHeight = rootLayoutHeight;
                    Layout parent = GetParent() as Layout;
                    if (parent != null)
                    {
                        parent.UpdateLayout();
                    }
                }
            }
        }

        internal override void ApplyScaleValue()
        {
            // A scale change replays the appear animation through PopupUtility instead of applying
            // a scale here.
            popupUtility?.PlayAppearAnimation(this);
        }

        internal override FluxAnimationPlayer GetAppearAnimator()
        {
            // No animator is handed out; appearing and disappearing are driven by popupUtility in
            // the Play methods.
            return null;
        }

        internal override FluxAnimationPlayer GetDisappearAnimator()
        {
            return null;
        }

        internal override void PlayAppearAnimation()
        {
            popupUtility?.PlayAppearAnimation(this);
        }

        internal override void PlayDisappearAnimation()
        {
            popupUtility?.PlayDisappearAnimation(this);
        }

        internal override NUI.Color GetPlaneColor()
        {
            // The plane color comes from the Background UIPlate, falling back to the view's own
            // BackgroundColor when the preset has none.
            UIPlate Background = GetElement("Background") as UIPlate;
            if (Background != null)
            {
                return Background.PlaneColorInternal;
            }
            else
                return BackgroundColor;
        }

        internal override void SetPlaneColor(NUI.Color color)
        {
            // Without a Background UIPlate the color is dropped, unlike the getter, which falls
            // back.
            UIPlate Background = GetElement("Background") as UIPlate;
            if (Background != null)
                Background.PlaneColorInternal = color;
        }

        /// <summary>
        /// Message text.
        /// </summary>
        /// <since_tvm>3</since_tvm>
        public string MessageText
        {
            get => (string)GetValue(MessageTextProperty);
            set => SetValue(MessageTextProperty, value);
        }

        /// <summary>
        /// Property map of the message text.
        /// </summary>
        /// <since_tvm>3</since_tvm>
        public Dictionary<string, object> MessagePropertyMap
        {
            // Write-only: there is no getter, and the applied values live in the Message element.
            set => SetValue(MessagePropertyMapProperty, value);
        }

        /// <summary>
        /// Alignment position of the Message Text area.
        /// </summary>
        /// <since_tvm>3</since_tvm>
        public Aligns MessageAreaAlignment
        {
            set => SetValue(MessageAreaAlignmentProperty, value);
        }

        private string privateMessageText
        {
            get
            {
                // MessageText's real storage is the Message TextBox; without one the text reads as
                // null.
                TextBox message = GetElement("Message") as TextBox;
                if (message != null)
                {
                    return message.Text;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                TextBox message = GetElement("Message") as TextBox;
                if (message != null)
                {
                    message.Text = value;
                    // A text change alters the message's natural width, which UpdateLayout uses
                    // for preset 03 and for the toast's final size.
                    UpdateLayout();
                }
            }
        }

        private Dictionary<string, object> privateMessagePropertyMap
        {
            set
            {
                // A null map is ignored, so it never clears properties applied earlier.
                if (value == null)
                {
                    return;
                }

                TextBox message = GetElement("Message") as TextBox;

                if (message != null)
                {
                    value = new Dictionary<string, object>(value);
                    // The loop walks a list snapshot because removing keys from a dictionary while
                    // enumerating it throws.
                    foreach (var pair in new List<KeyValuePair<string, object>>(value))
                    {
                        // Keys the message cannot change are dropped from a copy before the whole
                        // map is applied, so the caller's dictionary stays as it is.
                        if (!message.CanBeChanged(pair.Key))
                        {
                            value.Remove(pair.Key);
                        }
                    }

                    message.SetProperty(value);
                }
            }
        }

        private Aligns privateMessageAreaAlignment
        {
            set
            {
                Layout parent = GetElement("FlexV") as Layout;
                if (parent != null)
                {
                    parent.LayoutParam.Align = value;
                }
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            // A repeated Dispose returns here without touching handlers or the base a second time.
            if (disposed)
            {
                return;
            }

            // Handlers and popupUtility are released only on explicit disposal; other disposal
            // types go straight to the base.
            if (type == DisposeTypes.Explicit)
            {
                Layout rootLayout = GetElement("RootLayout") as Layout;
                if (rootLayout != null)
                {
                    rootLayout.TouchEvent -= OnLayoutTouchEvent;
                }

                Tizen.NUI.Window.Instance.Resized -= WindowResized;
                VisibilityChanged -= OnVisibilityChanged;
                AddedToWindow -= OnAddedToWindow;

                // Set to true as the toast goes away, the same value the visibility handlers set
                // for a hidden toast.
                PopupUtility.NeedRestoreKey = true;
                popupUtility?.Dispose();
                popupUtility = null;
            }

            // Base disposal runs last, after the unsubscribing above that still needs GetElement.
            base.Dispose(type);
        }

        private void Initialize()
        {
            // Initialize UI layout
            popupUtility = new PopupUtility();
            // The appear animation starts at construction, before the toast is added to a window.
            popupUtility.PlayAppearAnimation(this);
            Layout rootLayout = GetElement("RootLayout") as Layout;
            if (rootLayout != null)
            {
                rootLayout.TouchEvent += OnLayoutTouchEvent;
            }

            // Window.Instance is a single shared window, so this subscription keeps the toast
            // referenced until explicit Dispose removes it.
            Tizen.NUI.Window.Instance.Resized += WindowResized;
            AddedToWindow += OnAddedToWindow;
            VisibilityChanged += OnVisibilityChanged;
            // Padding is read only here, so later changes to FlexV's padding are not seen by the
            // layout code.
            UpdatePadding();
        }

        private void OnAddedToWindow(object sender, EventArgs e)
        {
            // The flag is true when the toast is attached to the window while hidden.
            PopupUtility.NeedRestoreKey = !Visibility;
        }

        private void OnVisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            // The flag tracks the latest visibility change: true when hidden, false when shown.
            PopupUtility.NeedRestoreKey = !e.Visibility;
        }

        private bool OnLayoutTouchEvent(object source, View.TouchEventArgs e)
        {
            // Both paths return true, so every touch on the root layout is reported as consumed,
            // whatever the mouse button.
            if (e.Touch.GetMouseButton(0) != MouseButton.Primary)
            {
                return true;
            }
            return true;
        }

        private void WindowResized(object sender, ResizedEventArgs e)
        {
            // Each window resize replays the appear animation.
            popupUtility?.PlayAppearAnimation(this);
        }

        /// <summary>
        /// Clamps a component's unit size into the root layout's limits per axis, using only
        /// positive limits; with min width 300 and max width 900, a width of 1000 becomes 900 and
        /// 200 becomes 300. The minimum is applied before the maximum, so when min exceeds max, the
        /// max wins.
        /// </summary>
        private void AdjustMinMaxSize(ComponentBase componentBase)
        {
            Layout rootLayout = GetElement("RootLayout") as Layout;
            if (rootLayout != null)
            {
                if (rootLayout.MinimumUnitSize != null)
                {
                    if (rootLayout.MinimumUnitSize.Width > 0 &&
                        componentBase.UnitSizeWidth < rootLayout.MinimumUnitSize.Width)
                    {
                        componentBase.UnitSizeWidth = rootLayout.MinimumUnitSize.Width;
                    }
                    if (rootLayout.MinimumUnitSize.Height > 0 &&
                        componentBase.UnitSizeHeight < rootLayout.MinimumUnitSize.Height)
                    {
                        componentBase.UnitSizeHeight = rootLayout.MinimumUnitSize.Height;
                    }
                }
                if (rootLayout.MaximumUnitSize != null)
                {
                    if (rootLayout.MaximumUnitSize.Width > 0 &&
                        componentBase.UnitSizeWidth > rootLayout.MaximumUnitSize.Width)
                    {
                        componentBase.UnitSizeWidth = rootLayout.MaximumUnitSize.Width;
                    }
                    if (rootLayout.MaximumUnitSize.Height > 0 &&
                        componentBase.UnitSizeHeight > rootLayout.MaximumUnitSize.Height)
                    {
                        componentBase.UnitSizeHeight = rootLayout.MaximumUnitSize.Height;
                    }
                }
            }
        }

        private void UpdatePadding()
        {
            Layout parent = GetElement("FlexV") as Layout;
            if (parent != null)
            {
                padding = parent.LayoutParam.Padding;
            }
        }

        private void UpdateInternalElementMaxMinUnitSize()
        {
            // Without a toast maximum, neither the root nor the message limits are updated, minima
            // included.
            if (MaximumUnitSize == null)
            {
                return;
            }
            UpdateRootLayoutMaxMinUnitSize();
            UpdateMessageMaxMinUnitSize();
            // The maximum is cleared after use, so the next layout pass does not reapply it over
            // the root layout's values.
            MaximumUnitSize.Width = 0;
            MaximumUnitSize.Height = 0;
        }

        private void UpdateRootLayoutMaxMinUnitSize()
        {
            Layout rootLayout = GetElement("RootLayout") as Layout;
            if (rootLayout == null)
            {
                return;
            }
            // Only positive toast limits overwrite the root layout's limits; a zero keeps the
            // preset's value for that axis.
            if (rootLayout.MaximumUnitSize != null && MaximumUnitSize != null)
            {
                if (MaximumUnitSize.Width > 0)
                {
                    rootLayout.MaximumUnitSize.Width = MaximumUnitSize.Width;
                }
                if (MaximumUnitSize.Height > 0)
                {
                    rootLayout.MaximumUnitSize.Height = MaximumUnitSize.Height;
                }
            }

            if (rootLayout.MinimumUnitSize != null && MinimumUnitSize != null)
            {
                if (MinimumUnitSize.Width > 0)
                {
                    rootLayout.MinimumUnitSize.Width = MinimumUnitSize.Width;
                }
                if (MinimumUnitSize.Height > 0)
                {
                    rootLayout.MinimumUnitSize.Height = MinimumUnitSize.Height;
                }
            }
        }

        private void UpdateMessageMaxMinUnitSize()
        {
            TextBox message = GetElement("Message") as TextBox;
            // Without cached padding the message limits are left unchanged.
            if (message == null || padding == null)
            {
                return;
            }
            if (message.MaximumUnitSize != null && MaximumUnitSize != null)
            {
                if (MaximumUnitSize.Width > 0)
                {
                    // The message limit is the toast limit minus the FlexV padding on that axis; a
                    // max width of 600 with 24 + 24 padding gives 552.
                    message.MaximumUnitSize.Width = MaximumUnitSize.Width - padding.Left - padding.Right;
                }
                if (MaximumUnitSize.Height > 0)
                {
                    message.MaximumUnitSize.Height = MaximumUnitSize.Height - padding.Top - padding.Bottom;
                }
            }

            if (message.MinimumUnitSize != null && MinimumUnitSize != null)
            {
                if (MinimumUnitSize.Width > 0)
                {
                    message.MinimumUnitSize.Width = MinimumUnitSize.Width - padding.Left - padding.Right;
                }
                if (MinimumUnitSize.Height > 0)
                {
                    message.MinimumUnitSize.Height = MinimumUnitSize.Height - padding.Top - padding.Bottom;
                }
            }
        }
    }
}
