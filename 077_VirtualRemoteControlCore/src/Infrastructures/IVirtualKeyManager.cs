/*
 * Sends a virtual key for either a ControlUIKeyId or a MenuItemId. When callers omit ungrab, it is
 * false.
 */
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.Core.Infrastructures
{
    public interface IVirtualKeyManager
    {
        void SendVKForControlUIKey(ControlUIKeyId keyId, bool ungrab = false);
        void SendVKForMenuItemId(MenuItemId keyId, bool ungrab = false);
    }
}
