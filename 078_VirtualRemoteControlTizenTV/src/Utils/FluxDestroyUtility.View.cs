using Tizen;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace VirtualRemoteControl.TizenTV.Utils
{
    internal static partial class FluxDestroyUtility
    {
        /// <summary>
        /// Dispose the View and put default in the caller's variable
        /// </summary>
        /// <typeparam name="T">View</typeparam>
        /// <param name="view">View</param>
        /// <example>DestroyView(ref view)</example>
        public static void DestroyView<T>(ref T view) where T : View
        {
            if (view != null)
            {
                view.Dispose();
                view = default;
            }
            else
            {
                Log.Fatal("Tizen.TV.FLUX.Component.PrincipleVerification", "parameter is null");
            }
        }

        /// <summary>
        /// Stop the Animation, Dispose it and put default in the caller's variable
        /// </summary>
        /// <typeparam name="T">Animation</typeparam>
        /// <param name="ani">Animation</param>
        /// <example>DestroyAnimation(ref ani)</example>
        public static void DestroyAnimation<T>(ref T ani) where T : Animation
        {
            if (ani != null)
            {
                ani.Stop();
                ani.Dispose();
                ani = default;
            }
            else
            {
                Log.Fatal("Tizen.TV.FLUX.Component.PrincipleVerification", "parameter is null");
            }
        }
    }
}
