using global::Tizen.TV.FLUX.Component;
using global::Tizen.Applications;


namespace Tizen.TV.Prism.CH_Manager {

/// <summary>
/// The main channel list (in no file; written like Component_P_ListV_01_6FD0AC9B, over ChannelList_P_ListV_01_C0222EE4.xaml).
/// </summary>



[global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
public partial class ChannelList_P_ListV_01_C0222EE4 : global::Tizen.TV.FLUX.Component.ListV {

    /// <summary>
    /// The base constructor takes "P_ListV_01", the name this list is registered under; the XAML is
    /// loaded first, then properties and app logic, and layout is updated last.
    /// </summary>
    public ChannelList_P_ListV_01_C0222EE4():base("P_ListV_01"){
        InitializeComponent();
        SetProperties();
        InitializeAppLogic();
        this.UpdateLayout();
    }

    protected virtual void InitializeAppLogic() {}
    private void SetProperties() {}

    protected override void Dispose(global::Tizen.NUI.DisposeTypes type) {
        if (Disposed) return;
        // ExitXaml runs only on explicit disposal, before the base releases the view.
        if (type == global::Tizen.NUI.DisposeTypes.Explicit) {
            ExitXaml();
        }
        base.Dispose(type);
    }
}
}
