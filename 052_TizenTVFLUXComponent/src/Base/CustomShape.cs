using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A shape a vector view draws (its SetShape): a path of arcs and lines, closed back
    /// to its start, filled with its fill style and outlined with its stroke (none when null). The path is kept as
    /// its commands: an arc around a centre from a start to an end angle (radians), a line to a point, the close.
    /// </summary>
    internal class CustomShape : BaseHandle
    {
        /// <summary>One command of the path.</summary>
        internal struct PathCommand
        {
            internal enum Kinds
            {
                ArcTo,
                LineTo,
                Close
            }

            internal Kinds Kind;
            internal Vector2 Point;
            internal float RadiusX;
            internal float RadiusY;
            internal float StartAngle;
            internal float EndAngle;
            internal bool Clockwise;
        }

        private readonly List<PathCommand> commands = new List<PathCommand>();

        internal CustomShape(Fill stroke, Fill fill)
        {
            StrokeStyle = stroke;
            FillStyle = fill;
        }

        /// <summary>How the inside is painted.</summary>
        internal Fill FillStyle { get; set; }

        /// <summary>How the outline is painted (null: no outline).</summary>
        internal Fill StrokeStyle { get; set; }

        /// <summary>The path's commands, in order.</summary>
        internal IReadOnlyList<PathCommand> Commands => commands;

        /// <summary>Adds an arc of an ellipse around a centre, from a start to an end angle (radians).</summary>
        internal void ArcTo(Vector2 center, float radiusX, float radiusY, float startAngle, float endAngle, bool clockwise = false)
        {
            commands.Add(new PathCommand
            {
                Kind = PathCommand.Kinds.ArcTo,
                Point = new Vector2(center.X, center.Y),
                RadiusX = radiusX,
                RadiusY = radiusY,
                StartAngle = startAngle,
                EndAngle = endAngle,
                Clockwise = clockwise
            });
        }

        /// <summary>Adds a line to a point.</summary>
        internal void LineTo(Vector2 point)
        {
            commands.Add(new PathCommand { Kind = PathCommand.Kinds.LineTo, Point = new Vector2(point.X, point.Y) });
        }

        /// <summary>Joins the last point back to the first.</summary>
        internal void Close()
        {
            commands.Add(new PathCommand { Kind = PathCommand.Kinds.Close });
        }
    }

    /// <summary>How a shape is painted: a paint (a solid colour) and the rule that decides the inside of the path.</summary>
    internal class Fill
    {
        /// <summary>Which points are inside a path that crosses itself.</summary>
        internal enum PathFillType
        {
            Winding,
            EvenOdd
        }

        internal Fill(SolidColor paint, PathFillType fillType)
        {
            Paint = paint;
            FillType = fillType;
        }

        internal SolidColor Paint { get; }

        internal PathFillType FillType { get; }
    }

    /// <summary>A paint of one colour.</summary>
    internal class SolidColor
    {
        internal SolidColor(Color color)
        {
            Color = color;
        }

        internal Color Color { get; }
    }
}
