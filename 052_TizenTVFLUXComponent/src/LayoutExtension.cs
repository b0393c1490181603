using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>What a layout's callers do to it beside its own members.</summary>
    public static class LayoutExtension
    {
        /// <summary>Takes the layout's background colour off, as a component's ClearBackground does.</summary>
        public static void ClearBackground(this Layout layout)
        {
            layout.BackgroundColor = new Color(0, 0, 0, 0);
        }
    }
}
