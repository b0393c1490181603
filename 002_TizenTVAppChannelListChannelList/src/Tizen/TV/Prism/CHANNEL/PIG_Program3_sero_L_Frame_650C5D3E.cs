using Tizen.NUI;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The portrait preview (PIG) of a locked channel: the row the lock icon is put in. Its markup is in no file: the named elements its users read are made here.
    /// </summary>
    public class PIG_Program3_sero_L_Frame_650C5D3E : Layout
    {
        public Layout _componentL_FlexH_848136D6;

        public PIG_Program3_sero_L_Frame_650C5D3E() : base(LayoutTypes.Frame)
        {
            Name = "PIG_Program3_sero_L_Frame_650C5D3E";
            _componentL_FlexH_848136D6 = new Layout(LayoutTypes.FlexH);
            _componentL_FlexH_848136D6.Name = "_componentL_FlexH_848136D6";
            this.Add(_componentL_FlexH_848136D6);
            UpdateLayout();
        }
    }
}
