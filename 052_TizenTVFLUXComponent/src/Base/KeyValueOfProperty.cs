using System;
using System.Collections.Generic;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Properties (by name) for the item at an index, as markup lists them.
    /// </summary>
    public class KeyValueOfProperty
    {
        public int Index { get; set; }

        public Dictionary<string, object> PropertyMap { get; set; }
    }
}
