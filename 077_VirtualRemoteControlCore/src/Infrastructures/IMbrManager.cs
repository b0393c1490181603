/*
 * Mbr key contract: sends key codes for menu items and checks whether they are valid. It also
 * supplies key groups as a list of lists, a default focus item, the key set and an activity index.
 */
using System.Collections.Generic;
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.Core.Infrastructures
{
    public interface IMbrManager
    {
        void RequestActiveDeviceInfo();
        void SendMbrKeyCode(MenuItemId menuItemId);
        bool TryGetValidKey(MenuItemId menuItemId);
        List<List<MenuItemId>> GetGroupList();
        MenuItemId GetDefaultFocusItem();
        string GetMbrKeySet();
        int GetMbrActivityIndex();
    }
}
