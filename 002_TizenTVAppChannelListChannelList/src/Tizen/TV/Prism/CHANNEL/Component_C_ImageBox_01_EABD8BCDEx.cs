using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The no-channel image of a tunerless set (landscape), the project's form of Component_C_ImageBox_01_EABD8BCD
    /// (its own code is in no file).
    /// </summary>
    public class Component_C_ImageBox_01_EABD8BCDEx : Component_C_ImageBox_01_EABD8BCD
    {
        public Component_C_ImageBox_01_EABD8BCDEx()
        {
        }
    }
}
