/*
 * Bridges broadcaster queries to the remote spec-control interface named in interfaceName. The
 * constructor stores the connection and waits for that interface. GetBroadcaster pushes an int
 * return slot, the TvMode input and a BroadCaster output into a MarshalHelperProxy, then runs it
 * by name and FunctionCode. It copies the output on success and then destroys the helper. No
 * profile or sub id is pushed, unlike the app bridge.
 */
namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    using Tizen.TV.Broadcast.TVService.API.Interface;
    using Tizen.TV.Broadcast.TVService.Types;
    using Tizen.TV.Broadcast.TVService.Core;

    internal class ServiceOperatorSpecControl : TVSDisposable, IServiceOperatorSpecControl
    {
        private TVServiceAPIConnection tvsConnection = null;
        private string interfaceName = "com.quavilor.ISOSpecControl";

        /// <summary>
        /// Codes are positional, counting from 0, so GetBroadcaster is 5. Each code is passed to
        /// Run with the method name, so reordering the members changes the code that is sent.
        /// </summary>
        internal enum FunctionCode
        {
            ChangeDigitalServiceOperatorSpec = 0,
            ChangeDigitalServiceOperatorSpec2,
            ChangeDigitalServiceOperatorSpec3,
            ChangeAnalogServiceOperatorSpec,
            ChangeAnalogServiceOperatorSpec_2,
            GetBroadcaster,
            GetDefaultBroadcaster,
            CheckBroadcasterSupported,
            SetDefalutUserSettings,
        }

        /*******************************************************/
        /* [S] Common functions called by instance construct   */
        /*******************************************************/
        internal ServiceOperatorSpecControl(TVServiceAPIConnection pTVSConnection)
        {
            /* save tvservice connection to member variable */
            tvsConnection = pTVSConnection;

            tvsConnection.WaitForCreateInterface (interfaceName);

            Logger.Debug("ServiceOperatorSpecControl -> interface ready");
        }

        /*******************************************************/
        /* [e] Common functions called by instance construct   */
        /*******************************************************/

        unsafe public int GetBroadcaster(TvMode tvMode, ref BroadCaster broadcaster)
        {
            // -1 is both the starting value of the return slot and the value forced after a failed
            // Run.
            int rtn = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper((void*)&rtn, rtn.GetType()));

            // IN
            helper.PushIn(tvMode);
            // OUT
            BroadCaster outValue = BroadCaster.Unknown;
            // outValue starts as BroadCaster.Unknown, so a successful Run that writes nothing
            // hands back Unknown.
            helper.PushOut(new ValueWrapper((void*)&outValue, outValue.GetType()));

            if (false == helper.Run(tvsConnection, interfaceName, "GetBroadcaster", (int)FunctionCode.GetBroadcaster, false))
            {
                Logger.Error("Fail: Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode+ ")) rtn=" + rtn);
                rtn = -1;
            }
            else
            {
                // The caller's broadcaster is overwritten only on success; on failure it keeps its
                // incoming value.
                broadcaster = outValue;

                Logger.Info("Run(tvMode=(" + tvMode.antennaMode + "," + tvMode.serviceMode
                        + ")) returned: broadcaster=" + broadcaster + ", rtn=" + rtn);
            }

            helper.Destroy ();

            return rtn;
        }
    }

}
