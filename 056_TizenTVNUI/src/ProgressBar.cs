namespace Tizen.TV.NUI
{
    /// <summary>A progress bar.</summary>
    public class ProgressBar : Control
    {
        public enum DirectionType
        {
            Horizontal,
        }

        public enum Style
        {
            White,
            WhiteBuffering,
            WhiteRecording,
            WhiteTimeShift,
            Black,
            BlackBuffering,
            BlackRecording,
            BlackTimeShift,
        }

        public class AnimationAttributes
        {
        }

        public new class Attributes : Control.Attributes
        {
            public DirectionType Direction;
            public Style style;
            public AnimationAttributes AnimationAttrs;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                Direction = attrs.Direction;
                style = attrs.style;
                AnimationAttrs = attrs.AnimationAttrs;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
    }
}
