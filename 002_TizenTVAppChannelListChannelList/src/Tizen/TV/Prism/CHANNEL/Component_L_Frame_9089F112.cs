using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The floating check mark of a channel tile (portrait): the check icon. Its markup is in no file: the named elements its users read are made here (the icon's name too).
    /// </summary>
    public class Component_L_Frame_9089F112 : Layout
    {
        public ImageBox _componentC_ImageBox_01_Check;

        public Component_L_Frame_9089F112() : base(LayoutTypes.Frame)
        {
            Name = "Component_L_Frame_9089F112";
            _componentC_ImageBox_01_Check = new ImageBox(Tizen.TV.App.ChannelList.Common.CLResourceUtility.GetCommonIcons(Tizen.TV.App.ChannelList.Common.CLResourceUtility.Resources.IconCheck));
            _componentC_ImageBox_01_Check.Name = "_componentC_ImageBox_01_Check";
            Add(_componentC_ImageBox_01_Check);
            UpdateLayout();
        }
    }
}
