using Tizen.NUI;

namespace Tizen.TV.Graphics.Avatar
{
    /// <summary>
    /// DefaultSetting: Default value for the specific Avatar function.
    /// ex: default maximum size for the model apply in maximum size, default vertical fov for the built-in camera.
    /// </summary>
    internal class DefaultSetting
    {
        /// <summary>
        /// Default maximum size for the model apply in maximum size.
        /// </summary>
        internal static float MaximumSize = 20;

        /// <summary>
        /// Default vertical fov for the built-in camera that setup for the avatar.
        /// </summary>
        internal static Radian VerticalFoV = new Radian(new Degree(45));
    }
}
