using System;
using System.Collections.Generic;
using Tizen;

namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// Manager class that processes Mobile Connection. According to the connection type, A Mobile Connection Control class is created and the final processing is requested.
    /// CSAPI developers can do Singleton Instance. example. MobileConnectionManager.Instance.Send().
    /// </summary>
    public class MobileConnectionManager : Singleton<MobileConnectionManager>
    {
        /// <summary>
        /// The constructor is private so that instances come only through the Singleton base, for
        /// example MobileConnectionManager.Instance.
        /// </summary>
        private MobileConnectionManager()
        {

        }

        ~MobileConnectionManager()
        {
            
        }

        #region Mobile Connection control dictionary
        /// <summary>
        /// The table is static and built once, so every OCF or MSF caller shares one control object
        /// per type; a type missing here makes every public method return false.
        /// </summary>
        private static readonly Dictionary<MobileConnectionType, MobileConnectionControlBase> dicConnectionControl = new Dictionary<MobileConnectionType, MobileConnectionControlBase>()
        {
            { MobileConnectionType.OCF, new OCFConnectionControl() },
            { MobileConnectionType.MSF, new MSFConnectionControl() },
        };
        #endregion

        /// <summary>
        /// Registers a message listener to receive a message from mobile.
        /// </summary> 
        /// <param name="handler">Listener delegate to receive a message</param> 
        /// <param name="type"> Set Type of mapping to connect with Mobile</param> 
        /// <param name="channelName"> Set Name of the channel to connect with Mobile</param> 
        /// <param name="eventName"> Set Name of the event to connect with Mobile</param> 
        /// <returns>TRUE is only when succeeded to Register Message Handler</returns>  
        /// <code>
        /// public void Initialize()
        /// {
        ///     TVConsole.WriteLine("Register handler for connect with mobile through ocf..");
        ///     MobileConnectionManager.Instance.RegisterMobileConnectionHandler(listener, MobileConnectionType.OCF, "BroadcastTest");
        ///     TVConsole.WriteLine("Register handler for connect with mobile through msf..");
        ///     MobileConnectionManager.Instance.RegisterMobileConnectionHandler(listener, MobileConnectionType.MSF, "BroadcastTest");
        /// }
        /// </code>
        public bool RegisterMobileConnectionHandler(IMobileConnectionListner handler, MobileConnectionType type, string channelName, string eventName = null)
        {
            FSLogger.DebugC("RegisterMobileConnectionHandler");

            // The result of the control is returned as is; an unknown type gives false with the
            // log coming only from GetConnectionControl.
            if (GetConnectionControl(type, out MobileConnectionControlBase control))
            {
                // eventName may be null, since it is optional, and is passed on unchanged for the
                // control to interpret.
                return control.RegisterConnectionHandler(handler, channelName, eventName);
            }

            return false;
        }

        /// <summary>
        /// Unregisters a message listener to stop receiving message from mobile.
        /// </summary> 
        /// <param name="handler">Listener delegate to stop receiving message</param> 
        /// <param name="type"> Set Type of mapping to connect with Mobile</param> 
        /// <param name="channelName"> Set Name of the channel to connect with Mobile</param> 
        /// <param name="eventName"> Set Name of the event to connect with Mobile</param> 
        /// <returns>TRUE is only when succeeded to Unregister Message Handler</returns>  
        /// <code>
        /// public void Finalize()
        /// {
        ///     TVConsole.WriteLine("UnRegister handler for connect with mobile through ocf..");
        ///     MobileConnectionManager.Instance.UnregisterMobileConnectionHandler(listener, MobileConnectionType.OCF, "BroadcastTest");
        ///     TVConsole.WriteLine("UnRegister handler for connect with mobile through msf..");
        ///     MobileConnectionManager.Instance.UnregisterMobileConnectionHandler(listener, MobileConnectionType.MSF, "BroadcastTest");
        /// }
        /// </code>
        public bool UnregisterMobileConnectionHandler(IMobileConnectionListner handler, MobileConnectionType type, string channelName, string eventName = null)
        {
            FSLogger.DebugC("UnregisterMobileConnectionHandler");

            if (GetConnectionControl(type, out MobileConnectionControlBase control))
            {
                // Unregistering uses the same type, channel and event as registering, so a
                // listener registered on both OCF and MSF must be unregistered once for each type.
                return control.UnregisterConnectionHandler(handler, channelName, eventName);
            }

            return false;
        }

        /// <summary>
        /// Send data to Mobile.
        /// </summary> 
        /// <param name="connectionType">Set connectionType of mapping to control connection</param>
        /// <param name="sendData">Data to send to Mobile</param>
        /// <param name="channelName">Set Name of the channel to connect with Mobile.</param>
        /// <param name="eventName">Set Name of the event to connect with Mobile</param>
        /// <returns>TRUE is only when Sending Data is succeeded</returns>  
        /// <code>
        /// public bool SendData(string channelName, string sendData)
        /// {
        ///     TVConsole.WriteLine("Send '[%s1]' to peer. channelName='[%s2]'",sendData, channelName);
        ///
        ///     bool bSentToMobile = MobileConnectionManager.Instance.Send(MobileConnectionType.OCF, sendData, channelName);
        ///     TVConsole.WriteLine("[OCF], bSentToMobile=[%b1]", bSentToMobile);
        ///
        ///     bSentToMobile = MobileConnectionManager.Instance.Send(MobileConnectionType.MSF, sendData, channelName);
        ///     TVConsole.WriteLine("[MSF], bSentToMobile=[%b1]", bSentToMobile);
        /// }
        /// </code>
        public bool Send(MobileConnectionType connectionType, string sendData, string channelName, string eventName = null)
        {
            // Logs before the lookup, so an attempt with an unknown type still leaves the channel
            // name in the log.
            FSLogger.InfoC("connectionType[%s1], channelName[%s2]", FSLogger.GetEnumName(connectionType), channelName);
            if (GetConnectionControl(connectionType, out MobileConnectionControlBase control))
            {
                // sendData and channelName are passed on unchecked; empty or null values are left
                // for the control to accept or reject.
                return control.Send(sendData, channelName, eventName);
            }
            FSLogger.ErrorC("Failed to get control. %s1. Can't send data", FSLogger.GetEnumName(connectionType));
            return false;
        }

        /// <summary>
        /// Returns true only with a non-null control for a key present in the table; on any other
        /// outcome control stays null and the callers return false without calling into a control.
        /// </summary>
        private bool GetConnectionControl(MobileConnectionType type, out MobileConnectionControlBase control)
        {
            control = null;
            try
            {
                // An unknown type is logged by enum name here so that callers only see false; the
                // public methods add no further log for this case except Send.
                if(!dicConnectionControl.ContainsKey(type) )
                {
                    FSLogger.ErrorC("Invalid MobileConnectionType [%s1]", FSLogger.GetEnumName(type));
                    return false;
                }
                // TryGetValue cannot fail after ContainsKey on this read-only table, so this
                // branch only logs if the table is changed between the two calls.
                if (!dicConnectionControl.TryGetValue(type, out MobileConnectionControlBase _control))
                {
                    FSLogger.ErrorC("Failed to TryGetValue");
                    return false;
                }
                control = _control;
                return true;   
            }
            catch(Exception e)
            {
                FSLogger.Exception(e);
            }
            return false;
        }   
    }
}
