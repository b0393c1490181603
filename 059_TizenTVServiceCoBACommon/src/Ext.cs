using System;

#if USE_TIZEN
using Tizen;
#endif

namespace Tizen.TV.Service.CoBA.Common
{
    internal static class Ext
    {
        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            T obj = default(T);
            if (reference.TryGetTarget(out obj))
            {
                return obj;
            }
            else
            {
                return default(T);
            }
        }
    }
}
