namespace Tizen.TV.FLUX.Component
{
    /// <summary>A button showing a text that opens a list of choices.</summary>
    public class ButtonDropDown : ButtonBase
    {
        public ButtonDropDown(string presetName = "P_ButtonDropDown_01", string name = null) : base(presetName, name)
        {
        }

        /// <summary>The button's text.</summary>
        public string Text { get; set; }
    }
}
