/*
 * Builds a title block from a wrapping linear layout that holds a main text box and, optionally, a
 * smaller sub text box, and keeps this component's unit size equal to that layout's measured size.
 * UpdateText pushes the title, subtitle and style sizes, then re-measures. On focus gain, when the
 * layer-focus callback returns true or is absent, the sub text takes focus, and in unfocused-only
 * mode the main text is hidden. On focus loss the main text comes back only if the remote-key
 * device check passes. OnDestroy, run on explicit dispose, unsubscribes the device event and
 * disposes the children.
 */
using Tizen.NUI;
using ResourcePack;

using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;


namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class CustomGroupTitle : Component
    {
        /// <summary>
        /// Queried on focus gain; if it returns false, the title is not hidden and the sub text is
        /// not focused.
        /// </summary>
        public delegate bool DelegateLayerFocus();

        private Layout rootLayout;
        private TextBox mainText;
        private TextBox subText;
        /// <summary>
        /// Compared with AppConstants.UNFOCUSED_ONLY_ATTRIBUTE; any other value leaves the main
        /// text shown regardless of focus.
        /// </summary>
        private string titleShowAttribute = null;
        private DelegateLayerFocus getLayerFocus = null;
        /// <summary>
        /// Records the device-event subscription so OnDestroy removes it only if it was added, and
        /// only once.
        /// </summary>
        private bool registInputDeviceEvent = false;
        private bool focused = false;

        public CustomGroupTitle(DelegateLayerFocus getLayerFocus, bool usingSubText, string titleShowAttribute = AppConstants.ALWAYS_ON_ATTRIBUTE)
        {
            this.titleShowAttribute = titleShowAttribute;
            this.getLayerFocus = getLayerFocus;

            rootLayout = new Layout(LayoutTypes.Linear);
            rootLayout.LayoutParam.ItemGap = 0;
            rootLayout.LayoutParam.Align = Aligns.LeftCenter;
            // Wrap on both axes so UpdateLayout can copy the layout's measured size onto this
            // component.
            rootLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            rootLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;

            Add(rootLayout);

            mainText = new TextBox("C_TextBoxSingleLine_01")
            {
                UnitSizeHeight = 6,
                HorizontalAlign = HorizontalAlignment.Begin,
                VerticalAlign = VerticalAlignment.Center,
                PointSize = Constant.T28,
                ThemeTextColorChip = "CC_Basic170",
                TextWeight = "QuavilorOneUI_500",
                OverflowOption = 3 // word based
            };
            mainText.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            rootLayout.Add(mainText);

            // When false, subText stays null; UpdateText and the focus handlers check for that
            // before using it.
            if (usingSubText == true)
            {
                subText = new TextBox("C_TextBoxSingleLine_01")
                {
                    UnitSizeHeight = 4,
                    HorizontalAlign = HorizontalAlignment.Begin,
                    VerticalAlign = VerticalAlignment.Center,
                    PointSize = Constant.T20,
                    ThemeTextColorChip = "CC_Basic140",
                    TextWeight = "QuavilorOneUI_400",
                    OverflowOption = 3 // word based
                };
                subText.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
                rootLayout.Add(subText);
            }

            // Only unfocused-only mode subscribes to input device changes.
            if (titleShowAttribute == AppConstants.UNFOCUSED_ONLY_ATTRIBUTE)
            {
                if (!registInputDeviceEvent)
                {
                    Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged += InputDeviceChanged;
                    registInputDeviceEvent = true;
                }
            }

            InputDeviceChanged();

            // Sizes the component once before it is first shown.
            UpdateLayout();
        }

        private void InputDeviceChanged()
        {
        }

        /// <summary>
        /// Text is assigned only when it differs, while sizes are always reapplied; styleData must
        /// be non-null, and SubtitleData is read only when a sub text exists.
        /// </summary>
        public void UpdateText(string title, string subtitle, LayerViewStyleData styleData)
        {
            if (mainText.Text != title)
            {
                mainText.Text = title;
            }

            if (subText != null)
            {
                if (subText.Text != subtitle)
                {
                    subText.Text = subtitle;
                }
                subText.PointSize = styleData.SubtitleData.PointSize;
                subText.UnitSizeHeight = styleData.SubtitleData.Height;
            }
            mainText.PointSize = styleData.TitleData.PointSize;
            mainText.UnitSizeHeight = styleData.TitleData.Height;

            // Point size or height may have changed, so the component's size is re-measured.
            UpdateLayout();
        }

        protected override void Dispose(DisposeTypes type)
        {
            // A second dispose returns here, so this path runs OnDestroy at most once.
            if (Disposed)
            {
                return;
            }

            // Children are released and the event unsubscribed only on explicit disposal.
            if (type == DisposeTypes.Explicit)
            {
                OnDestroy();
            }

            base.Dispose(type);
        }

        public void OnDestroy()
        {
            // With the callback cleared, a later focus gain treats the layer as focused.
            getLayerFocus = null;
            if (registInputDeviceEvent)
            {
                Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged -= InputDeviceChanged;
                registInputDeviceEvent = false;
            }

            EraseUtil.DisposeAndErase(ref rootLayout);
            EraseUtil.DisposeAndErase(ref mainText);
            EraseUtil.DisposeAndErase(ref subText);
        }

        /// <summary>
        /// Copies rootLayout's measured width and height onto this component, so it must follow any
        /// change to the children.
        /// </summary>
        public override void UpdateLayout()
        {
            rootLayout.UpdateLayout();
            UnitSizeWidth = rootLayout.UnitSizeWidth;
            UnitSizeHeight = rootLayout.UnitSizeHeight;
        }

        public override void OnFocusGained()
        {
            focused = true;
            // A null callback falls through ?? to true.
            if (getLayerFocus?.Invoke() ?? true)
            {
                if (titleShowAttribute == AppConstants.UNFOCUSED_ONLY_ATTRIBUTE)
                {
                    mainText.Hide();
                }
                subText?.SetFocus();
            }

            UpdateLayout();
        }

        public override void OnFocusLost()
        {
            focused = false;
            // If the remote-key check fails, the main text stays hidden after focus leaves.
            if (titleShowAttribute == AppConstants.UNFOCUSED_ONLY_ATTRIBUTE && Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                mainText.Show();
            }
            subText?.KillFocus();

            UpdateLayout();
        }

        public TextBox MainText
        {
            get => mainText;
        }

        public TextBox SubText
        {
            get => subText;
        }
    }
}
