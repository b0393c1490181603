using System;

namespace Tizen.TV.FLUX.Component
{
    internal partial class InnerLine
    {
        /// <summary>Gives the line the look of its tile's state: focused (or hovered) or normal.</summary>
        internal void ApplyStateColor(bool focused)
        {
            ChangeState(focused ? StateUtility.Focused : StateUtility.Normal);
        }
    }
}
