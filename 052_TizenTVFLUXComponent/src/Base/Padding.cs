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

        /// <summary>Sets the four sides at once (reads the left side).</summary>
        public int All
        {
            get => Left;
            set { Left = value; Right = value; Top = value; Bottom = value; }
        }
    }
}
