using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Tizen.TV.FLUX.Component
{
     /// <summary>
     /// The StatePropertyDefinition is use to state property definition.
     /// <since_tizen> 9 </since_tizen>
     /// </summary>
     public class StatePropertyDefinition
     {
        /// <summary>
        /// The state changed name.
        /// <since_tizen> 9 </since_tizen>
        /// </summary>
        public string StateName { get; set; }

        /// <summary>
        /// The state changed property name.
        /// <since_tizen> 9 </since_tizen>
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// The state changed property value.
        /// <since_tizen> 9 </since_tizen>
        /// </summary>
        public object PropertyValue { get; set; }
     }

    /// <summary>
    /// A Collection of StatePropertyDefinition
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class StatePropertyDefinitionCollection : Collection<StatePropertyDefinition>
    {
        /// <summary>
        /// The owner
        /// </summary>
        protected Component owner;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">The owner object</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public StatePropertyDefinitionCollection(Component owner)
        {
            // The owner is required because every added definition is forwarded to it.
            if (owner == null)
            {
                throw new global::System.ArgumentNullException("the arugment 'owner' is null");
            }
            this.owner = owner;
        }

        /// <summary>
        /// The overrided function, when the state property defintion add status is updated
        /// </summary>
        /// <param name="index">The added index</param>
        /// <param name="item">The added item</param>
        /// <since_tizen> 9 </since_tizen>
        protected override void InsertItem(int index, StatePropertyDefinition item)
        {
            // Adding hands the definition to the owner's UpdateStateProperty. This override does
            // not call the base method, so the collection's own count is unaffected. A null item
            // throws NullReferenceException here.
            owner.UpdateStateProperty(item.StateName, item.PropertyName, item.PropertyValue);
        }
    }
}
