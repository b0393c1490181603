// Stand-in for the TV's conditional-access library (Tizen.TV.Security.CA.SignalSubscriber): subscriptions are kept;
// no operator module here sends a signal. No file gives the numbers of SignalType (declared in the callers' order).
using System;
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Security.CA
{
    public class SignalSubscriber
    {
        public enum SignalType
        {
            OP_TV,
            OP_APP_UPDATE,
        }

        public delegate int SignalCallback(SignalType signalType, Profile profile, ushort screenId, SignalData signalData, IntPtr userData);

        private readonly SignalCallback callback;
        private readonly List<SignalType> subscribed = new List<SignalType>();

        internal SignalSubscriber(SignalCallback callback)
        {
            this.callback = callback;
        }

        public int Subscribe(SignalType signalType, IntPtr userData, Profile profile, ushort screenId)
        {
            lock (subscribed) subscribed.Add(signalType);
            return 0;
        }
    }
}
