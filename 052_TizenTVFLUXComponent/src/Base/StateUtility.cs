using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The names of the components' states.</summary>
    public static class StateUtility
    {
        public const string Normal = "Normal";

        public const string NormalFocused = "NormalFocused";
    }
}
