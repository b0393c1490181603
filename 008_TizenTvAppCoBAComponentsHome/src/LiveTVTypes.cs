using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.ContextAware;
using Tizen.TV.Service.CoBA.Core.Manager;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// The source a Live TV tile's instance id names (s/livetv@RF, @TVPLUS, @AV1, @COMP1, @HDMI1, @RVU, @TVKEYid).
    /// </summary>
    public enum ParamSource
    {
        Unknown,
        RF,
        TVPlus,
        AV,
        COMP,
        HDMI,
        RVU,
        TVKey,
    }

    /// <summary>
    /// Why a default PIG channel is listed; its name is the second part of a default PIG's instance id.
    /// </summary>
    public enum ParamDefChType
    {
        Default,
        Recent,
        MostWatched,
    }

    /// <summary>
    /// Whether a PIG tile shows an app or a source.
    /// </summary>
    public enum PIGDataType
    {
        Source,
        App,
    }

    /// <summary>
    /// What selecting a PIG tile does; its name goes into the tile's UI data (action_type).
    /// </summary>
    public enum ActionType
    {
        Unknown,
        LivetvRequest,
        TunnerRequest,
        MbrRequest,
        HttpRequest,
        AppDeeplink,
    }

    /// <summary>
    /// Why the On Now row is being updated.
    /// </summary>
    public enum OnNowUpdateReason
    {
        None,
        TVPlusPreviewUpdate,
    }

    /// <summary>
    /// The feature config's recent app policy (eden.recent_app_default_policy); no file gives its numbers.
    /// </summary>
    public enum RecentAppPolicy
    {
        NoRecentApp,
    }

    /// <summary>A channel's manual lock changed.</summary>
    public delegate void ChannelLockUpdate();

    /// <summary>The current channel changed to the service id given.</summary>
    public delegate void CurrentChannelChanged(string serviceID);

    /// <summary>A KPI event of an On Now tile.</summary>
    public delegate void OnNowKPIEventReceived(OnNowKPIEventArgs args);

    /// <summary>A source's context-aware channel cache was read anew.</summary>
    public delegate void OnContextAwareCacheUpdated(SourceType source, List<ContextAwareChannel> newCache);

    /// <summary>Hears the broadband (SLive) channel events of SLiveManager.</summary>
    public interface ISLiveEventListener
    {
        void OnSLiveEvent(SLiveEventArgs eventArgs);
    }

    /// <summary>Hears the context-aware channel events of ContextAwareChManager for a source.</summary>
    public interface IContextAwareEventListener
    {
        void OnContextAwareEvent(ContextAwareEventType eventType, SourceType source);
    }

    /// <summary>
    /// The TV's hotel mode setting (059's TV_INT_HOTEL_MODE); no file gives its numbers (only the general TV is named).
    /// </summary>
    public enum HotelMode
    {
        HotelModeGenerlTV,
    }

    /// <summary>The broadcast service's signals of the context-aware service.</summary>
    public static class ContextAwareExtensions
    {
        public const SignalType StatusReady = SignalType.ContextAwareStatusReady;
    }
}
