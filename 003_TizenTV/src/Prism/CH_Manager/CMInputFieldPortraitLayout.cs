using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CH_Manager
{
    /// <summary>
    /// The portrait input field screen (in no file): its callers take the same parts as the landscape one
    /// (InputField, Layout_1_1, DescriptionTextBox, CounterTextBox), so it is CMInputFieldLayout's screen.
    /// </summary>
    public class CMInputFieldPortraitLayout : CMInputFieldLayout
    {
        public CMInputFieldPortraitLayout(Tizen.NUI.Layer parent, LayoutTypes types = LayoutTypes.Frame, bool enableDefaultBackground = false) : base(parent, types, enableDefaultBackground)
        {
        }
    }
}
