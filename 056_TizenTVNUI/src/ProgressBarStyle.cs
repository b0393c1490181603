/*
 * Maps a progress bar style name to a new ProgressBar.Attributes, through one shared instance
 * reached from Instance. GetAttr first sets the values every recognised style shares: horizontal
 * direction, track color and disabled opacity. A switch on the exact style string then adds the
 * variant's style enum and colors. The two buffering variants also get an animation and a loading
 * image, and high-contrast state swaps their colors and image. An unrecognised name yields null
 * instead of attributes.
 */
using UIConfig = Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.NUI
{
    internal class ProgressBarStyle : Style
    {
        /// <summary>
        /// Created on the first read of Instance and reused on every later read. The private
        /// constructor keeps Instance as the only way to obtain an object.
        /// </summary>
        private static ProgressBarStyle instance = null;
        public static ProgressBarStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ProgressBarStyle();
                }
                return instance;
            }
        }

        private ProgressBarStyle()
        {

        }

        /// <summary>
        /// Builds a new attributes object on every call, so two calls never hand back the same
        /// object. Only style and highContrastState pick values here; enlargeState appears only in
        /// the log line.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            ProgressBar.Attributes A = new ProgressBar.Attributes()
            {
                Direction = ProgressBar.DirectionType.Horizontal,
            };

            TNLog.I("style = " + style + ", highContrastState = " + highContrastState.ToString() + ", enlargeEnabled = " + enlargeState.ToString());

            // Set before the switch, so every recognised style gets this track color and opacity
            // 0.2. A case would have to assign them again for its variant to differ.
            A.TrackColor = new Tizen.NUI.Color(0.6431373f, 0.7019608f, 0.7490196f, 0.6f);
            A.DisabledOpacity = 0.2f;

            // Style names match exactly, including case: "c_progressbar_white" falls through to
            // default and returns null.
            switch (style)
            {
                case "C_ProgressBar_White":
                    A.style = ProgressBar.Style.White;
                    // For White, and likewise Black and both buffering styles, high contrast
                    // replaces the colors. Progress and buffer then share one RGB and differ only
                    // in alpha, 1 versus 0.3.
                    if (highContrastState == false)
                    {
                        A.ProgressColor = new Tizen.NUI.Color(0.18039216f, 0.6901961f, 0.78431374f, 1f);
                        A.BufferColor = new Tizen.NUI.Color(0f, 0.59607846f, 0.7058824f, 0.3f);
                    }
                    else
                    {
                        A.ProgressColor = new Tizen.NUI.Color(0.972549f, 0.9882353f, 0.007843138f, 1f);
                        A.BufferColor = new Tizen.NUI.Color(0.972549f, 0.9882353f, 0.007843138f, 0.3f);
                    }
                    break;
                case "C_ProgressBar_WhiteBuffering":
                    A.style = ProgressBar.Style.WhiteBuffering;
                    // These animation values are identical to the ones BlackBuffering sets;
                    // changing one copy without the other makes the two variants animate
                    // differently.
                    A.AnimationAttrs = new ProgressBar.AnimationAttributes()
                    {
                        Part1Duration = 167,
                        Part2Duration = 16400,
                        OffsetX = 1127.4f,
                        OpacityMin = 0.0f,
                        OpacityMax = 1.0f,
                    };

                    if (highContrastState == false)
                    {
                        A.ProgressColor = new Tizen.NUI.Color(0.18039216f, 0.6901961f, 0.78431374f, 1f);
                        A.BufferColor = new Tizen.NUI.Color(0f, 0.59607846f, 0.7058824f, 0.3f);
                        // BlackBuffering in normal contrast loads this same white buffering image.
                        // Both buffering styles switch to the high-contrast image otherwise.
                        A.LoadingImageURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progressbar/c_progressbar_white_buffering.png");
                    }
                    else
                    {
                        A.ProgressColor = new Tizen.NUI.Color(0.972549f, 0.9882353f, 0.007843138f, 1f);
                        A.BufferColor = new Tizen.NUI.Color(0.972549f, 0.9882353f, 0.007843138f, 0.3f);
                        A.LoadingImageURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progressbar/c_progressbar_highcontrast_buffering.png");
                    }
                    break;
                case "C_ProgressBar_WhiteRecording":
                    A.style = ProgressBar.Style.WhiteRecording;
                    // Recording and time-shift styles ignore highContrastState and set no
                    // BufferColor, so it keeps the value ProgressBar.Attributes starts with. Their
                    // progress colors are the same in the White and Black palettes.
                    A.ProgressColor = new Tizen.NUI.Color(0.94509804f, 0.23921569f, 0.23921569f, 1f);
                    break;
                case "C_ProgressBar_WhiteTimeShift":
                    A.style = ProgressBar.Style.WhiteTimeShift;
                    A.ProgressColor = new Tizen.NUI.Color(0.30588236f, 0.77254903f, 0.25882354f, 1f);
                    break;
                case "C_ProgressBar_Black":
                    A.style = ProgressBar.Style.Black;
                    if (highContrastState == false)
                    {
                        // Black's normal-contrast progress color is (1,1,1,1); the buffer color
                        // below is the same RGB at alpha 0.3.
                        A.ProgressColor = new Tizen.NUI.Color(1f, 1f, 1f, 1f);
                        A.BufferColor = new Tizen.NUI.Color(1f, 1f, 1f, 0.3f);
                    }
                    else
                    {
                        A.ProgressColor = new Tizen.NUI.Color(0.972549f, 0.9882353f, 0.007843138f, 1f);
                        A.BufferColor = new Tizen.NUI.Color(0.972549f, 0.9882353f, 0.007843138f, 0.3f);
                    }
                    break;
                case "C_ProgressBar_BlackBuffering":
                    A.style = ProgressBar.Style.BlackBuffering;
                    A.AnimationAttrs = new ProgressBar.AnimationAttributes()
                    {
                        Part1Duration = 167,
                        Part2Duration = 16400,
                        OffsetX = 1127.4f,
                        OpacityMin = 0.0f,
                        OpacityMax = 1.0f,
                    };

                    if (highContrastState == false)
                    {
                        A.ProgressColor = new Tizen.NUI.Color(1f, 1f, 1f, 1f);
                        A.BufferColor = new Tizen.NUI.Color(1f, 1f, 1f, 0.3f);
                        A.LoadingImageURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progressbar/c_progressbar_white_buffering.png");
                    }
                    else
                    {
                        A.ProgressColor = new Tizen.NUI.Color(0.972549f, 0.9882353f, 0.007843138f, 1f);
                        A.BufferColor = new Tizen.NUI.Color(0.972549f, 0.9882353f, 0.007843138f, 0.3f);
                        A.LoadingImageURL = UIConfig.ResourceUtility.GetCommonResourcePath("component/c_progressbar/c_progressbar_highcontrast_buffering.png");
                    }
                    break;
                case "C_ProgressBar_BlackRecording":
                    A.style = ProgressBar.Style.BlackRecording;
                    A.ProgressColor = new Tizen.NUI.Color(0.94509804f, 0.23921569f, 0.23921569f, 1f);
                    break;
                case "C_ProgressBar_BlackTimeShift":
                    A.style = ProgressBar.Style.BlackTimeShift;
                    A.ProgressColor = new Tizen.NUI.Color(0.30588236f, 0.77254903f, 0.25882354f, 1f);
                    break;
                default:
                    // Unknown style: the partly filled object is dropped and null is returned, so
                    // callers must check the result before using it.
                    return null; ;
            }
            return A;
        }
    }
}
