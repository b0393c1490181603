using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    public partial class ButtonBase
    {
        /// <summary>Applies a dictionary of properties to the button's icon (those it takes).</summary>
        internal void SetPropertyToIcon(ImageBox icon, Dictionary<string, object> value)
        {
            SetPropertyToPart(icon, value);
        }

        /// <summary>Applies a dictionary of properties to the button's label (those it takes).</summary>
        internal void SetPropertyToLabel(TextBox label, Dictionary<string, object> value)
        {
            SetPropertyToPart(label, value);
        }

        /// <summary>Shows the press feedback: the pressed state, then back.</summary>
        internal void PlayPressFeedbackAnimation()
        {
            State.UpdateState(StateUtility.Pressed, true);
            State.UpdateState(StateUtility.Pressed, false);
        }
    }
}
