using Tizen.NUI;
using Tizen.TV.FLUX.Component;

namespace Tizen.TV.Prism.CHANNEL
{
    /// <summary>
    /// The project's form of the generated number key panel MainNumberkeyCHList (its own code is in no file). That
    /// generated class (003_TizenTV/src/Prism/CHANNEL/MainNumberkeyCHList.xaml.cs) does not compile yet (052 names no
    /// file declares, other spellings of 052's values), so the panel's named elements that 002 reads are made here:
    /// the panel and its number text box.
    /// </summary>
    public class MainNumberkeyCHListEx : RootLayout
    {
        public RootLayout mMainNumberkeyCHList;
        public TextBox _componentC_TextBoxSingleLine_01_EFD52173;

        public MainNumberkeyCHListEx(Layer parent, LayoutTypes type, bool enableDefaultBackground) : base(parent, type, enableDefaultBackground)
        {
            mMainNumberkeyCHList = this;
            Name = "MainNumberkeyCHList";
            _componentC_TextBoxSingleLine_01_EFD52173 = new TextBox("C_TextBoxSingleLine_01");
            _componentC_TextBoxSingleLine_01_EFD52173.Name = "_componentC_TextBoxSingleLine_01_EFD52173";
            Add(_componentC_TextBoxSingleLine_01_EFD52173);
            UpdateLayout();
        }
    }
}
