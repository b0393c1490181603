// Stand-in for the OS UI toolkit (Tizen.NUI): how a visual is fitted in its view.
using System;

namespace Tizen.NUI
{
    public enum VisualFittingModeType
    {
        FitKeepAspectRatio,
        Fill,
        OverFitKeepAspectRatio,
        Center,
        FitWidth,
        FitHeight,
    }
}
