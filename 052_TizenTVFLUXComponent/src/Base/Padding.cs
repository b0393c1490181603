using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The space, in units, kept free inside a layout's edges.
    /// </summary>
    public class Padding
    {
        public Padding()
        {
        }

        public Padding(int left, int right, int top, int bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Right { get; set; }

        public int Top { get; set; }

        public int Bottom { get; set; }
    
        /// <summary>Sets all four sides at once.</summary>
        public int All
        {
            set
            {
                Left = value;
                Right = value;
                Top = value;
                Bottom = value;
            }
        }
    }
}
