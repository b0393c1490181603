using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The motions of the components: duration, delay and curve by motion type.</summary>
    /// <remarks>No file here gives the motions' timings: the ones below are this build's own.</remarks>
    internal class MotionSpec
    {
        /// <summary>The scale an image tile takes in the focus-in motion.</summary>
        internal const float ImageTileFocusInScaleValue = 1.1f;

        /// <summary>The motion of each type (a type without one plays its steps at their own times).</summary>
        internal static readonly Dictionary<MotionTypes, MotionSpec> specTable = new Dictionary<MotionTypes, MotionSpec>();

        static MotionSpec()
        {
            Preload();
        }

        internal MotionSpec(string property, object to, int startTime, int endTime, AlphaFunction curve)
        {
            Property = property;
            To = to;
            StartTime = startTime;
            EndTime = endTime;
            Curve = curve;
        }

        /// <summary>The property the motion moves (when it moves one of its own).</summary>
        internal string Property { get; }

        /// <summary>The value the property reaches.</summary>
        internal object To { get; }

        /// <summary>When the motion starts, in milliseconds.</summary>
        internal int StartTime { get; }

        /// <summary>When the motion ends, in milliseconds.</summary>
        internal int EndTime { get; }

        /// <summary>The motion's curve.</summary>
        internal AlphaFunction Curve { get; }

        /// <summary>Fills the table of motions (once).</summary>
        internal static void Preload()
        {
            lock (specTable)
            {
                if (specTable.Count > 0)
                {
                    return;
                }
                AlphaFunction easeOut = new AlphaFunction(new Vector2(0.33f, 0.0f), new Vector2(0.2f, 1.0f));
                AlphaFunction linear = new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear);
                specTable[MotionTypes.Basic_01] = new MotionSpec(null, null, 0, 400, easeOut);
                specTable[MotionTypes.FadeIn_01] = new MotionSpec("Opacity", 1.0f, 0, 200, linear);
                specTable[MotionTypes.FadeIn_02] = new MotionSpec("Opacity", 1.0f, 33, 233, linear);
                specTable[MotionTypes.FadeIn_03] = new MotionSpec("Opacity", 1.0f, 0, 300, linear);
                specTable[MotionTypes.FadeOut_01] = new MotionSpec("Opacity", 0.0f, 0, 200, linear);
                specTable[MotionTypes.FadeOut_02] = new MotionSpec("Opacity", 0.0f, 0, 200, linear);
                specTable[MotionTypes.FadeOut_03] = new MotionSpec("Opacity", 0.0f, 0, 400, linear);
                specTable[MotionTypes.Appear_01] = new MotionSpec("Scale", new Vector3(1.0f, 1.0f, 1.0f), 0, 300, easeOut);
                specTable[MotionTypes.Disappear_01] = new MotionSpec("Scale", new Vector3(0.9f, 0.9f, 1.0f), 0, 200, easeOut);
                specTable[MotionTypes.Scroll_01] = new MotionSpec(null, null, 0, 500, easeOut);
                specTable[MotionTypes.FocusIn_01] = new MotionSpec("Scale", new Vector3(ImageTileFocusInScaleValue, ImageTileFocusInScaleValue, 1.0f), 0, 300, easeOut);
            }
        }
    }
}
