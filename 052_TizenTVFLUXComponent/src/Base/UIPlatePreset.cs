using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a UIPlate: the shape of its plates ("Rect", "RoundRect", "Round"), whether round corners are drawn
    /// by shader, and the colours of its plane, stroke and two shadows.
    /// </summary>
    public class UIPlatePreset : PresetBase
    {
        /// <summary>The shape of the plates.</summary>
        internal string PlateType = "Rect";

        /// <summary>Whether round corners are drawn by shader (the UIPlate sets it).</summary>
        internal bool ShaderRoundCorner = false;

        /// <summary>The colour preset of the plane and of the stroke, the colour chips of the shadows (none given: null).</summary>
        internal string PlaneColorPreset = null;
        internal string StrokeColorPreset = null;
        internal string Shadow1ColorChip = null;
        internal string Shadow2ColorChip = null;

        public UIPlatePreset() : base()
        {
        }

        internal UIPlatePreset(string plateType) : base()
        {
            PlateType = plateType;
        }

        /// <summary>A new plate (the main plate or a shadow plate) of the preset.</summary>
        internal PlateShape GetPlate
        {
            get
            {
                return new PlateShape();
            }
        }
    }
}
