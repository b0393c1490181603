/*
 * Tears down NUI views, animations and timers through ref parameters, so the caller's own field or
 * variable is null afterwards and a second call on it does nothing. The array helpers delegate to
 * the single-item versions element by element.
 */
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.NUI;
using Tizen.TV.Logger;
using Tizen.TV.Service.CoBA.BPI;
using System.Linq.Expressions;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// dispose the View or List is not null.
    /// </summary>
    internal class DestroyUtility
    {
        public static void DestroyView<T>(ref T view) where T : View
        {
            if (view != null)
            {
                // Unparent removes the view from its parent before Dispose releases it.
                view.Unparent();
                view.Dispose();
                view = null;
            }
        }
        
        public static void DestroyViewList<T>(ref List<T> list) where T : View
        {
            if (list != null)
            {
                for (int index = 0; index < list.Count; index++)
                {
                    // Unlike DestroyView, list items are disposed without being unparented. Each
                    // slot is then nulled and the list cleared before the caller's reference is
                    // dropped.
                    list[index].Dispose();
                    list[index] = null;
                }
                list.Clear();
                list = null;
            }
        }
        public static void DestroyViewArray<T>(ref T[] view) where T : View
        {
            if (view != null)
            {
                for (int index = 0; index < view.Length; index++)
                {
                    // Going through DestroyView unparents each element, skips null slots and nulls
                    // each slot in place.
                    DestroyView(ref view[index]);
                }
                view = null;
            }
        }

        public static void DestroyAnimation<T>(ref T ani) where T : Animation
        {
            if (ani != null)
            {
                ani.Stop();
                ani.Clear();
                ani.Dispose();
                ani = null;
            }
        }

        public static void DestroyAnimationArray<T>(ref T[] ani) where T : Animation
        {
            if (ani != null)
            {
                for (int index = 0; index < ani.Length; index++)
                {
                    DestroyAnimation(ref ani[index]);
                }
                ani = null;
            }
        }

        public static void DestroyTimer<T>(ref T timer) where T : Timer
        {
            if (timer != null)
            {
                // Stopping first keeps the timer from ticking again before it is disposed.
                timer.Stop();
                timer.Dispose();
                timer = null;
            }
        }
    }
}
