using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>A button showing an icon.</summary>
    public class ButtonBasicIcon : ButtonBase
    {
        public ButtonBasicIcon(string presetName = "C_ButtonBasicIcon_01", string name = null) : base(presetName, name)
        {
        }

        /// <summary>The image of the button's icon.</summary>
        public string IconResourceURL
        {
            get => buttonBasicPreset?.Icon?.ResourceUrl;
            set
            {
                if (buttonBasicPreset?.Icon != null)
                {
                    buttonBasicPreset.Icon.ResourceUrl = value;
                }
            }
        }
    }
}
