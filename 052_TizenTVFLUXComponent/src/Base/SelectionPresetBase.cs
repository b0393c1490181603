using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The preset of a Selection (check box, radio button, switch): the frame range its frame animation plays when
    /// it is checked (all frames forward) and unchecked (the same frames backward).
    /// </summary>
    public class SelectionPresetBase : PresetBase
    {
        /// <summary>Sets the frames a selection plays when it becomes checked.</summary>
        internal virtual void SetChecked(Selection selection)
        {
            selection?.SetMinandMaxFrame(0, selection.LastFrameIndex);
        }

        /// <summary>Sets the frames a selection plays when it becomes unchecked.</summary>
        internal virtual void SetUnChecked(Selection selection)
        {
            selection?.SetMinandMaxFrame(0, selection.LastFrameIndex, true);
        }
    }
}
