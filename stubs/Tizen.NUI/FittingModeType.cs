// Stand-in for the OS UI toolkit (Tizen.NUI): how an image is fitted when loaded.
using System;

namespace Tizen.NUI
{
    public enum FittingModeType
    {
        ShrinkToFit,
        ScaleToFill,
        FitWidth,
        FitHeight,
        Center,
        Fill,
    }
}
