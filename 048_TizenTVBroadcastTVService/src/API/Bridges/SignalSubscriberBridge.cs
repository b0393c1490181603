/*
 * Keeps the process-wide set of signal subscriptions to the TV service and routes incoming signal
 * messages to one registered callback object. Subscriptions are keyed by signal type, profile and
 * screen in a sorted map guarded by a static lock. Subscribing adds a match rule on the shared
 * connection and stores the caller's user data; unsubscribing removes both. All state is static,
 * so InitTVSConnection must run before Instance() first builds the singleton and before
 * SetCallback, since both use the connection.
 */
namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    using global::System;
    using global::System.Collections.Generic;
    using Tizen.TV.Broadcast.TVService.API.Interface;
    using Tizen.TV.Broadcast.TVService.Types;
    using Tizen.TV.Broadcast.TVService.Core;

    internal partial class SignalSubscriber : ISignalSubscriber
    {
        internal enum FunctionCode
        {
            Subscribe = 0,
            Unsubscribe,
        }

        /// <summary>
        /// Orders keys by type, then profile, then screen, and SortedDictionary uses this order to
        /// find entries. Two keys with the same three values compare as 0 and are therefore the
        /// same entry; for example, (t, Main, 0) against (t, Main, 1) gives -1. There is no Equals
        /// or == override, so lookups in the map depend only on CompareTo.
        /// </summary>
        private class SignalKey : IComparable
        {
            SignalType type;
            Profile profile;
            UInt16 screen;

            public SignalKey(SignalType t, Profile p, UInt16 s)
            {
                type = t;
                profile = p;
                screen = s;
            }

            /// <summary>
            /// Defaults to Profile.Main and screen 0, the same values the one-argument Subscribe
            /// and Unsubscribe use.
            /// </summary>
            public SignalKey(SignalType t)
            {
                type = t;
                profile = Profile.Main;
                screen = 0;
            }

            public int CompareTo(object obj)
            {
                if (type > ((SignalKey)obj).type)
                    return 1;
                else if (type == ((SignalKey)obj).type)
                {
                    if (profile > ((SignalKey)obj).profile)
                        return 1;
                    else if(profile == ((SignalKey)obj).profile)
                    {
                        if (screen > ((SignalKey)obj).screen)
                            return 1;
                        else if (screen == ((SignalKey)obj).screen)
                            return 0;
                        else
                            return -1;
                    }
                    else
                        return -1;
                }
                else
                    return -1;
            }

            /// <summary>
            /// The operators repeat the CompareTo order field by field and return false when all
            /// three fields are equal.
            /// </summary>
            public static bool operator <(SignalKey key1, SignalKey key2)
            {
                if (key1.type != key2.type)
                    return key1.type < key2.type;
                else if (key1.profile != key2.profile)
                    return key1.profile < key2.profile;
                else if (key1.screen != key2.screen)
                    return key1.screen < key2.screen;
                else
                    return false;
            }

            public static bool operator >(SignalKey key1, SignalKey key2)
            {
                if (key1.type != key2.type)
                    return key1.type > key2.type;
                else if (key1.profile != key2.profile)
                    return key1.profile > key2.profile;
                else if (key1.screen != key2.screen)
                    return key1.screen > key2.screen;
                else
                    return false;
            }
        }
        private class Nested
        {
            internal static readonly SignalSubscriber instance = new SignalSubscriber();
        }

        /// <summary>
        /// Serialises Subscribe and Unsubscribe so the map check, the match-rule call and the map
        /// update happen as one step.
        /// </summary>
        private static object looker = new object();
        private static SortedDictionary<SignalKey, object> UserDataMap = new SortedDictionary<SignalKey, object>();

        private static TVServiceAPIConnection tvsConnection;
        private static SignalCallbackObject m_callbackobj = null;
        private static IPCCallbackFunction CallbackFunction = null;

        private string interfaceName = "com.quavilor.ISignalSubscriber";

        /// <summary>
        /// Reads the static tvsConnection, so a null connection here throws during the singleton's
        /// initialisation.
        /// </summary>
        protected SignalSubscriber()
        {
            tvsConnection.WaitForCreateInterface (interfaceName);

            Logger.Debug("SignalSubscriber -> interface ready");
        }

        public static void InitTVSConnection(TVServiceAPIConnection pTVSConnection)
        {
            Logger.Debug("[BEGIN]");
            tvsConnection = pTVSConnection;
            Logger.Debug("[END]");

            return;
        }

        public static SignalSubscriber Instance ()
        {
            return Nested.instance;
        }


        /// <summary>
        /// Removing any earlier registration first means at most one delegate from this class is
        /// set for signal messages. The delegate is kept in a static field as well as being passed
        /// to the connection.
        /// </summary>
        public static void SetCallback(SignalCallbackObject callbackobj)
        {
            UnsetCallback();

            m_callbackobj = callbackobj;

            CallbackFunction = new IPCCallbackFunction(OnSignalCallback);
            Logger.Info("CallbackFunctionn=" + CallbackFunction);

            tvsConnection.SetCallbackFunction(EIPCMessageType.IPC_MESSAGE_SIGNAL, CallbackFunction);
        }

        public static void UnsetCallback()
        {
            Logger.Info("Unset CallbackFunction ");
            // Does nothing before the first SetCallback. After that, it unregisters the stored
            // delegate but leaves CallbackFunction and m_callbackobj set.
            if (CallbackFunction != null)
            {
                tvsConnection.UnsetCallbackFunction(EIPCMessageType.IPC_MESSAGE_SIGNAL, CallbackFunction);
            }
        }

        public int Subscribe(SignalType type, Object pUserData, Profile profileid, UInt16 screenid)
        {
            lock (looker)
            {
                object tempObj;
                SignalKey key = new SignalKey(type, profileid, screenid);
                // Repeating a subscription with the same type, profile and screen returns 0, keeps
                // the first user data and adds no second match rule.
                if (UserDataMap.TryGetValue(key, out tempObj))
                {
                    Logger.Debug("object Subscribe Exist type=" + type);
                    return 0;
                }

                // The user data is stored only after the match rule is accepted, so a failed
                // AddMatchRule leaves the map unchanged. 1 is returned only for a new
                // subscription.
                if (tvsConnection.AddMatchRule (EIPCMessageType.IPC_MESSAGE_SIGNAL, (int)type,
                        new TVSHandle(profileid, screenid)) == false)
                {
                    Logger.Debug("AddMatchRule false");
                    return 0;
                }

                UserDataMap[key] = pUserData;
            }

            Logger.Debug("object Subscribe type=" + type);
            return 1;
        }

        /// <summary>
        /// Uses a fresh Object as user data with Profile.Main and screen 0. It therefore pairs only
        /// with the one-argument Unsubscribe or an explicit (Main, 0) call.
        /// </summary>
        public int Subscribe(SignalType type)
        {
            return Subscribe(type, new Object(), Profile.Main, 0);
        }

        public int Unsubscribe(SignalType type, Profile profileid, UInt16 screenid)
        {
            lock (looker)
            {
                SignalKey key = new SignalKey(type, profileid, screenid);
                // The entry is removed before the match rule, so when RemoveMatchRule returns
                // false the method reports 0 with the key already gone from the map.
                if (!UserDataMap.Remove(key))
                {
                    Logger.Debug("object for Unsubscribe does not exist, type=" + type);
                    return 0;
                }

                if (tvsConnection.RemoveMatchRule (EIPCMessageType.IPC_MESSAGE_SIGNAL, (int)type,
                        new TVSHandle(profileid, screenid)) == false)
                {
                    Logger.Debug("RemoveMatchRule false");
                    return 0;
                }
            }

            Logger.Debug("object Unsubscribe type=" + type);
            return 1;
        }

        public int Unsubscribe(SignalType type)
        {
            return Unsubscribe(type, Profile.Main, 0);
        }
    }
}
