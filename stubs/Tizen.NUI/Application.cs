// Stand-in for the OS UI toolkit (Tizen.NUI.Application): the toolkit's side of the app, which knows its windows.
using System.Collections.Generic;

namespace Tizen.NUI
{
    public class Application : BaseHandle
    {
        /// <summary>The windows made in this process, in the order made.</summary>
        public static List<Window> GetWindowList() => new List<Window>(Window.Made);
    }
}
