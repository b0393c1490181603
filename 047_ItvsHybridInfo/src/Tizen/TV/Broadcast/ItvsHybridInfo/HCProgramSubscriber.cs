using System;

namespace Tizen.TV.Broadcast.ItvsHybridInfo
{
    /// <summary>
    /// Subscribe program change.
    /// </summary>
    public class HCProgramSubscriber
    {
        /// <summary>
        /// You can use this method.
        /// </summary>
        public delegate void HCProgramCallbackMethod();
        /// <summary>
        /// The connection built with no arguments does not register the native pointer callback.
        /// </summary>
        ItvsHybridInfoConnection connection = new ItvsHybridInfoConnection();
        public HCProgramSubscriber()
        {
            Privilege pri = new Privilege();
            pri.Check();
        }
        /// <summary>
        /// Static, so there is one subscription per process across every HCProgramSubscriber
        /// instance.
        /// </summary>
        private static HCProgramCallbackMethod Callback;
        /// <summary>
        /// Kept in a static field so the delegate marshalled to native code is not collected while
        /// subscribed.
        /// </summary>
        private static ItvsHybridInfoConnection.CallbackFunction nativeCallback = CSCallbackFunction;
        /// <param name="cb">You can use the HCProgramCallbackMethod method.</param>
        /// <returns>True(Success subscribe) or False(Fail to subscribe)</returns>
        public bool Subscribe(HCProgramCallbackMethod cb)
        {
            // A second Subscribe, even from another instance, fails until Unsubscribe is called.
            if (Callback != null)
            {
                Interop.Logger.Error("Subscriber callback exist!");
                return false;
            }
            Callback = cb;
            connection.Subscribe(nativeCallback);
            return true;
        }

        /// <summary>
        /// Unsubscribe program change.
        /// </summary>
        /// <returns>True(Success unsubscribe) or False(Fail to unsubscribe)</returns>
        public bool Unsubscribe()
        {
            if (Callback == null)
            {
                Interop.Logger.Error("Subscriber callback not exist!");
                return false;
            }
            // Native unsubscription comes before clearing Callback, so a notification arriving in
            // between still finds a target.
            connection.Unsubscribe();
            Callback = null;
            return true;
        }

        private static void CSCallbackFunction()
        {
            Callback();
        }
    }
}
