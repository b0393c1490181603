/*
 * Maps string keys to MainPadLayout values, storing with AddLayoutKind and reading with
 * GetLayoutKind.
 */
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.Core.Infrastructures
{
    public interface ISwitchViewManager
    {
        MainPadLayout GetLayoutKind(string key);
        void AddLayoutKind(string key, MainPadLayout name);
    }
}
