// Stand-in for the OS UI toolkit (Tizen.NUI): a collection view (a part imports its static members; none is called).
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class CollectionView : View
    {
        public CollectionView() { }
    }
}
