using Tizen.NUI;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The number-entry overlay of the XAML (MainNumberkeyCHList) for the app to extend; it adds no logic of its own.
    /// </summary>
    public class MainNumberkeyCHListEx : MainNumberkeyCHList
    {
        public MainNumberkeyCHListEx(Layer parent, global::Tizen.TV.FLUX.Component.LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
        }
    }
}
