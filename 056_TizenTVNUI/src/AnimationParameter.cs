using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    /// <summary>One step of an animation: a view's property going to a value between two times, on a named curve.</summary>
    internal class AnimationParameter
    {
        public View Target;
        public string Property;
        public object DestinationValue;
        public int StartTime;
        public int EndTime;
        public AnimationCurve Curve = AnimationCurve.Basic;

        /// <summary>A copy of the step.</summary>
        public AnimationParameter Clone()
        {
            return (AnimationParameter)MemberwiseClone();
        }
    }
}
