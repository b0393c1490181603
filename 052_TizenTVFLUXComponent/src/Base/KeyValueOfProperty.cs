using System;
using Tizen.NUI;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// Properties (a property map) for the item at an index, as markup lists them.
    /// </summary>
    public class KeyValueOfProperty
    {
        public int Index { get; set; }

        public PropertyMap PropertyMap { get; set; }
    }
}
