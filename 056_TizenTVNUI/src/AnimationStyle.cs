/*
 * Maps animation curve names and TV motion types to curve kinds, and curve kinds to the alpha
 * functions NUI animations use. GetAnimationCurve turns a style string into an AnimationCurve,
 * TVMotionCuveTable gives each motion type its default curve, and the two remaining tables turn a
 * curve into either a NUI AlphaFunction or a PhysicsAnimation builtin. All three tables are static
 * and built once, so every caller shares the same dictionaries and the same AlphaFunction objects.
 */
using Tizen.NUI;
using System.Collections.Generic;

namespace Tizen.TV.NUI
{
    class AnimationStyle
    {
        /// <summary>
        /// Matching is exact and case-sensitive, and only seven names are recognised; for example
        /// "elastic" or a null string falls to the default and yields Linear rather than Elastic.
        /// </summary>
        public static AnimationCurve GetAnimationCurve(string style)
        {
            switch (style)
            {
                case "Elastic":
                    return AnimationCurve.Elastic;
                case "Out":
                    return AnimationCurve.Out;
                case "Basic":
                    return AnimationCurve.Basic;
                case "BreathIn":
                    return AnimationCurve.BreathIn;
                case "BreathOut":
                    return AnimationCurve.BreathOut;
                case "Airy":
                    return AnimationCurve.Airy;
                case "SinInOut":
                    return AnimationCurve.SinInOut;
                // Any unrecognised name, including AppearP, BounceS and the other curves that have
                // no case here, comes back as Linear.
                default:
                    return AnimationCurve.Linear;
            }
        }
        /// <summary>
        /// Indexing with a motion type missing from this table throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<TVMotionType, AnimationCurve> TVMotionCuveTable = new Dictionary<TVMotionType, AnimationCurve>
        {
            { TVMotionType.FocusIn, AnimationCurve.Elastic },
            { TVMotionType.FocusOut, AnimationCurve.Out },
            { TVMotionType.SelectIn, AnimationCurve.Out },
            { TVMotionType.SelectOut, AnimationCurve.Elastic },
            { TVMotionType.DimIn,  AnimationCurve.Basic },
            { TVMotionType.DimOut, AnimationCurve.Basic },
            { TVMotionType.PressFeedback, AnimationCurve.Basic },
            { TVMotionType.Appear, AnimationCurve.Basic },
            { TVMotionType.Disappear, AnimationCurve.Basic },
            { TVMotionType.Show, AnimationCurve.Basic },
            { TVMotionType.Hide, AnimationCurve.Basic },
            { TVMotionType.Scroll,  AnimationCurve.Basic}
        };

        /// <summary>
        /// Keys are nullable, the same type as AnimationAttributes.CurveType, so that field can be
        /// used directly as a key; a null key still cannot be looked up, because Dictionary throws
        /// ArgumentNullException for it. AppearP and AppearS share one pair of constants, and
        /// BounceS and BounceL reuse the Basic pair.
        /// </summary>
        public static Dictionary<AnimationCurve?, AlphaFunction> NUIAlphaFunction = new Dictionary<AnimationCurve?, AlphaFunction>
        {
            { AnimationCurve.Basic, new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2) },
            { AnimationCurve.Elastic, new AlphaFunction(Constants.CURVE_ELASTIC_V1, Constants.CURVE_ELASTIC_V2) },
            { AnimationCurve.Out, new AlphaFunction(Constants.CURVE_OUT_V1, Constants.CURVE_OUT_V2) },
            { AnimationCurve.Linear, new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear) },
            { AnimationCurve.BreathIn, new AlphaFunction(Constants.CURVE_BREATH_IN_V1, Constants.CURVE_BREATH_IN_V2) },
            { AnimationCurve.BreathOut, new AlphaFunction(Constants.CURVE_BREATH_OUT_V1, Constants.CURVE_BREATH_OUT_V2) },
            { AnimationCurve.Airy, new AlphaFunction(Constants.CURVE_AIRY_V1, Constants.CURVE_AIRY_V2) },
            { AnimationCurve.SinInOut, new AlphaFunction(Constants.CURVE_SININOUT_V1, Constants.CURVE_SININOUT_V2) },
            { AnimationCurve.AppearP, new AlphaFunction(Constants.CURVE_APPEARS_V1, Constants.CURVE_APPEARS_V2) },
            { AnimationCurve.AppearS, new AlphaFunction(Constants.CURVE_APPEARS_V1, Constants.CURVE_APPEARS_V2) },
            { AnimationCurve.BounceS, new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2) },
            { AnimationCurve.BounceL, new AlphaFunction(Constants.CURVE_BASIC_V1, Constants.CURVE_BASIC_V2) },
            { AnimationCurve.EaseInOUt, new AlphaFunction(Constants.CURVE_EASEINOUT_V1, Constants.CURVE_EASEINOUT_V2) }
        };

        /// <summary>
        /// Not every curve has an entry here: Airy and EaseInOUt are absent, so indexing with them
        /// throws KeyNotFoundException. Linear maps to the Out builtin and SinInOut to Airy.
        /// </summary>
        public static Dictionary<AnimationCurve?, PhysicsAnimation.BuiltinFunctions> PhysicsAlphaFunction = new Dictionary<AnimationCurve?, PhysicsAnimation.BuiltinFunctions>
        {
            { AnimationCurve.Basic, PhysicsAnimation.BuiltinFunctions.Basic },
            { AnimationCurve.Elastic, PhysicsAnimation.BuiltinFunctions.Elastic },
            { AnimationCurve.Out, PhysicsAnimation.BuiltinFunctions.Out },
            { AnimationCurve.Linear, PhysicsAnimation.BuiltinFunctions.Out },
            { AnimationCurve.BreathIn, PhysicsAnimation.BuiltinFunctions.BreathIn },
            { AnimationCurve.BreathOut, PhysicsAnimation.BuiltinFunctions.BreathOut },
            { AnimationCurve.SinInOut, PhysicsAnimation.BuiltinFunctions.Airy },
            { AnimationCurve.AppearP, PhysicsAnimation.BuiltinFunctions.AppearP },
            { AnimationCurve.AppearS, PhysicsAnimation.BuiltinFunctions.AppearS },
            { AnimationCurve.BounceS, PhysicsAnimation.BuiltinFunctions.BounceSmall },
            { AnimationCurve.BounceL, PhysicsAnimation.BuiltinFunctions.BounceLarge }
        };
    }
}
