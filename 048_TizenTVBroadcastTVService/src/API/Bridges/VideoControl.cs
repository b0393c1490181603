/*
 * Turns each IVideoControl call into one blocking request on a TVServiceAPIConnection. The
 * constructor fixes the profile and sub id in tvsHandle and waits on the interface name once.
 * Every method then builds a fresh MarshalHelperProxy and points its output slots at its own stack
 * locals. It runs the helper and destroys it before returning, so no helper or pointer outlives
 * the call. Values come back by the service writing through those pointers, and out parameters are
 * then copied from the locals.
 */
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    /// <summary>
    /// Bridge to the service's video control interface, built like the other bridges: the return slot, the profile
    /// and sub id, then the call's own arguments. Every method returns -1 when Run fails, otherwise the service's value.
    /// </summary>
    class VideoControl : TVSDisposable, IVideoControl
    {
        /// <summary>
        /// Sent as the function code. No file gives the service's codes for this interface; these count up from 0.
        /// </summary>
        internal enum FunctionCode
        {
            /// <summary>
            /// Each member's number is the code that Run sends, e.g. CheckPictureSize goes out as
            /// 3. Inserting a member above another changes that member's code.
            /// </summary>
            SetXWindow,
            SetPictureSize,
            GetPictureSize,
            CheckPictureSize,
        }

        private TVServiceAPIConnection tvsConnection;
        /// <summary>
        /// The same name is waited on in the constructor and passed to every Run.
        /// </summary>
        private readonly string interfaceName = "com.quavilor.IVideoControl";
        private TVSHandle tvsHandle = new TVSHandle();

        internal VideoControl(TVServiceAPIConnection pTVSConnection, Profile profileId, ushort subId)
        {
            // Set only here, so every call on this instance carries the same profile and sub id.
            tvsHandle.profileId = profileId;
            tvsHandle.subId = subId;
            tvsConnection = pTVSConnection;
            tvsConnection.WaitForCreateInterface(interfaceName);
            Logger.Debug("VideoControl -> interface ready");
        }

        private void _AddInterfaceProfiling(MarshalHelperProxy helper)
        {
            helper.PushIn(tvsHandle.profileId);
            // Widened from ushort to int, which never changes the value; e.g. sub id 2 goes out as
            // int 2.
            helper.PushIn((int)tvsHandle.subId);
        }

        public unsafe int SetXWindow(int windowId)
        {
            int ret = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            // ret is a stack local, so its address stays fixed without pinning. Run writes the
            // service's result through it, which is why the helper is destroyed before the method
            // returns.
            helper.PushOut(new ValueWrapper(&ret, ret.GetType()));
            _AddInterfaceProfiling(helper);
            helper.PushIn(windowId);

            // On failure, ret may already hold whatever Run wrote. It is logged first and then
            // replaced, e.g. a written 0 is logged as rtn=0 and the call returns -1.
            if (false == helper.Run(tvsConnection, interfaceName, "SetXWindow", (int)FunctionCode.SetXWindow))
            {
                Logger.Error("Fail: Run(windowId=" + windowId + ") rtn=" + ret);
                ret = -1;
            }

            helper.Destroy();
            return ret;
        }

        public unsafe int SetPictureSize(PictureSizeType pictureSize)
        {
            int ret = -1;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&ret, ret.GetType()));
            _AddInterfaceProfiling(helper);
            helper.PushIn(pictureSize);

            if (false == helper.Run(tvsConnection, interfaceName, "SetPictureSize", (int)FunctionCode.SetPictureSize))
            {
                Logger.Error("Fail: Run(pictureSize=" + pictureSize + ") rtn=" + ret);
                ret = -1;
            }

            helper.Destroy();
            return ret;
        }

        public unsafe int GetPictureSize(out PictureSizeType pictureSize)
        {
            int ret = -1;
            // Starts at MaxType, so that is what the caller receives when the service writes
            // nothing.
            PictureSizeType size = PictureSizeType.MaxType;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&ret, ret.GetType()));
            _AddInterfaceProfiling(helper);
            // The output slot is pushed after the profile pair, so the service sees the return
            // slot, profile, sub id, then the size slot.
            helper.PushOut(new ValueWrapper(&size, size.GetType()));

            if (false == helper.Run(tvsConnection, interfaceName, "GetPictureSize", (int)FunctionCode.GetPictureSize))
            {
                Logger.Error("Fail: Run() rtn=" + ret);
                ret = -1;
            }

            // An out parameter's address cannot be taken without pinning, so the service writes
            // into the local. The local is copied here on both paths, failure included.
            pictureSize = size;
            helper.Destroy();
            return ret;
        }

        public unsafe int CheckPictureSize(PictureSizeType pictureSize, out bool supported)
        {
            int ret = -1;
            bool result = false;
            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&ret, ret.GetType()));
            _AddInterfaceProfiling(helper);
            helper.PushIn(pictureSize);
            // The input comes before this output slot, in the same order as the method's
            // parameters.
            helper.PushOut(new ValueWrapper(&result, result.GetType()));

            if (false == helper.Run(tvsConnection, interfaceName, "CheckPictureSize", (int)FunctionCode.CheckPictureSize))
            {
                Logger.Error("Fail: Run(pictureSize=" + pictureSize + ") rtn=" + ret);
                ret = -1;
            }

            // Stays false when the service writes nothing into result.
            supported = result;
            helper.Destroy();
            return ret;
        }
    }
}
