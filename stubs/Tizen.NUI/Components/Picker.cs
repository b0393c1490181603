// Stand-in for the OS UI toolkit (Tizen.NUI.Components): a picker view (named by a part's alias; nothing of it is called).
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI.Components
{
    public class Picker : View
    {
        public Picker() { }
    }
}
