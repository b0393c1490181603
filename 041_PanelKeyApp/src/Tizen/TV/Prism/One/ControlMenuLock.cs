using Tizen.NUI;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.One
{
    /// <summary>
    /// The panel-key app's view of the panel menu lock guidance: its two hint texts (its markup is in no file: the named elements are
    /// made here, in a column). A subclass wires them in InitializeAppLogic.
    /// </summary>
    public class ControlMenuLock : RootLayout
    {
        protected TextBox _componentC_TextBoxSingleLine_01_DDA9FDE5;
        protected TextBox _componentC_TextBoxMultiLine_01_2D86AF3B;

        public ControlMenuLock(Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            var column = new Layout(LayoutTypes.FlexV);
            Add(column);
            _componentC_TextBoxSingleLine_01_DDA9FDE5 = new TextBox("C_TextBoxSingleLine_01");
            column.Add(_componentC_TextBoxSingleLine_01_DDA9FDE5);
            _componentC_TextBoxMultiLine_01_2D86AF3B = new TextBox("C_TextBoxMultiLine_01");
            column.Add(_componentC_TextBoxMultiLine_01_2D86AF3B);
            InitializeAppLogic();
            UpdateLayout();
        }

        protected virtual void InitializeAppLogic()
        {
        }
    }
}
