using System.Collections.Generic;
using Tizen;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace VirtualRemoteControl.TizenTV.Utils
{
    internal static partial class FluxDestroyUtility
    {
        /// <summary>
        /// View의 list를 입력받아 View를 Dispose하고 list의 인덱스에 default값을 삽입
        /// </summary>
        /// <typeparam name="T">View</typeparam>
        /// <param name="list">View의 리스트</param>
        /// <remarks>사용 후 null입력</remarks>
        /// <example>DestroyViewList(ref List)</example>
        public static void DestroyViewList<T>(ref List<T> list) where T : View
        {
            if (list != null)
            {
                // The count is read once, and the loop only disposes and resets entries, so the
                // count stays the same while it runs.
                int listLength = list.Count;
                for (int i = 0; i < listLength; i++)
                {
                    list[i].Dispose();
                    // Each slot is set to default right after Dispose so the list never holds a
                    // disposed view, even before Clear runs.
                    list[i] = default;
                }
                list.Clear();
                // Because of ref, this nulls the caller's variable, and a second call then logs
                // instead of disposing twice.
                list = null;
            }
            else
            {
                // A null list is only logged and never throws.
                Log.Fatal("Tizen.TV.FLUX.Component.PrincipleVerification", "parameter is null");
            }
        }

        /// <summary>
        /// 전달받은 View배열을 돌면서 Dispose
        /// </summary>
        /// <typeparam name="T">View</typeparam>
        /// <param name="view">View배열</param>
        /// <remarks>사용 후 null입력</remarks>
        /// <example>DestroyViewArray(ref ViewArray)</example>
        public static void DestroyViewArray<T>(ref T[] view) where T : View
        {
            if (view != null)
            {
                for (int i = 0; i < view.Length; i++)
                {
                    // Each element is passed by ref so DestroyView can reset that slot in the
                    // array.
                    DestroyView(ref view[i]);
                }
                // Nulls the caller's array reference through ref.
                view = null;
            }
            else
            {
                Log.Fatal("Tizen.TV.FLUX.Component.PrincipleVerification", "parameter is null");
            }
        }

        /// <summary>
        /// 전달받은 Animation배열을 돌면서 Dispose
        /// </summary>
        /// <typeparam name="T">Animation</typeparam>
        /// <param name="ani">Animation배열</param>
        /// <remarks>사용 후 null입력</remarks>
        /// <example>DestroyAnimationArray(ref aniArray)</example>
        public static void DestroyAnimationArray<T>(ref T[] ani) where T : Animation
        {
            if (ani != null)
            {
                for (int i = 0; i < ani.Length; i++)
                {
                    DestroyAnimation(ref ani[i]);
                }
                ani = null;
            }
            else
            {
                Log.Fatal("Tizen.TV.FLUX.Component.PrincipleVerification", "parameter is null");
            }
        }

        /// <summary>
        ///  turn off Timer and Dispose
        /// </summary>
        /// <param name="timer">Timer</param>
        /// <remarks>사용 후 default입력</remarks>
        /// <example>DestroyTimer(ref Timer)</example>
        public static void DestroyTimer<T>(ref T timer) where T : Timer
        {
            if (timer != null)
            {
                // The timer is stopped before it is disposed.
                timer.Stop();
                timer.Dispose();
                // Resets the caller's variable so a repeated call logs instead of disposing again.
                timer = default(T);
            }
            else
            {
                Log.Fatal("Tizen.TV.FLUX.Component.PrincipleVerification", "parameter is null");
            }
        }

    }
}
