namespace Tizen.TV.NUI
{
    /// <summary>A check box: a selection that toggles.</summary>
    public class CheckBox : Selection
    {
        public CheckBox() : base()
        {
        }
    }
}
