namespace Tizen.Tv.App.CoBA.Components.Setting
{
    using Tizen.TV.Service.CoBA.BPI;
    using Tizen.TV.Service.CoBA.Common;
    using Tizen.TV.Service.CoBA.Core;

    /// <summary>
    /// The Sound mode Element class
    /// </summary>
    internal sealed class SoundModeElement : SettingAcceleratorElementBase
    {
        /// <summary>
        /// The UI type is equalizer or surround sound.
        /// </summary>
        private ResourceSoundMode.UIType uiType;

        /// <summary>
        /// The flag to dim button with low contrast.
        /// </summary>
        private bool flagDim = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoundModeElement" /> class.
        /// </summary>
        /// <param name="parent">Parent Element.</param>
        /// <param name="type">ui type.</param>
        /// <param name="enable">element enable flag.</param>
        public SoundModeElement(Component parent, ResourceSoundMode.UIType type, bool enable) : base(parent)
        {
            // The single argument formatted as "T" or "F" fills the %s1 placeholder; the same
            // pattern is used in the other log calls here.
            FSLogger.DebugC("enable: %s1", enable ? "T" : "F");
            this.Menu = new global::System.Collections.Generic.List<MenuItem>();
            // The menu item takes the AI status at construction time, so a later change to
            // SoundModeCommon.AIStatus does not reach this item.
            this.Menu.Add(new SoundModeMenuItem(this, SoundModeCommon.AIStatus));

            this.uiType = type;

            // The element stores the inverse of enable, because the resource layer takes a dim
            // flag rather than an enable flag.
            this.flagDim = !enable;
        }

        /// <summary>
        /// Update contents of element
        /// </summary>
        /// <remarks>
        /// This method will update the UI texts and images in accordance with data and enable state from parent.
        /// </remarks>
        public override void Update()
        {
            // AIStatus is read again on every Update, so the tile reflects the latest value set by
            // UpdateAiSoundStatus.
            var flagAIQ = SoundModeCommon.AIStatus;
            this.UIJson = ResourceSoundMode.Data(this.uiType, this.flagDim, flagAIQ);
            base.Update();
        }

        /// <summary>
        /// Update Element Enable
        /// </summary>
        /// <param name="enable">enable value</param>
        public override void UpdateEnable(bool enable)
        {
            FSLogger.DebugC($"enable: %s1, flagDim: %s2", enable ? "T" : "F", this.flagDim ? "T" : "F");
            // Only the flag changes here; the tile shows the new dim state after the next Update
            // call.
            this.flagDim = !enable;
        }
    }
}
