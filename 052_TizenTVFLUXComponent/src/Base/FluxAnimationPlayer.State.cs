using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The motions of a component's state: its animatable properties move to the state's values.</summary>
    public partial class FluxAnimationPlayer
    {
        /// <summary>Moves each animatable property of a state to its value, at the times of the player's motion type.</summary>
        internal void AnimateTo(View target, StateProperty stateProperty)
        {
            if (target == null || stateProperty?.animatable == null)
            {
                return;
            }
            foreach (KeyValuePair<string, object> entry in stateProperty.animatable)
            {
                AnimateTo(target, entry.Key, entry.Value);
            }
        }

        /// <summary>Moves one property to a value at the times of the player's motion type; the state's other
        /// animatable properties take their values at the start.</summary>
        internal void AnimateTo(View target, StateProperty stateProperty, string property, object destinationValue)
        {
            if (target == null)
            {
                return;
            }
            if (stateProperty?.animatable != null)
            {
                foreach (KeyValuePair<string, object> entry in stateProperty.animatable)
                {
                    if (entry.Key != property)
                    {
                        AnimateTo(target, entry.Key, entry.Value, 0, 0);
                    }
                }
            }
            AnimateTo(target, property, destinationValue);
        }
    }
}
