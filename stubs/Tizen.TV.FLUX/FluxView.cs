// Stand-in for the TV's UI framework (FLUX): its base view, placed and sized in layout units, laid out in a direction.
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX
{
    /// <summary>
    /// A view whose size and position are given in layout units and kept in pixels on the view
    /// (<see cref="DisplayMetrics"/>). Its direction is the system's until set; a change of direction or size raises
    /// the matching event (a size change is the view's relayout). Nothing is drawn.
    /// </summary>
    public class FluxView : View
    {
        private UIDirection? uiDirection;

        public FluxView()
        {
            Relayout += (sender, e) => SizeChanged?.Invoke(this, new SizeChangedEventArgs(new Size2D((int)SizeWidth, (int)SizeHeight)));
        }

        public class DirectionChangedEventArgs : EventArgs
        {
            public DirectionChangedEventArgs(UIDirection direction)
            {
                UIDirection = direction;
            }

            /// <summary>The direction the view is laid out in now.</summary>
            public UIDirection UIDirection { get; }
        }

        public class SizeChangedEventArgs : EventArgs
        {
            public SizeChangedEventArgs(Size2D size)
            {
                Size = size;
            }

            /// <summary>The view's new size in pixels.</summary>
            public Size2D Size { get; }
        }

        public event EventHandler<DirectionChangedEventArgs> UIDirectionChangedEvent;

        public event EventHandler<SizeChangedEventArgs> SizeChanged;

        /// <summary>The direction the view is laid out in: the system's until set on the view.</summary>
        public UIDirection UIDirection
        {
            get => uiDirection ?? SystemProperty.Instance.UIDirection;
            set
            {
                UIDirection old = UIDirection;
                uiDirection = value;
                if (old != value)
                {
                    UIDirectionChangedEvent?.Invoke(this, new DirectionChangedEventArgs(value));
                }
            }
        }

        public UnitSize UnitSize
        {
            get => new UnitSize(UnitSizeWidth, UnitSizeHeight);
            set
            {
                if (value != null)
                {
                    SetPixelSize(DisplayMetrics.Instance.UnitToPixel(value.Width), DisplayMetrics.Instance.UnitToPixel(value.Height));
                }
            }
        }

        public int UnitSizeWidth
        {
            get => DisplayMetrics.Instance.PixelToUnit((int)SizeWidth);
            set => SetPixelSize(DisplayMetrics.Instance.UnitToPixel(value), (int)SizeHeight);
        }

        public int UnitSizeHeight
        {
            get => DisplayMetrics.Instance.PixelToUnit((int)SizeHeight);
            set => SetPixelSize((int)SizeWidth, DisplayMetrics.Instance.UnitToPixel(value));
        }

        /// <summary>The parameters a parent layout places the view by (the component library's LayoutItemParam); kept as set.</summary>
        public object LayoutParam { get; set; }

        /// <summary>The least size a layout gives the view, in units (kept as set).</summary>
        public UnitSize MinimumUnitSize { get; set; }

        /// <summary>The greatest size a layout gives the view, in units (kept as set).</summary>
        public UnitSize MaximumUnitSize { get; set; }

        public UnitPosition UnitPosition
        {
            get => new UnitPosition(UnitPositionX, UnitPositionY);
            set
            {
                if (value != null)
                {
                    Position = new Position(DisplayMetrics.Instance.UnitToPixel(value.X), DisplayMetrics.Instance.UnitToPixel(value.Y));
                }
            }
        }

        public int UnitPositionX
        {
            get => DisplayMetrics.Instance.PixelToUnit((int)PositionX);
            set => PositionX = DisplayMetrics.Instance.UnitToPixel(value);
        }

        public int UnitPositionY
        {
            get => DisplayMetrics.Instance.PixelToUnit((int)PositionY);
            set => PositionY = DisplayMetrics.Instance.UnitToPixel(value);
        }

        private void SetPixelSize(int width, int height)
        {
            Size = new Size(width, height);
        }

        /// <summary>A view over a native object made before it.</summary>
        protected FluxView(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn)
        {
            Relayout += (sender, e) => SizeChanged?.Invoke(this, new SizeChangedEventArgs(new Size2D((int)SizeWidth, (int)SizeHeight)));
        }
    }
}
