using Tizen.NUI;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.Five
{
    /// <summary>
    /// The panel-key app's view of the lock-on guidance: its two hint texts (its markup is in no file: the named elements are
    /// made here, in a column). A subclass wires them in InitializeAppLogic.
    /// </summary>
    public class ButtonLockOn : RootLayout
    {
        protected TextBox _componentC_TextBoxSingleLine_01_35EF9570;
        protected TextBox _componentC_TextBoxMultiLine_01_AC8E230B;

        public ButtonLockOn(Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            var column = new Layout(LayoutTypes.FlexV);
            Add(column);
            _componentC_TextBoxSingleLine_01_35EF9570 = new TextBox("C_TextBoxSingleLine_01");
            column.Add(_componentC_TextBoxSingleLine_01_35EF9570);
            _componentC_TextBoxMultiLine_01_AC8E230B = new TextBox("C_TextBoxMultiLine_01");
            column.Add(_componentC_TextBoxMultiLine_01_AC8E230B);
            InitializeAppLogic();
            UpdateLayout();
        }

        protected virtual void InitializeAppLogic()
        {
        }
    }
}
