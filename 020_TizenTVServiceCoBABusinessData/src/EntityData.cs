using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA.BusinessData
{
    /// <summary>
    /// An entity row together with its elements, as loaded from the business database and sent to
    /// the presentation.
    /// </summary>
    [Serializable]
    public class EntityData
    {
        public TableEntity entityData;
        public List<ElementData> elementDataList;
    }
}
