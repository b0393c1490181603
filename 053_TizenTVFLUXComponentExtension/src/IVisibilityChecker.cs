using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// Finds the first item of a list that is shown inside its container.
    /// </summary>
    interface IVisibilityChecker
    {
        int FindVisibleItemIndex(List<NListItem> items, View container, float widthScaleValue, bool completeVisible = false, bool backwardIteration = false);
    }
}
