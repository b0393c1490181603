/*
 * Defines a FlexV layout component bound to a compiled XAML file, exposing the root layout and one
 * image box as public fields. Construction runs InitializeComponent, SetProperties,
 * InitializeAppLogic and UpdateLayout in order, so a subclass's changes in InitializeAppLogic are
 * in place before the layout update.
 */
namespace Tizen.TV.Prism.CH_Manager
{
[Tizen.NUI.Xaml.XamlFilePath("XAML/Component_L_FlexV_A5CBF74C.xaml")]
[global::Tizen.NUI.Xaml.XamlCompilation(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
public partial class Component_L_FlexV_A5CBF74C : global::Tizen.TV.FLUX.Component.Layout
{
    [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
    public global::Tizen.TV.FLUX.Component.Layout mComponent_L_FlexV_A5CBF74C;
    [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
    public global::Tizen.TV.FLUX.Component.ImageBox _componentC_ImageBox_01_0B733049;

    [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
    private object eXamlData;


    public Component_L_FlexV_A5CBF74C() : base(global::Tizen.TV.FLUX.Component.LayoutTypes.FlexV)
    {
        InitializeComponent();
        SetProperties();
        // The override runs before a derived constructor body, because it is called from this base
        // constructor.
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
        // Returning early makes a repeated Dispose call a no-op.
        if (Disposed)
        {
            return;
        }

        if (type == global::Tizen.NUI.DisposeTypes.Explicit)
        {
            ExitXaml();
        }

        base.Dispose(type);
    }
}

}
