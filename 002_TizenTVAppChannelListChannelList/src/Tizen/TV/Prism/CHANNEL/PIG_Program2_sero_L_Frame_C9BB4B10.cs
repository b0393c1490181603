using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The portrait preview (PIG) of a programme: the media component that shows the TV window. Its markup is in no file: the named elements its users read are made here.
    /// </summary>
    public class PIG_Program2_sero_L_Frame_C9BB4B10 : Layout
    {
        public MediaComponent _componentC_Media_01_0810FA5E;

        public PIG_Program2_sero_L_Frame_C9BB4B10() : base(LayoutTypes.Frame)
        {
            Name = "PIG_Program2_sero_L_Frame_C9BB4B10";
            _componentC_Media_01_0810FA5E = new MediaComponent("C_Media_01");
            _componentC_Media_01_0810FA5E.Name = "_componentC_Media_01_0810FA5E";
            this.Add(_componentC_Media_01_0810FA5E);
            UpdateLayout();
        }
    }
}
