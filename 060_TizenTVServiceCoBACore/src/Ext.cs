/*
 * Adds a Get extension to WeakReference that returns the target, or null once it has been
 * collected.
 */
using System;

namespace Tizen.TV.Service.CoBA.Core
{
    internal static class Ext
    {
        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            T target = null;
            if (reference.TryGetTarget(out target))
                return target;

            return null;
        }
    }
}
