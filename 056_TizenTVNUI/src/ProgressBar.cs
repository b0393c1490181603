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
            public float OffsetX;
            public float OpacityMax;
            public float OpacityMin;
            public int Part1Duration;
            public int Part2Duration;
        }

        public new class Attributes : Control.Attributes
        {
            public DirectionType Direction;
            public Style style;
            public AnimationAttributes AnimationAttrs;
            public Tizen.NUI.Color ProgressColor;
            public Tizen.NUI.Color BufferColor;
            public Tizen.NUI.Color TrackColor;
            public string LoadingImageURL;
            public float? DisabledOpacity;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                Direction = attrs.Direction;
                style = attrs.style;
                AnimationAttrs = attrs.AnimationAttrs;
                ProgressColor = attrs.ProgressColor;
                BufferColor = attrs.BufferColor;
                TrackColor = attrs.TrackColor;
                LoadingImageURL = attrs.LoadingImageURL;
                DisabledOpacity = attrs.DisabledOpacity;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
    }
}
