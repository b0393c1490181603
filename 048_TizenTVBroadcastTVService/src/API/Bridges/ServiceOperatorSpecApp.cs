/*
 * Bridges the operator-spec app calls to the remote interface named in interfaceName over a shared
 * TVServiceAPIConnection. The constructor records the profile and sub id in tvsHandle and waits
 * for the interface. Each call then builds a MarshalHelperProxy in a fixed order: the return slot,
 * the handle values, the inputs, then the outputs. It runs the helper by method name and
 * FunctionCode and destroys it afterwards.
 */
namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    using global::System;
    using Tizen.TV.Broadcast.TVService.API.Interface;
    using Tizen.TV.Broadcast.TVService.Types;
    using Tizen.TV.Broadcast.TVService.Core;

    internal class ServiceOperatorSpecApp : TVSDisposable, IServiceOperatorSpecApp
    {
        private TVServiceAPIConnection tvsConnection = null;
        private string interfaceName = "com.quavilor.ISOSpecApp";

        /// <summary>
        /// Each value is sent to Run together with the method name. Get passes 0, and Clear is
        /// pinned to 5, the value it would also get by counting on from 0.
        /// </summary>
        internal enum FunctionCode
        {
            Get = 0,
            Set,
            SetPrimarySpec,
            UnsetPrimarySpec,
            GetCurrentDataServiceType,
            Clear = 5,
        }

        /// <summary>
        /// Filled once in the constructor. _AddInterfaceProfiling pushes it in front of every
        /// call's own inputs.
        /// </summary>
        private TVSHandle tvsHandle = new TVSHandle();

        /*******************************************************/
        /* [S] Common functions called by instance construct   */
        /*******************************************************/
        internal ServiceOperatorSpecApp(TVServiceAPIConnection pTVSConnection, Profile profileId, UInt16 subId)
        {
            /* save app information */
            tvsHandle.profileId = profileId;
            tvsHandle.subId = subId;

            /* save tvservice connection to member variable */
            tvsConnection = pTVSConnection;

            tvsConnection.WaitForCreateInterface (interfaceName);

            Logger.Debug("ServiceOperatorSpecApp -> interface ready");
        }

        /// <summary>
        /// Pushes profileId, then subId widened to int, as the first inputs. Get calls this after
        /// pushing the return slot and before pushing the tag.
        /// </summary>
        private void _AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            /* Push the current handle information */
            helper.PushIn(tvsHandle.profileId);
            helper.PushIn((int)tvsHandle.subId);
        }

        /*******************************************************/
        /* [e] Common functions called by instance construct   */
        /*******************************************************/

        public unsafe bool Get(ServiceOperatorSpecTag tag, ref int value)
        {
            bool rtn = false;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            // The pointers handed to ValueWrapper point at this method's stack locals, so they are
            // valid only until Get returns.
            helper.PushOut(new ValueWrapper((void*)&rtn, rtn.GetType()));
            // Add profiling information
            _AddInterfaceProfiling(helper);
            // IN
            helper.PushIn(tag);
            // OUT
            int inValue = -1;
            helper.PushOut(new ValueWrapper((void*)&inValue, inValue.GetType()));

            // On failure, value keeps whatever the caller passed in and false is returned. On
            // success, value gets inValue, which is still -1 if nothing was written, and rtn is
            // whatever the call left in it.
            if (false == helper.Run(tvsConnection, interfaceName, "Get", (int)FunctionCode.Get, false))
            {
                Logger.Error("Fail: Run(tag=(" + tag + ")) rtn=" + rtn);
                rtn = false;
            }
            else
            {
                value = inValue;
                Logger.Info("Run(tag=(" + tag + ")) returned: value=" + value+ ", rtn=" + rtn);
            }

            helper.Destroy();

            return rtn;
        }

    }

}
