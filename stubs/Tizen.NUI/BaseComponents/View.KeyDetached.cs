// Stand-in for the OS UI toolkit (Tizen.NUI.BaseComponents): a view's key-detached event, raised when a key is released that
// was pressed while the view was registered with the app (NUIApplication.RegisterKeyDetachListener) and still is (a key line
// is a short press, "hold KEY MS" a long one: loop time went by between its press and its release).
using System;

namespace Tizen.NUI.BaseComponents
{
    public partial class View
    {
        public event Action<KeyDetachedEventArgs> KeyDetachedEvent;

        internal void RaiseKeyDetached(Key key, bool longPress)
        {
            KeyDetachedEvent?.Invoke(new KeyDetachedEventArgs { CompleteResult = new CompleteLongPressResult { KeyName = key.KeyPressedName, IsLonKeyPress = longPress } });
        }
    }
}
