using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Animation curve.
    /// </summary>
    public enum AnimationCurve
    {
        /// <summary>
        /// Basic
        /// </summary>
        Basic,

        /// <summary>
        /// Elastic
        /// </summary>
        Elastic,

        /// <summary>
        /// Out
        /// </summary>
        Out,

        /// <summary>
        /// Linear
        /// </summary>
        Linear,

        /// <summary>
        /// Airy
        /// </summary>
        Airy,

        /// <summary>
        /// sinInOut
        /// </summary>
        SinInOut,

        /// <summary>
        /// breathIn
        /// </summary>
        BreathIn,

        /// <summary>
        /// breathOut
        /// </summary>
        BreathOut,

        /// <summary>
        /// appearP
        /// </summary>
        AppearP,

        /// <summary>
        /// appearS
        /// </summary>
        AppearS,

        /// <summary>
        /// bounceS
        /// </summary>
        BounceS,

        /// <summary>
        /// bounceL
        /// </summary>
        BounceL,

        /// <summary>
        /// easeInOut
        /// </summary>
        EaseInOUt
    }

    /// <summary>
    /// Members take implicit values 0 and 1. Reordering them changes any stored or compared
    /// integer.
    /// </summary>
    internal enum AnimatorType
    {
        NUIAnimator,

        PhysicsAnimator
    }

    /// <summary>
    /// Values are implicit and sequential from FocusIn = 0. Inserting a member shifts every later
    /// value, UserDefine included.
    /// </summary>
    internal enum TVMotionType
    {
        FocusIn,
        FocusOut,
        SelectIn,
        SelectOut,
        DimIn,
        DimOut,
        PressFeedback,
        Appear,
        Disappear,
        Show,
        Hide,
        Scroll,
        UserDefine
    }
}
