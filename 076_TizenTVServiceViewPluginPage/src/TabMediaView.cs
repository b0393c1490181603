/*
 * TabMediaView is a MediaView that differs only in its log tag.
 */
using Tizen.NUI;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class TabMediaView : MediaView
    {
        public TabMediaView(MultiViewModel vm) : base(vm)
        {
            LogTag = $"[TabMediaView_{Serial}]";
        }  
    }
}
