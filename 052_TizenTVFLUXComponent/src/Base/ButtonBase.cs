using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The base of the buttons.</summary>
    public partial class ButtonBase : Component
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

        /// <summary>The button's preset as a basic button preset (null for another preset).</summary>
        internal ButtonBasicPresetBase buttonBasicPreset => preset as ButtonBasicPresetBase;
    }
}
