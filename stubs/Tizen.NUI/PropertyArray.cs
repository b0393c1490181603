// Stand-in for the OS UI toolkit (Tizen.NUI): a list of property values.
using System;
using System.Collections.Generic;

namespace Tizen.NUI
{
    public class PropertyArray : IDisposable
    {
        private readonly List<PropertyValue> items = new List<PropertyValue>();

        public PropertyArray() { }

        public uint Count() => (uint)items.Count;

        public PropertyArray Add(PropertyValue value)
        {
            items.Add(value);
            return this;
        }

        public PropertyValue this[uint index] => items[(int)index];

        public void Dispose() { }
    }
}
