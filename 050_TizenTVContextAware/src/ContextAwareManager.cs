/*
 * Exposes the home-side context-aware calls as static members that each forward to
 * ContextAwareImpl.Instance, the same target ContextAwareAPI uses.
 */
using System;

namespace Tizen.TV.ContextAware
{
    /// <summary>
    /// The context-aware service for the home: start and stop, the preferred channel list of a source and model,
    /// channel removal, channel change events and the first-screen action.
    /// </summary>
    public static class ContextAwareManager
    {
        public static bool InitService()
        {
            return ContextAwareImpl.Instance.InitService();
        }

        public static bool FiniService()
        {
            return ContextAwareImpl.Instance.FiniService();
        }

        public static bool SetSourceAndModel(ContextAwareSrcType srcType, ContextAwareModelType modelType)
        {
            return ContextAwareImpl.Instance.SetSourceAndModel(srcType, modelType);
        }

        /// <summary>
        /// elementSize is ref, so the caller's value reaches ContextAwareImpl and whatever it
        /// writes comes back. channelList is out and is always assigned on a normal return.
        /// </summary>
        public static bool GetChannelList(out string channelList, ref int elementSize)
        {
            return ContextAwareImpl.Instance.GetChannelList(out channelList, ref elementSize);
        }

        /// <summary>
        /// Returns nothing, so the caller learns nothing here about whether a channel was removed.
        /// </summary>
        public static void RemoveChannelFromListWithServiceID(int major, int minor, string serviceID, ContextAwareSrcExtType srcExtType)
        {
            ContextAwareImpl.Instance.RemoveChannelFromListWithServiceID(major, minor, serviceID, srcExtType);
        }

        public static void SetFirstscreenAction(string componentId, string jsonData)
        {
            ContextAwareImpl.Instance.SetFirstscreenAction(componentId, jsonData);
        }

        public static event EventHandler<ChannelChangedEventArgs> ChannelChanged
        {
            // No handler is kept here. Removal must pass a delegate equal to the one added, or the
            // handler stays subscribed on ContextAwareImpl.Instance.
            add { ContextAwareImpl.Instance.ChannelChanged += value; }
            remove { ContextAwareImpl.Instance.ChannelChanged -= value; }
        }
    }
}
