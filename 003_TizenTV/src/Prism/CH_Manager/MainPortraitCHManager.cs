/*
 * Defines a RootLayout screen whose element tree is described by the XAML file named in the class
 * attributes, with each named element reachable through a public field. The constructor fixes the
 * set-up order: InitializeComponent is expected to fill the element fields, SetProperties then
 * adjusts the inner root layouts of two ListV fields, the virtual InitializeAppLogic hook lets a
 * subclass add behaviour, and UpdateLayout lays everything out last. Dispose runs ExitXaml only
 * when disposal is explicit and then passes control to the base class, and it does nothing on any
 * call after disposal.
 */
using Tizen.NUI;
using Tizen.NUI.Xaml;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CH_Manager
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("XAML/MainPortraitCHManager.xaml")]
    public partial class MainPortraitCHManager : RootLayout
    {
        /// <summary>
        /// The element fields are public, so subclasses and other code can reach any element
        /// directly; within this class only the two ListV fields at _componentP_ListV_01_1916DDC6
        /// and _componentP_ListV_01_71118D17 are read, by SetProperties.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public RootLayout mMainPortraitCHManager;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.Layout _layout11L_FlexV_ED0C5EB9;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Tizen.TV.FLUX.Component.Header _componentC_Header_01_44CC3B3E;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout12L_FlexV_4786B948;
        /// <summary>
        /// Layout_6, Layout_8 and ListV_2 are typed with classes from this CH_Manager namespace
        /// rather than the shared component types used by the other fields.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.Prism.CH_Manager.PIG_Program2_sero_L_Frame_3AA4E879Ex Layout_6;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout13L_FlexV_A434446A;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout122L_FlexV_88775CD7;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout1221L_FlexH_8020EC8E;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public TextBox _componentC_TextBoxSingleLine_01_2473F2B1;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout1222L_FlexH_752AF17A;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.Prism.CH_Manager.Info_Area1_P_L_FlexH_EB7F62FBEx Layout_8;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout1223L_FlexH_214BC40D;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public TextBox _componentC_TextBoxMultiLine_01_083BAAF0;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout14L_FlexH_C76F280E;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout141L_FlexV_FFEFB5C4;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _componentL_FlexV_0A449E33;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _componentL_Frame_C72963FC;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _componentL_FlexH_CF7B5991;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public TextBox _componentC_TextBoxSingleLine_01_50566E09;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _componentL_Frame_866B3A68;
        /// <summary>
        /// SetProperties aligns this list's "RootLayout" element to the left-center.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public ListV _componentP_ListV_01_1916DDC6;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _componentL_Frame_E2BF8340;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _componentL_FlexH_C5810AA3;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public TextBox _componentC_TextBoxSingleLine_01_98BCF9BE;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _componentL_Frame_28EA2F34;
        /// <summary>
        /// SetProperties aligns this list's "RootLayout" element to the top-center, unlike the
        /// other list, which is aligned to the left-center.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public ListV _componentP_ListV_01_71118D17;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout142L_FlexH_92F1BD4D;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout1421L_FlexV_2494E319;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _componentL_FlexH_663AA001;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public global::Tizen.TV.Prism.CH_Manager.Component_P_ListV_01_6FD0AC9BEx ListV_2;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout1422L_FlexV_41F0FD40;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout14221L_FlexV_8BEE4218;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _componentL_FlexH_F0CC3AF9;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public TextTileSingleLine _componentC_TextTileSingleLine_02_39F98541;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _componentL_FlexH_CEA0406E;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public TextBox _componentC_TextBoxMultiLine_01_8D2E3A22;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout14222L_FlexV_A546964E;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public ButtonBasicText _componentC_ButtonBasicText_01_B1765295;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public ButtonBasicText _componentC_ButtonBasicText_01_60FE3B7A;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public ButtonBasicText _componentC_ButtonBasicText_01_CDF5E1B5;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public ButtonBasicText _componentC_ButtonBasicText_01_DC5659BA;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public ButtonBasicText _componentC_ButtonBasicText_01_F154D8C2;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public ButtonBasicText _componentC_ButtonBasicText_01_A3119C90;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public Layout _layout14223L_FlexV_6CCC0A57;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        public ButtonBasicText _componentC_ButtonBasicText_01_08C575F9;
        [global::System.CodeDom.Compiler.GeneratedCode("Tizen.NUI.Xaml.Build.Tasks.XamlG", "4.0.0.0")]
        private object eXamlData;
        global::Tizen.TV.Prism.CH_Manager.MainPortraitCHManager.___Type___For___RemoveEvent___ ___Info_Of_RemoveEvent___;
        /// <summary>
        /// All three arguments go unchanged to the RootLayout base constructor, so the parent
        /// layer, layout type and default-background flag are handled entirely by the base class.
        /// </summary>
        public MainPortraitCHManager(Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            // This call must come first, because SetProperties dereferences the ListV fields
            // without a null check and would throw if they were still unassigned.
            InitializeComponent();
            // Runs before the app-logic hook, so an override sees the lists already aligned and
            // can change them again.
            SetProperties();
            // Because this virtual call is made from the constructor, an override in a subclass
            // runs before that subclass's own constructor body. Fields the subclass assigns there
            // are still at their default values, although its field initializers have already run.
            InitializeAppLogic();
            // Comes last so the layout pass reflects the alignment changes and anything the hook
            // added or changed.
            this.UpdateLayout();
        }
        /// <summary>
        /// Empty by default; subclasses override it to attach behaviour once every element exists.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {

        }
        /// <summary>
        /// Changes the inner layout parameters of two lists that the element declarations do not
        /// set. Both lists turn Rearrange off and differ only in alignment.
        /// </summary>
        private void SetProperties()
        {
            // The `as` cast yields null when the returned element is null or is not a Layout, and
            // in that case the list is left as it is instead of throwing.
            var ListV_01 = _componentP_ListV_01_1916DDC6.GetElement("RootLayout") as Layout;
            if (ListV_01 != null)
            {
                ListV_01.LayoutParam.Align = Aligns.LeftCenter;
                // Set together with the alignment, so this list keeps the same rule as the second
                // one.
                ListV_01.LayoutParam.Rearrange = RearrangeRules.Off;
            }

            // Handled the same way as the first list: if no Layout comes back, the list is skipped
            // quietly.
            var ListV_02 = _componentP_ListV_01_71118D17.GetElement("RootLayout") as Layout;
            if (ListV_02 != null)
            {
                ListV_02.LayoutParam.Align = Aligns.TopCenter;
                ListV_02.LayoutParam.Rearrange = RearrangeRules.Off;
            }
        }
        /// <summary>
        /// The override adds XAML cleanup to the base disposal and keeps repeated calls harmless.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            // Returning here makes a second Dispose a no-op, so ExitXaml and the base disposal
            // each run at most once.
            if (Disposed)
            {
                return;
            }

            // Only explicit disposal runs ExitXaml. With any other DisposeTypes value, the method
            // goes straight to the base class.
            if (type == DisposeTypes.Explicit)
            {

                //CALLED BY USER
                ExitXaml();
            }

            // Reached on every first disposal, explicit or not, so the base class always performs
            // its own release after the optional XAML cleanup.
            base.Dispose(type);
        }
    }
}
