using System;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// Set value and property.
    /// </summary>
    internal class ValueWrapper
    {

        /// <summary>
        /// Creates the value wrapper class
        /// </summary>
        public unsafe ValueWrapper(void* val, Type type)
        {
            // Only the pointer is stored, never a copy of what it points to. That memory must stay
            // valid and unmoved for as long as Value is used.
            this.Value = val;
            this.ValueType = type;
        }

        /// <summary>
        /// Gets or sets the value
        /// </summary>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        public unsafe void* Value { get; set; }

        /// <summary>
        /// Gets or sets the type of value
        /// </summary>
        /// <feature>http://tizen.org/feature/tv.tuner</feature>
        public Type ValueType { get; set; }
    }
}
