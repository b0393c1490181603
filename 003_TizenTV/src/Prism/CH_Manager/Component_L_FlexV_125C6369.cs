namespace Tizen.TV.Prism.CH_Manager
{
/// <summary>
/// The add-channels popup's floating channel number (in no file; written like Component_L_FlexV_9526086A, over
/// Component_L_FlexV_125C6369.xaml).
/// </summary>
[Tizen.NUI.Xaml.XamlFilePath("XAML/Component_L_FlexV_125C6369.xaml")]
[global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
public partial class Component_L_FlexV_125C6369 : global::Tizen.TV.FLUX.Component.Layout
{
    [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
    public global::Tizen.TV.FLUX.Component.Layout mComponent_L_FlexV_125C6369;
    [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
    public global::Tizen.TV.FLUX.Component.TextBox _componentC_TextBoxSingleLine_01_06F04DDB;

    [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
    private object eXamlData;


    /// <summary>
    /// The base is built as a flex layout, matching the LayoutTypes argument given in the XAML.
    /// </summary>
    public Component_L_FlexV_125C6369() : base(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV)
    {
        InitializeComponent();
        SetProperties();
        // Runs after InitializeComponent, so overrides can use the named child fields. It runs
        // before UpdateLayout, so their changes are laid out.
        InitializeAppLogic();
        this.UpdateLayout();
    }

    /// <summary>
    /// function will override from child, when XamlG dll ready
    /// </summary>
    protected virtual void InitializeAppLogic()
    {
    }

    private void SetProperties()
    {
    }

    protected override void Dispose(global::Tizen.NUI.DisposeTypes type)
    {
        // Repeated Dispose calls return here, so ExitXaml and base disposal run at most once.
        if (Disposed)
        {
            return;
        }

        // XAML teardown runs only on explicit disposal, not from the finalizer path.
        if (type == global::Tizen.NUI.DisposeTypes.Explicit)
        {
            ExitXaml();
        }

        base.Dispose(type);
    }
}

}
