using System.ComponentModel;
using Tizen.NUI;
using Tizen.NUI.EXaml;
using Tizen.NUI.Xaml;
using Tizen.NUI.Binding;
using Specific = Tizen.NUI;

using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CH_Manager
{
    [global::Tizen.NUI.Xaml.XamlCompilationAttribute(global::Tizen.NUI.Xaml.XamlCompilationOptions.Compile)]
    public partial class PIG_Program2_sero_L_Frame_3AA4E879 : global::Tizen.TV.FLUX.Component.Layout
    {
        /// <summary>
        /// Calls base(LayoutTypes.Linear) to match the x:Arguments on the XAML root, so the
        /// code-built and markup-built layout have the same type.
        /// </summary>
        public PIG_Program2_sero_L_Frame_3AA4E879() : base(LayoutTypes.Linear)
        {
            // The order matters here. Components must exist before SetProperties and
            // InitializeAppLogic touch them, and UpdateLayout runs last so it sees their final
            // values.
            InitializeComponent();
            SetProperties();
            InitializeAppLogic();

            UpdateLayout();
        }

        /// <summary>
        /// This is the hook for subclasses. It does nothing here.
        /// </summary>
        protected virtual void InitializeAppLogic()
        {
        }

        /// <summary>
        /// SetProperties.
        /// </summary>
        private void SetProperties()
        {
        }

        /// <summary>
        /// Dispose.
        /// </summary>
        /// <param name="type">dispose type.</param>
        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            // ExitXaml runs only on explicit disposal. It runs before base.Dispose so the
            // XAML-built children are released while the base is still intact.
            if (type == DisposeTypes.Explicit)
            {
                ExitXaml();
            }

            base.Dispose(type);
        }
    }

    public class PIG_Program2_sero_L_Frame_3AA4E879Ex : global::Tizen.TV.Prism.CH_Manager.PIG_Program2_sero_L_Frame_3AA4E879
    {
        public PIG_Program2_sero_L_Frame_3AA4E879Ex() : base()
        {
        }
    }
}
