/*
 * Exposes ten service interfaces, each through a get-only property, so one object reaches all of
 * them. ITimer and INavigation are not among them.
 */
namespace VirtualRemoteControl.Core.Infrastructures
{
    public interface IServiceManager
    {
        ISystemInfoManager SystemInfoManager { get; }
        IAudioFeedbackManager AudioFeedbackManager { get; }
        ITtsService TtsService { get; }
        ILogger Logger { get; }
        IKPILogger KPILogger { get; }
        IUserStorage UserStorage { get; }
        IVirtualKeyManager VirtualKeyManager { get; }
        IMbrManager MbrManager { get; }
        ISwitchViewManager SwitchViewManger { get; }
        ILaunchRequestLayoutManager LaunchRequestLayoutManager { get; }

    }
}
