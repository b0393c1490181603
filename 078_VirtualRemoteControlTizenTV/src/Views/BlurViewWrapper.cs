/*
 * Builds a right-aligned, wrap-sized layout that holds a backdrop blur behind a three-level
 * hierarchy: an outer absolute layout 44 units high, a frame area of 11 by 107 units, and the
 * BlurView filling that area. Callers turn the blur on and off, move the outer layout by pad
 * category and change the area width. The blur then follows these changes because it fills its
 * parent. The three nested views are created in the constructor and destroyed only on explicit
 * disposal.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
//using Tizen.TV.NUI.Component;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.UIFW.UIConfig.Keys;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TextResources;
using VirtualRemoteControl.TizenTV.Infrastructures;
using VirtualRemoteControl.TizenTV.Utils;

namespace VirtualRemoteControl.TizenTV.Views
{
    internal class BlurViewWrapper : Layout
    {
        /// <summary>
        /// All three are assigned in the constructor, which the ! dereferences in the public
        /// methods rely on.
        /// </summary>
        private BlurView? _blurView;
        private Layout? _blurViewArea;
        private Layout? _blurViewParent;

        public BlurViewWrapper(bool isHighContrast) : base(LayoutTypes.Absolute)
        {
            Name = this.GetType().Name;

            LayoutParam.Align = Aligns.RightCenter;
            LayoutParam.ItemGap = 0;
            LayoutParam.HeightResizePolicy = ResizePolicyTypes.Wrap;
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            LayoutParam.ExpandWidthToUIArea = true;

            // Blur effect
            CreateBlurView(isHighContrast);
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
                return;

            if (type == DisposeTypes.Explicit)
            {
                // Only explicit disposal tears down the nested views; other dispose types go
                // straight to the base.
                DestroyBlurView();
            }

            base.Dispose(type);
        }

        public void ActiveBlurView()
        {
            _blurView!.Activate();
        }

        public void DeactiveBlurView()
        {
            _blurView!.Deactivate();
        }

        /// <summary>
        /// The starting padding (top 16, left 4) and LeftCenter alignment match the main-pad branch
        /// of UpdateBlurViewPosition. The initial position is therefore the same as for NumericPad
        /// or the OptionPad categories.
        /// </summary>
        private void CreateBlurView(bool isHighContrast)
        {
            // BlurViewParent
            _blurViewParent = new Layout(LayoutTypes.Absolute)
            {
                UnitSizeHeight = 44
            };
            _blurViewParent.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Wrap;
            _blurViewParent.LayoutParam.ItemGap = 0;
            _blurViewParent.LayoutParam.Padding.Top = 16;
            _blurViewParent.LayoutParam.Padding.Left = 4;
            _blurViewParent.LayoutParam.Align = Aligns.LeftCenter;
            Add(_blurViewParent);

            // BlurViewArea
            _blurViewArea = new Layout(LayoutTypes.Frame)
            {
                UnitSizeHeight = 11,
                UnitSizeWidth = 107
            };
            _blurViewParent.Add(_blurViewArea);


            // The view is constructed with type None and then switched to Backdrop in the
            // initializer. Its fill-to-parent sizing makes it track every width change applied to
            // _blurViewArea.
            _blurView = new BlurView(BlurView.BlurViewType.None)
            {
                Name = "_11BlurView",
                BlurType = BlurView.BlurViewType.Backdrop,
                AlphaMaskUrl = ImagePathUtility.GetFilePath("Alpha.png"),
                UnitCornerRadius = 3f,
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent
            };

            _blurViewArea.Add(_blurView);
        }

        /// <summary>
        /// Categories other than the main pads' three and NumericPadSolo leave the current position
        /// unchanged.
        /// </summary>
        public void UpdateBlurViewPosition(CategoryKind categoryKind)
        {
            if (categoryKind == CategoryKind.NumericPad || categoryKind == CategoryKind.OptionPadWithColor || categoryKind == CategoryKind.OptionPadWithoutColor
                )
            {
                _blurViewParent!.LayoutParam.Padding.Top = 16;
                _blurViewParent.LayoutParam.Padding.Left = 4;

                _blurViewParent.LayoutParam.Align = Aligns.LeftCenter;
            }
            else if (categoryKind == CategoryKind.NumericPadSolo)
            {
                // For NumericPadSolo the blur moves lower and centers: top padding goes from 16 to
                // 27, left padding from 4 to 0, and alignment becomes BottomCenter.
                _blurViewParent!.LayoutParam.Padding.Top = 27;
                _blurViewParent.LayoutParam.Padding.Left = 0;

                _blurViewParent.LayoutParam.Align = Aligns.BottomCenter;
            }
        }

        public void UpdateBlurViewWidth(int width)
        {
            // Only the width changes; the height stays at 11 units. For example, a width of 80
            // gives an 80 by 11 area, and the blur fills it.
            _blurViewArea!.UnitSizeWidth = width;
        }

        private void DestroyBlurView()
        {
            // Views are destroyed from the innermost outward: blur, then area, then the outer
            // layout.
            FluxDestroyUtility.DestroyView(ref _blurView);
            FluxDestroyUtility.DestroyView(ref _blurViewArea);
            FluxDestroyUtility.DestroyView(ref _blurViewParent);
        }
    }
}
