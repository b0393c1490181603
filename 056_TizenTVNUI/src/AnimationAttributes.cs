using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Animation Attributes.
    /// </summary>
    public class AnimationAttributes
    {
        /// Animation BezierPoint1.
        public Vector2 BezierPoint1;

        /// Animation BezierPoint2.
        public Vector2 BezierPoint2;

        /// Animation Duration.
        public int Duration;

        /// Animation StartTime.
        public int? StartTime;

        /// Animation EndTime.
        public int? EndTime;

        /// <summary>
        /// Stays null until a curve is chosen. It is copied by the copy constructor, and null is
        /// not a key in the curve tables.
        /// </summary>
        internal AnimationCurve? CurveType = null;

        /// <summary>
        /// Default Construct.
        /// </summary>
        public AnimationAttributes()
        {
        }

        /// <summary>
        /// Construct with curve name.
        /// </summary>
        /// <param name="curve">Curve name.</param>
        public AnimationAttributes(string curve)
        {
        }

        /// <summary>
        /// Constructs a new object, optionally with the values given.
        /// </summary>
        public AnimationAttributes(AnimationAttributes attrs = null)
        {
            // A null source leaves every field at its default: no Bezier points, zero Duration,
            // and null times and curve.
            if (attrs == null)
            {
                return;
            }

            // Builds a new Vector2 so the copy does not share the source's point object. A null
            // point stays null in the copy.
            if (attrs.BezierPoint1 != null)
            {
                BezierPoint1 = new Vector2(attrs.BezierPoint1[0], attrs.BezierPoint1[1]);
            }

            if (attrs.BezierPoint2 != null)
            {
                BezierPoint2 = new Vector2(attrs.BezierPoint2[0], attrs.BezierPoint2[1]);
            }

            // Copies value-type and nullable fields directly, so there is nothing shared to
            // detach.
            Duration = attrs.Duration;
            StartTime = attrs.StartTime;
            EndTime = attrs.EndTime;
            CurveType = attrs.CurveType;
        }

        /// <summary>
        /// Clone.
        /// </summary>
        public AnimationAttributes Clone()
        {
            // Goes through the copy constructor, so the Bezier points are new Vector2 objects.
            return new AnimationAttributes(this);
        }
    }
}
