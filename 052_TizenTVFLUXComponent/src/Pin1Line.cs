using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A PIN field of one row of boxes (preset "C_PIN1Line_01").</summary>
    public class Pin1Line : PinBase
    {
        public Pin1Line(string presetName, uint pinBoxCountPerRow) : base(presetName, 1, pinBoxCountPerRow)
        {
        }

        /// <summary>The gap between the boxes and the padding around them, in units (kept).</summary>
        public int PinFieldItemGap { get; set; }

        public Padding PinFieldPadding { get; set; }
    }
}
