namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    using global::System;
    using Tizen.TV.Broadcast.TVService.Core;
    using Tizen.TV.Broadcast.TVService.Types;

    internal partial class SignalSubscriber
    {
        /// <summary>
        /// A signal from the service. The message id is the signal type its match rule was added with; the message
        /// holds the profile, the screen id and the signal's data. It reaches the callback with the user data of its
        /// subscription; a signal nobody here subscribed to is dropped.
        /// </summary>
        private static unsafe void OnSignalCallback(int messageid, IntPtr data)
        {
            int profile = 0;
            int screen = 0;
            SignalData signalData = new SignalData();

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&profile, profile.GetType()));
            helper.PushOut(new ValueWrapper(&screen, screen.GetType()));
            helper.PushOut(new ValueWrapper(&signalData, signalData.GetType()));
            helper.Load(new MessageBuffer(data));
            helper.Destroy();

            SignalType type = (SignalType)messageid;
            object userData;
            lock (looker)
            {
                if (!UserDataMap.TryGetValue(new SignalKey(type, (Profile)profile, (UInt16)screen), out userData))
                {
                    Logger.Debug("no subscription for signal type=" + type);
                    return;
                }
            }

            Logger.Debug("signal type=" + type);
            SignalCallbackObject callback = m_callbackobj;
            if (callback != null)
            {
                callback(type, (Profile)profile, (UInt16)screen, signalData, userData);
            }
        }
    }
}
