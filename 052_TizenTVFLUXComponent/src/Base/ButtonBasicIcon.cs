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
    
        /// <summary>Whether the icon takes the theme's overlay colour in place of its own colours.</summary>
        public bool UseOverlayColor { get; set; }

        /// <summary>The size of the button's icon, in units.</summary>
        public UnitSize IconSize
        {
            get => buttonBasicPreset?.Icon != null ? new UnitSize(buttonBasicPreset.Icon.UnitSizeWidth, buttonBasicPreset.Icon.UnitSizeHeight) : null;
            set
            {
                if (buttonBasicPreset?.Icon != null && value != null)
                {
                    buttonBasicPreset.Icon.UnitSizeWidth = value.Width;
                    buttonBasicPreset.Icon.UnitSizeHeight = value.Height;
                }
            }
        }

        /// <summary>Shows a tooltip on the button, its arrow at the given place.</summary>
        public void AttachTooltip(Tooltip tooltip, Tooltip.ArrowImagePosition position)
        {
            tooltip.ArrowPosition = position;
            Add(tooltip);
        }

        /// <summary>Takes a tooltip off the button.</summary>
        public void DettachTooltip(Tooltip tooltip)
        {
            if (tooltip.GetParent() == this)
            {
                Remove(tooltip);
            }
        }
    }
}
