using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The title of the group shown at the top of a grouped list, kept in place while its items scroll.</summary>
    internal class AttachedGroupTitle : TextBox
    {
        /// <summary>The group whose title is shown (none at first).</summary>
        internal int GroupIndex { get; private set; } = ScrollableItem.NO_INDEX;

        /// <summary>Shows no group's title.</summary>
        internal void Reset()
        {
            GroupIndex = ScrollableItem.NO_INDEX;
            Text = "";
        }

        /// <summary>Shows the title the bridge gives a group.</summary>
        internal void UpdateTitleText(int groupIndex, BindableBridge bridge)
        {
            GroupIndex = groupIndex;
            Text = bridge?.GetTitleText(groupIndex) ?? "";
        }
    }
}
