using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The no-channel image of a tunerless set (portrait). Its markup (and so its image) is in no file.
    /// </summary>
    public class Component_C_ImageBox_01_EABD8BCD : ImageBox
    {
        public Component_C_ImageBox_01_EABD8BCD()
        {
            Name = "_componentC_ImageBox_01_EABD8BCD";
        }
    }
}
