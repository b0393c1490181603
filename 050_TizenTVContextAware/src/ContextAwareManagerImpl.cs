using System;
using System.Collections.Generic;

using Tizen.TV.System;

namespace Tizen.TV.ContextAware
{
    /// <summary>
    /// This class provides functions of the ContextAware provider defined as follows.
    /// <list type="Bullet">
    /// <item>
    /// Initialization/Finalization
    /// </item>
    /// <item>
    /// Source/Model
    /// </item>
    /// <item>
    /// Data/Image/Graphics
    /// </item>
    /// <item>
    /// Data/Media/AV
    /// </item>
    /// <item>
    /// Device/Hardware
    /// </item>
    /// <item>
    /// Device/Location
    /// </item>
    /// <item>
    /// Device/Network
    /// </item>
    /// <item>
    /// Firstscreen
    /// </item>
    /// </list>
    /// </summary>
    /// <since_tizen> 4 </since_tizen>
    internal class ContextAwareImpl
    {
        /// <summary>
        /// Log tag
        /// </summary>
        /// <since_tizen> 4 </since_tizen>
        private const string LOG_TAG = "CS_CAF";
        /// <summary>
        /// Set only in the constructor. It gates nearly every member that talks to the bridge.
        /// </summary>
        private bool isServiceEnabled = false;
        /// <summary>
        /// Holds the delegate handed to the native channel callback so it stays referenced for as
        /// long as the native side may call it. A delegate passed only as a local could be
        /// collected while still registered.
        /// </summary>
        private Interop.BridgeAPI.ChannelChangedCallback _channelChangedCallback;

        /// <summary>
        /// Shared by all request calls. GenerateSeqId keeps it in the range 1 to int.MaxValue.
        /// </summary>
        private static int reqId = 0;
        private static string service_fms_key = "com.quavilor/featureconf/contextaware.service_enable";
        /// <summary>
        /// Static and shared by every subscriber. Each entry pairs the caller's callback with the
        /// bridge delegate that was registered for it.
        /// </summary>
        private static List<ContextAwareCallbackArgs> m_CallbackList = new List<ContextAwareCallbackArgs>();
        /// <summary>
        /// Pending one-shot requests. An entry is added only when the bridge accepts the request,
        /// and it is removed when its answer arrives.
        /// </summary>
        private static List<ContextAwareRequestCallbackArgs> m_RequestCallbackList = new List<ContextAwareRequestCallbackArgs>();

        /// <summary>
        /// The enabled flag is read once here and never refreshed, so every later call sees the
        /// feature setting as it was when the single instance was first built.
        /// </summary>
        private ContextAwareImpl()
        {
            // Nearly every operation below throws NotImplementedException while this is false, so
            // callers must check GetServiceEnabled before calling anything else.
            isServiceEnabled = CheckServiceEnabled();
        }

        /// <summary>
        /// If handlers are still attached when the instance is collected, the native channel
        /// callback is unregistered here. Note that this path throws when the service is disabled.
        /// </summary>
        ~ContextAwareImpl()
        {
            if (_channelChanged != null)
            {
                UnRegisterChannelChangeEvent();
            }
        }

        public bool GetServiceEnabled()
        {
            return isServiceEnabled;
        }

        /// <summary>
        /// Reads the feature switch from the custom system-info key. The result is cached in
        /// isServiceEnabled by the constructor.
        /// </summary>
        internal bool CheckServiceEnabled()
        {
            return Tizen.TV.System.Config.system_info.GetCustomBoolean(service_fms_key);
        }

        /// <summary>
        /// Initialize ContextAware Interface
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        internal bool InitService()
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            // The callback lists are static. Clearing them on init drops subscriptions and pending
            // requests from an earlier session, so their callbacks are never dispatched again.
            if (m_CallbackList.Count > 0)
            {
                m_CallbackList.Clear();
            }

            if (m_RequestCallbackList.Count > 0)
            {
                m_RequestCallbackList.Clear();
            }
            // The local lists are already empty before the bridge is asked to start. The returned
            // value is the bridge's own result.
            return Interop.BridgeAPI.CS_InitService();
        }

        /// <summary>
        /// Finalize ContextAware Interface
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        internal bool FiniService()
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            // Entries are dropped here even if the bridge fails to finalize. After this call no
            // stored callback can be matched.
            if (m_CallbackList.Count > 0)
            {
                m_CallbackList.Clear();
            }

            if (m_RequestCallbackList.Count > 0)
            {
                m_RequestCallbackList.Clear();
            }
            return Interop.BridgeAPI.CS_FiniService();
        }

        /// <summary>
        /// Function to Set source and model.
        /// The source and the model would be applied in shareRuntime DB. <br/>
        /// </summary>
        /// <param name="srcType">The Source Type. Detailed definition of parameter, see the ContextAwareSrcType</param>
        /// <param name="modelType">The Model Type. Detailed definition of parameter, see the ContextAwareModelType</ param> <br/>
        /// <returns> true on success, otherwise false. </returns>
        /// <since_tizen> 3 </since_tizen>
        internal bool SetSourceAndModel(ContextAwareSrcType srcType, ContextAwareModelType modelType)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            return Interop.BridgeAPI.CS_SetSourceAndModel(srcType, modelType);
        }

        /// <summary>
        /// Function to Get source and model.
        /// The source and the model would be got from the shareRuntime DB. <br/>
        /// </summary>
        /// <param name="srcType">In : Source Type, out : The source type from DB. Detailed definition of parameter, see ContextAwareSrcType</param>
        /// <param name="modelType">In : Model Type, out : The model type from DB. Detailed definition of parameter, see the ContextAwareModelType</ param> <br/>
        /// <returns> true on success, otherwise false. </returns>
        /// <since_tizen> 3 </since_tizen>
        internal bool GetSourceAndModel(ref ContextAwareSrcType srcType, ref ContextAwareModelType modelType)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            return Interop.BridgeAPI.CS_GetSourceAndModel(ref srcType, ref modelType);
        }

        /// <summary>
        /// Get Channel List information from CAF DB. <br/>
        /// <param name="channelList">The channel list.</ param>
        /// </summary>
        /// <returns> true on success, otherwise false. </returns>
        /// <since_tizen> 3 </since_tizen>
        internal bool GetChannelList(out string channelList, ref int elementSize)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            // The bridge fills elementSize through the ref. The string it returns is passed on
            // unchanged.
            string szChannelList = Interop.BridgeAPI.CS_GetChannelList(ref elementSize);
            // A null, empty or whitespace-only answer is treated as failure. Because of this, the
            // method only ever returns true, and failure is reported as an exception.
            if (String.IsNullOrWhiteSpace(szChannelList))
            {
                throw new InvalidOperationException("error! get most watched channel lists");
            }

            channelList = szChannelList;
            return true;
        }

        /// <summary>
        /// Get the current channel info CAF DB. <br/>
        /// <param name="channelInfo">The channel info.</ param>
        /// </summary>
        /// <returns> true on success, otherwise false. </returns>
        /// <since_tizen> 3 </since_tizen>
        internal bool GetCurrentChannelInfo(out string channelInfo)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            // Same rule as GetChannelList. A blank answer throws, so a normal return always
            // carries a non-blank string.
            string szCurChannelInfo = Interop.BridgeAPI.CS_GetCurrentChannelInfo();
            if (String.IsNullOrWhiteSpace(szCurChannelInfo))
            {
                throw new InvalidOperationException("error! get the current channel info");
            }

            channelInfo = szCurChannelInfo;
            return true;
        }

        /// <summary>
        /// Remove a channel in the MWL <br/>
        /// <param name="major">The channel major.</ param>
        /// <param name="minor">The channel minor.</ param>
        /// <param name="srcExtType">The src ext type.</ param>
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        internal void RemoveChannelFromList(int major, int minor, ContextAwareSrcExtType srcExtType)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            bool removeState = false;

            // A false from the bridge becomes an InvalidOperationException. Callers get no bool
            // back.
            removeState = Interop.BridgeAPI.CS_RemoveChannelFromList(major, minor, srcExtType);

            if (!removeState)
                throw new InvalidOperationException("Failed RemoveChannelFromList");
        }


        /// <summary>
        /// Remove a channel in the MWL <br/>
        /// <param name="major">The channel major.</ param>
        /// <param name="minor">The channel minor.</ param>
        /// <param name="serviceID">The service id.</ param>
        /// <param name="srcExtType">The src ext type.</ param>
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        internal void RemoveChannelFromListWithServiceID(int major, int minor, String serviceID, ContextAwareSrcExtType srcExtType)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            bool removeState = false;

            // Same contract as RemoveChannelFromList, with the service ID added to identify the
            // channel.
            removeState = Interop.BridgeAPI.CS_RemoveChannelFromListWithServiceID(major, minor, serviceID,srcExtType);

            if (!removeState)
                throw new InvalidOperationException("Failed RemoveChannelFromList");
        }

        /// <summary>
        /// Function to Register of Channel Change Event. <br/>
        /// The registered callback would be called and deliver the channel info when the user select a channel from TV interface like 'CH/LIST'. <br/>
        /// </summary>
        /// <returns> true on success, otherwise false. </returns>
        /// <since_tizen> 3 </since_tizen>
        private bool RegisterChannelChangeEvent()
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }
            // The delegate is kept in a field rather than a local so that the native side never
            // holds a collected delegate.
            _channelChangedCallback = 
                (ContextAwareEventType EventType, string EventData, int EventSize, IntPtr UserData) =>
            {
                // Handlers are read at the time each native event arrives, so handlers added later
                // also receive it. The sender is always null.
                if (_channelChanged != null)
                {
                    _channelChanged(null, new ChannelChangedEventArgs(EventType, EventData, EventSize));
                }
            };
            // UserData is not used by the lambda, so zero is passed.
            return Interop.BridgeAPI.CS_RegisterChannelCallback(_channelChangedCallback, IntPtr.Zero);
        }

        /// <summary>
        /// Function to UnRegister of Channel Change Event. <br/>
        /// </summary>
        /// <returns> true on success, otherwise false. </returns>
        /// <since_tizen> 3 </since_tizen>
        private bool UnRegisterChannelChangeEvent()
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }
            // Unregistration takes no delegate. It removes whatever channel callback the bridge
            // holds for this process.
            return Interop.BridgeAPI.CS_UnRegisterChannelCallback();
        }

        /// <summary>
        /// Function to Set Firstscreen card action
        /// </summary>
        /// <param name="componentId">Specific Destination of Component Callback Action. Detailed definition of parameter, see the ContentFirstscreenID</param>
        /// <param name="jsonData">JSON type string. It includes that component set data</ param> <br/>
        /// <since_tizen> 3 </since_tizen>
        internal void SetFirstscreenAction(string componentId, string jsonData)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            // The bridge result is not checked. This call reports nothing back to the caller.
            Interop.BridgeAPI.CS_SetFirstscreenAction(componentId, jsonData);
        }

        /// <summary>
        /// Get Voice guide list information from CAF DB. <br/>
        /// </summary>
        /// <returns> The voice guide list as Json string. </returns>
        /// <since_tizen> 3 </since_tizen>
        internal String GetVoiceGuideRecommandList()
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            // This is a fixed subject read with an empty JSON object as input. A blank answer
            // throws instead of being returned.
            string subjectId = "R/VoiceGuide/RecommandList";

            string inputJson = "{}";
            string result = Interop.BridgeAPI.CS_ContextAware_Read(subjectId, inputJson);
            if (String.IsNullOrWhiteSpace(result))
            {
                throw new InvalidOperationException("error! get voice recommand list");
            }
            return result;
        }

        /// <summary>
        ///  A Interface to write the Json payload to shareRuntime DB. (Synchronous Version). <br/>
        ///  The application selects a hint item and writes the payload to runtime DB. <br/>
        /// </summary>
        /// <param name="inputJson">The Json payload</param>
        /// <returns> true Return true on success, otherwise return false. </returns>
        /// <since_tizen> 3 </since_tizen>
        internal bool WriteItemList(string inputJson)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }
            return Interop.BridgeAPI.CS_WriteItemList(inputJson);
        }

        /// <summary>
        /// Requests the service provider to reset its data. <br/>
        /// </summary>
        /// <since_tizen> 3 </since_tizen>
        internal void ResetData()
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }
            // The write is fire-and-forget. The bridge result is ignored.
            String subjectId = "W/ContextAware/ResetData";

            string inputJson = "{}";
            Interop.BridgeAPI.CS_ContextAware_Write(subjectId, inputJson);
        }


        /*
        * A Function process the reading of data describe to subject and inputJson.<br/>
        *
        * The function can process the reading after parsing the information. The reading process should be sync.
        */

        /// <summary>
        /// Function to read data from ContextAware service
        /// </summary>
        /// <param name="subjectId">Subject name defined as follows. </param>
        /// <returns>Json payload.</returns>
        ///
        /// <since_tizen> 3 </since_tizen>
        internal string Read(String subjectId)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }
            // This overload always sends an empty JSON object as input. The bridge answer,
            // including null, is returned as is.
            string inputJson = "{}";
            return Interop.BridgeAPI.CS_ContextAware_Read(subjectId, inputJson);
        }

        /// <summary>
        /// Function to read data from ContextAware service
        /// </summary>
        /// <param name="subjectId">Subject name defined as follows. </param>
        /// <param name="inputJson"> Input Json payload.</param>
        ///
        /// <returns> Json string on success, otherwise NULL. </returns>
        /// <since_tizen> 3 </since_tizen>
        internal string Read(String subjectId, String inputJson)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }
            return Interop.BridgeAPI.CS_ContextAware_Read(subjectId, inputJson);
        }

        /// <summary>
        /// Function to write data to ContextAware service
        /// </summary>
        /// <param name="subjectId">Subject name defined as follows. </param>
        /// <param name="inputJson"> Input Json payload.</param>
        ///
        /// <returns> true on success, otherwise false. </returns>
        /// <since_tizen> 3 </since_tizen>
        internal bool Write(String subjectId, String inputJson)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            // The bridge result is ignored, so this always returns true when the service is
            // enabled.
            Interop.BridgeAPI.CS_ContextAware_Write(subjectId, inputJson);
            return true;
        }

        /// <summary>
        /// Produces request ids starting at 1. In the default unchecked context, incrementing
        /// int.MaxValue (2147483647) wraps to -2147483648. That negative value is caught here and
        /// reset to 1, so zero and negative ids are never handed out. Example: 2147483646 gives
        /// 2147483647, and the next call gives 1.
        /// </summary>
        internal int GenerateSeqId()
        {
            // The increment and the check are not locked. Concurrent callers could read the same
            // id.
            if ((++reqId) < 0)
            {
                reqId = 1;
            }

            return reqId;
        }

        /// <summary>
        /// Function to request data from ContextAware service
        /// </summary>
        /// <param name="subjectId">Subject name defined as follows. </param>
        /// <param name="objCallback">ContextAware callback.</param>
        /// <param name="pData">Application data.</param>
        ///
        /// <returns> true on success, otherwise false. </returns>
        /// <since_tizen> 5.5 </since_tizen>
        internal bool Request(String subjectId, RequestCallbackObject objCallback, IntPtr pData)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            // A new delegate is made for each request and stored in the list entry below. This
            // keeps it referenced until the answer arrives and the entry is removed.
            Interop.BridgeAPI.RequestCallback serviceCallback = new Interop.BridgeAPI.RequestCallback(OnRequestCallback);
            Log.Info(LOG_TAG, "Input Subject : " + subjectId);
            // This overload always sends this fixed payload. Use the other overload to send a
            // caller-chosen input.
            string inputJson = "{\"DataSize\" : 10}";

            int requestId = GenerateSeqId();
            // The numeric id is passed as the native user-data pointer rather than pData.
            // OnRequestCallback uses this value to find the pending entry, then hands the caller
            // their own pData.
            IntPtr pRequestId = new IntPtr(requestId);

            // The entry is added only after the bridge accepts. An answer delivered during this
            // call, before Add runs, would find no entry.
            bool ret = Interop.BridgeAPI.CS_ContextAware_Request(subjectId, inputJson, serviceCallback, pRequestId);

            if (ret)
            {
                // The caller's pData is kept here, not sent to the bridge, so any pointer value
                // can be used as pData.
                m_RequestCallbackList.Add(new ContextAwareRequestCallbackArgs(objCallback, serviceCallback, subjectId, pData, pRequestId));
            }
            else
            {
                Log.Info(LOG_TAG, "[Request]" + ret.ToString() + "API call failed. Request not registered");
            }

            return ret;
        }

        /// <summary>
        /// Function to request data from ContextAware service(Async Version)
        /// </summary>
        /// <param name="subjectId">Subject name defined as follows. </param>
        /// <param name="inputJson"> Input Json payload.</param>
        /// <param name="objCallback">ContextAware callback.</param>
        /// <param name="pData">Application data.</param>
        ///
        /// <returns> true on success, otherwise false. </returns>
        /// <since_tizen> 5.5 </since_tizen>
        internal bool Request(String subjectId, String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            // Same flow as the fixed-payload overload, but the caller supplies the input JSON.
            Interop.BridgeAPI.RequestCallback serviceCallback = new Interop.BridgeAPI.RequestCallback(OnRequestCallback);
            Log.Info(LOG_TAG, "Input JSON : " + inputJson);
            Log.Info(LOG_TAG, "Input Subject : " + subjectId);

            int requestId = GenerateSeqId();
            // The id, not pData, travels through the bridge and is matched in OnRequestCallback.
            IntPtr pRequestId = new IntPtr(requestId);

            bool ret = Interop.BridgeAPI.CS_ContextAware_Request(subjectId, inputJson, serviceCallback, pRequestId);

            if (ret)
            {
                m_RequestCallbackList.Add(new ContextAwareRequestCallbackArgs(objCallback, serviceCallback, subjectId, pData, pRequestId));
            }
            else
            {
                Log.Info(LOG_TAG, "[Request]" + ret.ToString() + "API call failed. Request not registered");
            }

            return ret;
        }

        /*
        * A Function to subscribe the subject from the context-aware service for the particular callback.<br/>
        *
        * You can subscribe any subject among the meta subject by using this function. When the information of the subject is
        * changed, the callback will be called.<br/>
        *
        * If the application no longer need to subscribe subject request duplicated, please detail with Unsubscribe.<br/>
        *
         */
        /// <summary>
        /// Function to subsrice subject from ContextAware Service.
        /// </summary>
        /// <param name="subjectId">Subject name defined as follows. </param>
        /// <param name="objCallback">Callback object to inform the subscribed information</param>
        /// <param name="pData">Data to send to a callback.</param>
        ///
        /// <returns> true on success, otherwise false. </returns>
        internal bool Subscribe(String subjectId, SubscribeCallbackObject objCallback, IntPtr pData)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            // Subscriptions are unique per subject, callback and pData together. The same callback
            // may be subscribed to one subject with different pData values.
            for(int i = 0 ; i < m_CallbackList.Count; ++i)
            {
                        
                if( m_CallbackList[i].APICallback == objCallback
                     && m_CallbackList[i].Subject ==  subjectId
                     && m_CallbackList[i].UserData == pData )
                {
                    Log.Error(LOG_TAG, "[Subscribe] Duplicated Subject and Callback" + subjectId);
                    return false;
                }
            }

            // The service delegate is stored in the list. This keeps it referenced, and lets
            // Unsubscribe pass the exact same delegate back to the bridge.
            Interop.BridgeAPI.SubscribeCallback serviceCallback = new Interop.BridgeAPI.SubscribeCallback(
                (String Subject, String EventData, IntPtr UserData) => objCallback(Subject, EventData, UserData));
            // The entry is added before the bridge is asked and stays even when the bridge returns
            // false. A repeat call with the same triple is then reported as a duplicate.
            m_CallbackList.Add(new ContextAwareCallbackArgs(objCallback, serviceCallback, subjectId, pData));
            Log.Info(LOG_TAG, "Success to subscribe" + subjectId);
            // Unlike requests, pData goes straight to the bridge here and comes back as UserData
            // in the service callback, which calls only this subscriber's callback.
            return Interop.BridgeAPI.CS_ContextAware_Subscribe(subjectId, serviceCallback, pData);
        }

        /*
        * A Function to unsubscribe the subscribed subject from the context-aware service.<br/>
        *
        * When you no longer need to get the subject result continuously, Please call this function to unsubscribe.<br/>
        *
        */
        /// <summary>
        /// A Function to unsubscribe the subscribed subject from the context-aware service.<br/>
        /// When you no longer need to get the subject result continuously, Please call this function to unsubscribe.<br/>
        /// </summary>
        /// <param name="subjectId">Subject name defined as follows. </ param>
        /// <returns> true on success, otherwise false. </returns>
        /// <since_tizen> 4 </since_tizen>
        internal bool Unsubscribe(String subjectId, SubscribeCallbackObject objCallback, IntPtr pData)
        {
            if (!isServiceEnabled)
            {
                throw new NotImplementedException();
            }

            // The match uses the same triple as Subscribe. Only the first matching entry is
            // removed.
            for (int i = 0; i < m_CallbackList.Count; ++i)
            {
                if (m_CallbackList[i].APICallback == objCallback
                    && m_CallbackList[i].Subject == subjectId
                    && m_CallbackList[i].UserData == pData)
                {
                    // The stored service delegate is passed, not a new one, so the bridge can
                    // identify the registration it made at subscribe time.
                    bool result = Interop.BridgeAPI.CS_ContextAware_Unsubscribe(subjectId, m_CallbackList[i].ServiceCallback, pData);
                    // The local entry is removed whatever the bridge returned. Its result is only
                    // passed on to the caller.
                    m_CallbackList.RemoveAt(i);
                    Log.Info(LOG_TAG, "Success to unsubscribe Subject and Callback" + subjectId);

                    return result;
                }
            }

            // Reached when no entry matches the triple. The bridge is not called in this case.
            Log.Error(LOG_TAG, "Unsubscribe fail, because cannot fine subject and callback");
            return false;
        }

        /// <summary>
        /// A Function to read the Pref/Channel/List
        /// </summary>
        internal string ReadPrefChannelList(String inputJson)
        {
            return Read("Pref/Channel/List", inputJson);
        }

        /// <summary>
        /// A Function to request the Pref/Channel/List
        /// </summary>
        internal bool RequestPrefChannelList(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Pref/Channel/List", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to subscribe the Pref/Channel/List
        /// </summary>
        internal bool SubscribePrefChannelList(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Subscribe("Pref/Channel/List", objCallback, pData);
        }

        /// <summary>
        /// A Function to unsubscribe the Pref/Channel/List
        /// </summary>
        internal bool UnsubscribePrefChannelList(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Unsubscribe("Pref/Channel/List", objCallback, pData);
        }

        /// <summary>
        /// A Function to read the Pref/Channel/List/CurrentSource
        /// </summary>
        internal string ReadPrefChannelListByCurrentSource(String inputJson)
        {
            return Read("Pref/Channel/List/CurrentSource", inputJson);
        }

        /// <summary>
        /// A Function to request the Pref/Channel/List/CurrentSource
        /// </summary>
        internal bool RequestPrefChannelListByCurrentSource(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Pref/Channel/List/CurrentSource", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to read the Pref/Channel/List/CurrentSource/MRU
        /// </summary>
        internal string ReadPrefChannelListByCurrentSourceMRU(String inputJson)
        {
            return Read("Pref/Channel/List/CurrentSource/MRU", inputJson);
        }

        /// <summary>
        /// A Function to request the Pref/Channel/List/CurrentSource/MRU
        /// </summary>
        internal bool RequestPrefChannelListByCurrentSourceMRU(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Pref/Channel/List/CurrentSource/MRU", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to read the Pref/Channel/List/WeekTimeTable
        /// </summary>
        internal string ReadPrefChannelListWeekTimeTable(String inputJson)
        {
            return Read("Pref/Channel/List/WeekTimeTable", inputJson);
        }

        /// <summary>
        /// A Function to request the Pref/Channel/List/WeekTimeTable
        /// </summary>
        internal bool RequestPrefChannelListWeekTimeTable(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Pref/Channel/List/WeekTimeTable", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to subscribe the Pref/Channel/List/WeekTimeTable
        /// </summary>
        internal bool SubscribePrefChannelListWeekTimeTable(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Subscribe("Pref/Channel/List/WeekTimeTable", objCallback, pData);
        }

        /// <summary>
        /// A Function to unsubscribe the Pref/Channel/List/WeekTimeTable
        /// </summary>
        internal bool UnsubscribePrefChannelListWeekTimeTable(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Unsubscribe("Pref/Channel/List/WeekTimeTable", objCallback, pData);
        }

        /// <summary>
        /// A Function to read the Pref/Channel/List/ServiceProvider
        /// </summary>
        internal string ReadPrefChannelListByServiceProvider(String inputJson)
        {
            return Read("Pref/Channel/List/ServiceProvider", inputJson);
        }

        /// <summary>
        /// A Function to request the Pref/Channel/List/ServiceProvider
        /// </summary>
        internal bool RequestPrefChannelListByServiceProvider(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Pref/Channel/List/ServiceProvider", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to read the Ctx/Media/Broadcast/Program/Current
        /// </summary>
        internal string ReadCurrentBroadcastProgram(String inputJson)
        {
            return Read("Ctx/Media/Broadcast/Program/Current", inputJson);
        }

        /// <summary>
        /// A Function to request the Ctx/Media/Broadcast/Program/Current
        /// </summary>
        internal bool RequestCurrentBroadcastProgram(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Ctx/Media/Broadcast/Program/Current", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to subscribe the Ctx/Media/Broadcast/Program/Changed
        /// </summary>
        internal bool SubscribeBroadcastProgram(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            // Reads and requests use the ".../Current" subject, while subscriptions use the
            // matching ".../Changed" subject.
            return Subscribe("Ctx/Media/Broadcast/Program/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to unsubscribe the Ctx/Media/Broadcast/Program/Changed
        /// </summary>
        internal bool UnsubscribeBroadcastProgram(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Unsubscribe("Ctx/Media/Broadcast/Program/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to read the Ctx/Media/Broadcast/Status/Current
        /// </summary>
        internal string ReadCurrentBroadcastStatus(String inputJson)
        {
            return Read("Ctx/Media/Broadcast/Status/Current", inputJson);
        }

        /// <summary>
        /// A Function to request the Ctx/Media/Broadcast/Status/Current
        /// </summary>
        internal bool RequestCurrentBroadcastStatus(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Ctx/Media/Broadcast/Status/Current", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to subscribe the Ctx/Media/Broadcast/Status/Changed
        /// </summary>
        internal bool SubscribeBroadcastStatus(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Subscribe("Ctx/Media/Broadcast/Status/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to unsubscribe the Ctx/Media/Broadcast/Status/Changed
        /// </summary>
        internal bool UnsubscribeBroadcastStatus(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Unsubscribe("Ctx/Media/Broadcast/Status/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to read the Ctx/Media/Source/Info/Current
        /// </summary>
        internal string ReadCurrentSourceInfo(String inputJson)
        {
            return Read("Ctx/Media/Source/Info/Current", inputJson);
        }

        /// <summary>
        /// A Function to request the Ctx/Media/Source/Info/Current
        /// </summary>
        internal bool RequestCurrentSourceInfo(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Ctx/Media/Source/Info/Current", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to subscribe the Ctx/Media/Source/Info/Changed
        /// </summary>
        internal bool SubscribeSourceInfo(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Subscribe("Ctx/Media/Source/Info/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to unsubscribe the Ctx/Media/Source/Info/Changed
        /// </summary>
        internal bool UnsubscribeSourceInfo(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Unsubscribe("Ctx/Media/Source/Info/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to read the Ctx/App/Info/Current
        /// </summary>
        internal string ReadCurrentAppInfo(String inputJson)
        {
            return Read("Ctx/App/Info/Current", inputJson);
        }

        /// <summary>
        /// A Function to request the Ctx/App/Info/Current
        /// </summary>
        internal bool RequestCurrentAppInfo(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Ctx/App/Info/Current", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to subscribe the Ctx/App/Info/Changed
        /// </summary>
        internal bool SubscribeAppInfo(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Subscribe("Ctx/App/Info/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to unsubscribe the Ctx/App/Info/Changed
        /// </summary>
        internal bool UnsubscribeAppInfo(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Unsubscribe("Ctx/App/Info/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to read the Ctx/Sound/Volume/Level/Current
        /// </summary>
        internal string ReadCurrentVolumeLevel(String inputJson)
        {
            return Read("Ctx/Sound/Volume/Level/Current", inputJson);
        }

        /// <summary>
        /// A Function to request the Ctx/Sound/Volume/Level/Current
        /// </summary>
        internal bool RequestCurrentVolumeLevel(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Ctx/Sound/Volume/Level/Current", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to subscribe the Ctx/Sound/Volume/Level/Changed
        /// </summary>
        internal bool SubscribeVolumeLevel(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Subscribe("Ctx/Sound/Volume/Level/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to unsubscribe the Ctx/Sound/Volume/Level/Changed
        /// </summary>
        internal bool UnsubscribeVolumeLevel(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Unsubscribe("Ctx/Sound/Volume/Level/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to subscribe the Ctx/Sound/LKFS/Value
        /// </summary>
        internal bool SubscribeLKFSValue(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Subscribe("Ctx/Sound/LKFS/Value", objCallback, pData);
        }

        /// <summary>
        /// A Function to unsubscribe the Ctx/Sound/LKFS/Value
        /// </summary>
        internal bool UnsubscribeLKFSValue(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Unsubscribe("Ctx/Sound/LKFS/Value", objCallback, pData);
        }

        /// <summary>
        /// A Function to read the Ctx/Sound/Output/Status/Current
        /// </summary>
        internal string ReadCurrentSoundOutputStatus(String inputJson)
        {
            return Read("Ctx/Sound/Output/Status/Current", inputJson);
        }

        /// <summary>
        /// A Function to request the Ctx/Sound/Output/Status/Current
        /// </summary>
        internal bool RequestCurrentSoundOutputStatus(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Ctx/Sound/Output/Status/Current", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to subscribe the Ctx/Sound/Output/Status/Changed
        /// </summary>
        internal bool SubscribeSoundOutputStatus(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Subscribe("Ctx/Sound/Output/Status/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to unsubscribe the Ctx/Sound/Output/Status/Changed
        /// </summary>
        internal bool UnsubscribeSoundOutputStatus(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Unsubscribe("Ctx/Sound/Output/Status/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to read the Ctx/Sound/Output/Mode/Current
        /// </summary>
        internal string ReadCurrentSoundOutputMode(String inputJson)
        {
            return Read("Ctx/Sound/Output/Mode/Current", inputJson);
        }

        /// <summary>
        /// A Function to request the Ctx/Sound/Output/Mode/Current
        /// </summary>
        internal bool RequestCurrentSoundOutputMode(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Ctx/Sound/Output/Mode/Current", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to subscribe the Ctx/Sound/Output/Mode/Changed
        /// </summary>
        internal bool SubscribeSoundOutputMode(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Subscribe("Ctx/Sound/Output/Mode/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to unsubscribe the Ctx/Sound/Output/Mode/Changed
        /// </summary>
        internal bool UnsubscribeSoundOutputMode(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Unsubscribe("Ctx/Sound/Output/Mode/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to read the Data/Source/Status/Current
        /// </summary>
        internal string ReadCurrentSourceStatus(String inputJson)
        {
            return Read("Data/Source/Status/Current", inputJson);
        }

        /// <summary>
        /// A Function to request the Data/Source/Status/Current
        /// </summary>
        internal bool RequestCurrentSourceStatus(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Data/Source/Status/Current", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to subscribe the Data/Source/Status/Changed
        /// </summary>
        internal bool SubscribeSourceStatus(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Subscribe("Data/Source/Status/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to unsubscribe the Data/Source/Status/Changed
        /// </summary>
        internal bool UnsubscribeSourceStatus(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Unsubscribe("Data/Source/Status/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to subscribe the Data/Streaming/Event
        /// </summary>
        internal bool SubscribeStreamingEvent(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Subscribe("Data/Streaming/Event", objCallback, pData);
        }

        /// <summary>
        /// A Function to unsubscribe the Data/Streaming/Event
        /// </summary>
        internal bool UnsubscribeStreamingEvent(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Unsubscribe("Data/Streaming/Event", objCallback, pData);
        }

        /// <summary>
        /// A Function to read the Ctx/Env/Brightness/Level/Current
        /// </summary>
        internal string ReadCurrentBrightnessLevel(String inputJson)
        {
            return Read("Ctx/Env/Brightness/Level/Current", inputJson);
        }

        /// <summary>
        /// A Function to request the Ctx/Env/Brightness/Level/Current
        /// </summary>
        internal bool RequestCurrentBrightnessLevel(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Ctx/Env/Brightness/Level/Current", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to subscribe the Ctx/Env/Brightness/Level/Changed
        /// </summary>
        internal bool SubscribeBrightnessLevel(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Subscribe("Ctx/Env/Brightness/Level/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to unsubscribe the Ctx/Env/Brightness/Level/Changed
        /// </summary>
        internal bool UnsubscribeBrightnessLevel(SubscribeCallbackObject objCallback, IntPtr pData)
        {
            return Unsubscribe("Ctx/Env/Brightness/Level/Changed", objCallback, pData);
        }

        /// <summary>
        /// A Function to request the Data/Statistic/App
        /// </summary>
        internal bool RequestStatisticApp(String inputJson, RequestCallbackObject objCallback, IntPtr pData)
        {
            return Request("Data/Statistic/App", inputJson, objCallback, pData);
        }

        /// <summary>
        /// A Function to write the Data/Streaming/Event
        /// </summary>
        internal bool WriteRawStreamingEvent(String inputJson )
        {
            // This writes to the same subject name that SubscribeStreamingEvent listens on.
            return Write("Data/Streaming/Event", inputJson);
        }


        /// <summary>
        /// A Interface to obtain instance of ContextAwareImpl.<br/>
        /// The mechanism of singleton is applied to make consistency.
        /// </summary>
        /// <returns>Return the instance of ContextAwareImpl</returns>
        /// <since_tizen> 4 </since_tizen>
        internal static ContextAwareImpl Instance
        {
            get
            {
                // Lazy creation without a lock. Two threads racing on the first access could each
                // build an instance.
                if (_instance == null)
                {
                    _instance = new ContextAwareImpl();
                }
                return _instance;
            }
        }

        event EventHandler<ChannelChangedEventArgs> _channelChanged;
        internal event EventHandler<ChannelChangedEventArgs> ChannelChanged
        {
            add
            {
                // The native callback is registered only when the first handler is attached. Its
                // bool result is ignored, so a failed registration still adds the handler.
                if (_channelChanged == null)
                {
                    RegisterChannelChangeEvent();
                }
                _channelChanged += value;
            }
            remove
            {
                _channelChanged -= value;
                // When the last handler is removed, the native callback is unregistered. Removing
                // a handler that was never added leaves a null list and also unregisters.
                if (_channelChanged == null)
                {
                    UnRegisterChannelChangeEvent();
                }
            }
        }

        private static ContextAwareImpl _instance;
        /// <summary>
        /// Request weather forecast information
        /// </summary>
        /// <param name="szRequester">the name of requester</param>
        /// <param name="objCallback">A callback to get weather forecast information from service.</param>
        /// <param name="pData">Application data. It'll be presented in a event callback.</param>
        /// <returns>true: success, false: failed</returns>
        /// <since_tizen> 3 </since_tizen>
        internal bool RequestWeatherInfo(string szRequester, RequestCallbackObject objCallback, IntPtr pData)
        {
            // The requester name is sent as the request's input payload, through the
            // caller-supplied-input overload.
            return Request("Data/Weather/Forecast", szRequester, objCallback, pData);
        }
        /// <summary>
        /// Write the Selected Item
        /// </summary>
        /// <param name="inputJson">Json payload of the selected item.</param>
        /// <returns>True: success, false: error</returns>
        /// <exception cref="NotImplementedException">When context-aware service is disabled</exception>
        /// <code>
        /// bool ret = CAF.WriteSelectedItem("{}");
        /// </code>
        /// <since_tizen> 3 </since_tizen>
        internal bool WriteSelectedItem(String inputJson)
        {
            return Write("Raw/Setting/Selected/Item", inputJson);
        }

        /// <summary>
        /// Read the Refresh Recommended List
        /// </summary>
        /// <param name="inputJson">Input Json payload.</param>
        /// <returns>The Json string, "{error}" when nothing was read, or null when inputJson is empty.</returns>
        /// <exception cref="NotImplementedException">When the service is disabled</exception>
        /// <code>
        /// string json = CAF.ReadRecommendedList("{}");
        /// </code>
        /// <since_tizen> 3 </since_tizen>
        internal string ReadRecommendedList(String inputJson)
        {
            // Null or empty input returns null before Read is reached. On that path, no
            // NotImplementedException is thrown even when the service is disabled.
            if (string.IsNullOrEmpty(inputJson))
            {
                return null;
            }
            String res = "{error}";
            string result = Read("Data/Setting/Recommended/List", inputJson);

            // A null or empty answer is turned into the literal "{error}", so a non-null result
            // does not prove success.
            if (string.IsNullOrEmpty(result))
            {
                return res;
            }

            return result;
        }

        /// <summary>
        /// This is one of the few members with no enabled check. It calls the bridge directly
        /// whatever isServiceEnabled holds.
        /// </summary>
        internal string ReadHintList(String Requester, string input)
        {
            return Interop.BridgeAPI.CS_ContextAware_ReadHintList(Requester,input);
        }

        /*
        * A Callback function to communicate subscribed subject.
        *
        * When a subject to be updated is occurred, the context-aware service will use this callback
        * to communicate with service provider.
        *
        */
        /// <summary>
        /// The callback to be called when the subscribed information is updated.
        /// </summary>
        /// <param name="Subject">Subscribed subject.</param>
        /// <param name="EventData">Updated information. JSON type.</param>
        /// <param name="UserData">Application data.</param>
        public static void OnSubscribeCallback(String Subject, String EventData, IntPtr UserData)
        {
            // Every entry for the subject is called, whatever its pData. The UserData passed on is
            // the one the bridge returned, which is the pData sent at subscribe time.
            for(int i = 0; i < m_CallbackList.Count; ++ i)
            {
                // Subject matching is ordinal string equality, so subject names must match
                // exactly.
                if( m_CallbackList[i].Subject == Subject)
                {
                    m_CallbackList[i].APICallback(Subject, EventData, UserData);
                }
            }
        }

        /// <summary>
        /// The asynchronous request callback
        /// </summary>
        /// <param name="Subject">The requested subject</param>
        /// <param name="EventData">The event data.</param>
        /// <param name="UserData">The user data.</param>
        /// <since_tizen> 5.5 </since_tizen>
        public static void OnRequestCallback(String Subject, String EventData, IntPtr UserData)
        {
            for(int i = 0; i < m_RequestCallbackList.Count; ++i)
            {
                // The bridge returns the request id as UserData. The caller's own pData is taken
                // from the entry instead.
                if(m_RequestCallbackList[i].UniqueId == UserData)
                {
                    m_RequestCallbackList[i].APICallback(Subject, EventData, m_RequestCallbackList[i].UserData);
                    // Requests are one-shot. The entry is removed after its single answer, and the
                    // loop stops at the first match. An answer with an unknown id is only logged.
                    m_RequestCallbackList.RemoveAt(i);
                    break;
                }
            }
            Log.Info(LOG_TAG, "Finish RequestCallback, Remain Request List Size : " + m_RequestCallbackList.Count.ToString());
        }
    }

    /// <summary>
    /// The object for ContextAwareImpl
    /// </summary>
    /// <since_tizen> 5.5 </since_tizen>
    internal class ContextAwareRequestCallbackArgs
    {
        /// <summary>
        /// Pairs one pending request's caller callback and pData with the bridge delegate and the
        /// numeric id used to match its answer.
        /// </summary>
        private RequestCallbackObject mAPICallback;
        private Interop.BridgeAPI.RequestCallback mServiceCallback;
        private string mSubject;
        private IntPtr mUserData;
        private IntPtr mUniqueId;

        internal ContextAwareRequestCallbackArgs(RequestCallbackObject pAPICallback, Interop.BridgeAPI.RequestCallback pServiceCallback, string pSubject, IntPtr pUserData, IntPtr pUniqueId)
        {
            mAPICallback = pAPICallback;
            // Keeping the service delegate here is what keeps it referenced while the request is
            // pending.
            mServiceCallback = pServiceCallback;
            mSubject = pSubject;
            mUserData = pUserData;
            // Holds the sequence number from GenerateSeqId stored as a pointer value, compared
            // against the UserData the bridge returns.
            mUniqueId = pUniqueId;
        }
        /// <summary>
        /// The original callback
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        internal RequestCallbackObject APICallback
        {
            get { return mAPICallback; }
        }
        /// <summary>
        /// The service callback
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        internal Interop.BridgeAPI.RequestCallback ServiceCallback
        {
            get { return mServiceCallback; }
        }
        /// <summary>
        /// The subject
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        internal string Subject
        {
            get { return mSubject; }
        }
        /// <summary>
        /// User data
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        internal IntPtr UserData
        {
            get { return mUserData; }
        }
        /// <summary>
        /// Unique ID for each command
        /// </summary>
        /// <since_tizen> 5.5 </since_tizen>
        internal IntPtr UniqueId
        {
            get { return mUniqueId; }
        }
    }

}
