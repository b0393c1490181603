// Stand-in for the OS UI toolkit (Tizen.NUI): a vector shape made of a path (arcs and lines, closed or not) and its fill, shown
// by a VectorPrimitiveView (the path is kept; nothing is drawn).
using System.Collections.Generic;

namespace Tizen.NUI
{
    public class CustomShape
    {
        private readonly List<object[]> path = new List<object[]>();

        /// <summary>A shape with the stroke (callers give none) and the fill.</summary>
        public CustomShape(object stroke, Fill fill)
        {
            FillStyle = fill;
        }

        public Fill FillStyle { get; set; }

        /// <summary>The path's segments in order: an arc, a line or the close.</summary>
        internal IReadOnlyList<object[]> Path => path;

        public void ArcTo(Vector2 center, float radiusX, float radiusY, float startAngle, float endAngle, bool anticlockwise = false)
            => path.Add(new object[] { nameof(ArcTo), center, radiusX, radiusY, startAngle, endAngle, anticlockwise });

        public void LineTo(Vector2 point) => path.Add(new object[] { nameof(LineTo), point });

        public void Close() => path.Add(new object[] { nameof(Close) });
    }
}
