using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The base of the buttons.</summary>
    public class ButtonBase : Component
    {
        /// <summary>The capsule (rounded ends) shape of a button.</summary>
        public enum CapsuleTypes
        {
            None,
            Capsule
        }

        public ButtonBase(string presetName, string name = null) : base(presetName, name)
        {
        }

        public ButtonBase(string presetName, string name, CapsuleTypes capsuleType) : base(presetName, name)
        {
            CapsuleType = capsuleType;
        }

        /// <summary>The button's capsule shape.</summary>
        internal CapsuleTypes CapsuleType { get; set; }

        /// <summary>The button's preset (its label, icon and their layout), when it is a basic button's.</summary>
        internal ButtonBasicPresetBase buttonBasicPreset;

        internal override void InitializeComponent(PresetBase preset)
        {
            base.InitializeComponent(preset);
            buttonBasicPreset = preset as ButtonBasicPresetBase;
        }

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
