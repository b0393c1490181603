/*
 * Public entry point for placement data. Every instance shares one static FSCielDataManagerST,
 * which is created when the count of instances goes from zero to one and dropped when a finalizer
 * brings the count back to zero. GetPlacementData checks privileges, registers the listener and
 * hands the fetch to that shared object.
 */
using System;
using System.Threading.Tasks;

namespace Tizen.TV.Service.CoBA.Common
{
    public sealed partial class FSCielDataManager
    {
        public enum APIType
        {
            Placement,
        }

        public interface ICielDataChangedListener
        {
            void OnDataUpdate(APIType e, string data);
        }

        /// <summary>
        /// Shared across instances, so its cache and its in-progress list span all callers.
        /// </summary>
        static FSCielDataManagerST st;
        static int stCnt = 0;
        static readonly object stLock = new object();

        public async Task<string> GetPlacementData(FSHttpRequest.RequestData requestData, ICielDataChangedListener listener)
        {
            FSPrivilegeUtil.PrivilegeChecker();
            FSLogger.DebugC($"GetPlacementData");
            st.AddListener(requestData, listener);
            return await st.GetPlacementData(requestData);
        }

        public FSCielDataManager()
        {
            // Locking on a shared static object serializes all instances.
            lock(stLock)
            {
                if (stCnt == 0)
                    st = new FSCielDataManagerST();
                stCnt++;
            }
        }

        ~FSCielDataManager()
        {
            lock (stLock)
            {
                stCnt--;
                if (stCnt == 0)
                    st = null;
            }
        }
    }
}
