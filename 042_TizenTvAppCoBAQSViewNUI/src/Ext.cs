/*
 * Adds a Get extension to WeakReference that returns the target, or null once it has been
 * collected, in place of TryGetTarget's out parameter.
 */
using System;
using Tizen;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    internal static class Ext
    {
        public static T Get<T>(this WeakReference<T> reference)
            where T : class
        {
            T ret;
            return reference.TryGetTarget(out ret) ? ret : null;
        }
    }
}
