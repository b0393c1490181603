using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>How a layout's margin area is sized: not at all (None), from the layout's area
    /// (VariableMarginSizeBasedOnLayoutArea) or without a limit (NoLimited). The layout keeps the policy; no file
    /// shows a layout sizing by it.</summary>
    public enum MarginAreaPolicy
    {
        None,
        VariableMarginSizeBasedOnLayoutArea,
        NoLimited
    }
}
