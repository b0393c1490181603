/*
 * Builds an absolute layout 8 units high holding two 6 by 6 image boxes, whose images are set only
 * through the write-only Icon1ImageUrl and Icon2ImageUrl properties. A primary-button touch whose
 * first point goes up calls ClickedHandler if one is assigned. Disposal detaches the touch handler
 * and destroys both icons, but only when disposal is explicit.
 */
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using VirtualRemoteControl.TizenTV.Utils;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    internal class IndicatorView : Layout
    {
        ImageBox _icon1;
        ImageBox _icon2;

        public string Icon1ImageUrl
        {
            set
            {
                _icon1.ResourceUrl = value;
            }
        }

        public string Icon2ImageUrl
        {
            set
            {
                _icon2.ResourceUrl = value;
            }
        }

        public int Icon2UnitPositionX => _icon2.UnitPositionX;
        public int Icon2UnitPositionY => _icon2.UnitPositionY;

        /// <summary>
        /// Public field with no default; a null handler is skipped by the null-conditional call, so
        /// the view works without a listener.
        /// </summary>
        public System.Action ClickedHandler;

        public IndicatorView() : base(LayoutTypes.Absolute)
        {
            UnitSizeHeight = 8;
            LayoutParam.Align = Aligns.Center;
            LayoutParam.ItemGap = 1;
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

            this.CreateIcons();

            this.TouchEvent += OnIndicatorViewTouchEvent;
        }

        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            if (this.Disposed) return;
            if (type == Tizen.NUI.DisposeTypes.Explicit)
            {
                this.TouchEvent -= OnIndicatorViewTouchEvent;
                this.DestroyIcons();
            }
            base.Dispose(type);
        }

        private bool OnIndicatorViewTouchEvent(object source, TouchEventArgs e)
        {
            // Touches from any button other than the primary one are consumed here and never reach
            // ClickedHandler.
            if (e.Touch.GetMouseButton(0) != Tizen.NUI.MouseButton.Primary)
            {
                return true;
            }

            uint id = 0;
            // Only the release of point 0 counts as a click; press and motion states fall through,
            // and returning false leaves the event unconsumed.
            if (e.Touch.GetState(id) == Tizen.NUI.PointStateType.Up)
            {
                ClickedHandler?.Invoke();
            }
            return false;
        }

        /// <summary>upIndicator or downIndicator에 기본/확장 아이콘을 생성한다.</summary>
        private void CreateIcons()
        {
            _icon1 = new ImageBox
            {
                Name = "_1Icon",
                UnitSize = new UnitSize(6, 6),
            };
            this.Add(_icon1);

            _icon2 = new ImageBox
            {
                Name = "_2Icon",
                UnitSize = new UnitSize(6, 6),
            };
            this.Add(_icon2);
        }

        /// <summary>upIndicator or downIndicator의 기본/확장 아이콘을 제거한다.</summary>
        private void DestroyIcons()
        {
            FluxDestroyUtility.DestroyView(ref _icon1);
            FluxDestroyUtility.DestroyView(ref _icon2);
        }
    }
}
