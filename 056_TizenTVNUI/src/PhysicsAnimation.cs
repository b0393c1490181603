namespace Tizen.TV.NUI
{
    /// <summary>The physics-curve animator's curves; it runs as the toolkit's animation here.</summary>
    internal class PhysicsAnimation : Tizen.NUI.Animation
    {
        public enum BuiltinFunctions
        {
            Basic,
            Elastic,
            Out,
            BreathIn,
            BreathOut,
            Airy,
            AppearS,
            AppearP,
            BounceSmall,
            BounceLarge,
        }
    }
}
