/*
 * Horizontal flex layout that builds its XAML content, applies properties, runs an overridable
 * logic hook and then lays itself out; explicit disposal also calls ExitXaml before base disposal.
 */
using nui = global::Tizen.NUI;
using global::Tizen.NUI.EXaml;
using global::Tizen.NUI.Xaml;
using flc = Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CH_Manager;

public partial class Info_Area1_P_L_FlexH_EB7F62FB : global::Tizen.TV.FLUX.Component.Layout
{
    public Info_Area1_P_L_FlexH_EB7F62FB() : base(flc::LayoutTypes.FlexH)
    {
        InitializeComponent();
        SetProperties();
        InitializeAppLogic();
        this.UpdateLayout();
    }

    protected virtual void InitializeAppLogic()
    {

    }
    private void SetProperties()
    {

    }
    protected override void Dispose(nui::DisposeTypes type)
    {
        // Returns early so a repeated Dispose call does nothing once the object is disposed.
        if (Disposed)
        {
            return;
        }
        if (type == nui::DisposeTypes.Explicit)
        {
            ExitXaml();
        }
        base.Dispose(type);
    }
}
