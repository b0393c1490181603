/*
 * Holds a rectangle as four settable floats: X and Y for the position, Width and Height for the
 * size. The parameterless constructor leaves all four at zero.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A rectangle in pixels: position and size.</summary>
    internal class Rect
    {
        internal Rect()
        {
        }

        internal Rect(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        internal float X { get; set; }

        internal float Y { get; set; }

        internal float Width { get; set; }

        internal float Height { get; set; }
    }
}
