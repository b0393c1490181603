namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// 是否最近观看项目
    /// </summary>
    internal enum RecentType
    {
        /// <summary>
        /// None sits at -1 so that 0 stays PIG and App follows at 1; code that stores or compares
        /// the numeric value depends on this fixed order.
        /// </summary>
        None = -1,
        /// <summary>
        /// 即PIG类型
        /// </summary>
        PIG = 0,
        /// <summary>
        /// App类型
        /// </summary>
        App
    }

    /// <summary>
    /// 视频源状态
    /// Android的注释：不能改变其中枚举值，注意与其他类型HomeVideoSourceType的关系
    /// </summary>
    internal enum HomeVideoSourceState
    {
        /// <summary>
        /// 未知状态，需要更新
        /// </summary>
        Update = -1,
        /// <summary>
        /// 没视频状态
        /// </summary>
        None = 0,
        /// <summary>
        /// 有信号
        /// </summary>
        SignalOk,
        /// <summary>
        /// 无信号
        /// </summary>
        NoSignal,
        /// <summary>
        /// 音频频道
        /// </summary>
        AudioChannel,
        /// <summary>
        /// 不支持
        /// </summary>
        NotSupport,
        /// <summary>
        /// 设置中
        /// </summary>
        Setting,
        /// <summary>
        /// 无信号带图片
        /// </summary>
        NoSignalWithLoading
    }

    /// <summary>
    /// 操作类型
    /// </summary>
    internal enum ActionType
    {
        /// <summary>
        /// 点击遥控器tuner键
        /// </summary>
        TunnerRequest,
        /// <summary>
        /// 遥控器点击mbr键
        /// </summary>
        MbrRequest,
        /// <summary>
        /// 遥控器点击http键
        /// </summary>
        HttpRequest,
        /// <summary>
        /// Unknown is pinned at 99, well past the three request kinds (0 to 2), so new request
        /// kinds can be appended without colliding with it.
        /// </summary>
        Unknown = 99
    }

    /// <summary>
    /// 历史记录媒体
    /// </summary>
    internal enum MediaControlType
    {
        /// <summary>
        /// setMedia covers both creating and resuming playback, and clearMedia covers both
        /// destroying and pausing, so a VideoControlCallback handler cannot tell those cases apart
        /// from this value alone.
        /// </summary>
        setMedia, //创建视频、自动/手动播放视频
        clearMedia, //销毁视频、暂停视频
    }

    /// <summary>
    /// VideoControl save播放状态变化通知
    /// </summary>
    internal delegate void VideoControlCallback(MediaControlType mediaControl, bool audioOnly);

    /// <summary>
    /// 视频源变化通知
    /// </summary>
    internal delegate void HomeVideoSourceStateChanged(HomeVideoSourceState sourceState);

    /// <summary>
    /// 画中画视频源变化通知
    /// </summary>
    internal delegate void HomeVideoPIGStateChanged();
}
