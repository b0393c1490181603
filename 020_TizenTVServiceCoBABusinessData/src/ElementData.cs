using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.BusinessData
{
    /// <summary>
    /// An element row together with its menu items, in the order of the element's menu item list.
    /// </summary>
    [Serializable]
    public class ElementData
    {
        public TableElement elementData;
        public List<TableMenuItem> menuItemDataList;
    }
}
