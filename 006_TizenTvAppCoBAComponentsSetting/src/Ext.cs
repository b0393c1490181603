/*
 * Adds a Get extension that returns a weak reference's target, or null once it has been collected.
 */
using System;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    internal static class Ext
    {
        public static T Get<T>(this WeakReference<T> reference) where T : class
        {
            T outValue;
            outValue = default(T);
            if (reference.TryGetTarget(out outValue))
            {
                return outValue;
            }
            else
                return default(T);
        }
    }
}
