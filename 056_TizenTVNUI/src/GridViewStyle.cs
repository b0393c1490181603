/*
 * Supplies grid view attributes for the C_Grid style only. Focused items scale to 1.2 times,
 * growing on an elastic curve and shrinking back on an ease-out curve, with durations taken from
 * the shared focus constants.
 */
namespace Tizen.TV.NUI
{
    internal class GridViewStyle : Style
    {
        private static GridViewStyle instance;

        public static GridViewStyle Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GridViewStyle();
                }
                return instance;
            }
        }

        /// <summary>
        /// The size, enlarge and contrast arguments are not read, and any other style name returns
        /// null.
        /// </summary>
        internal override Control.Attributes GetAttr(string style, Tizen.NUI.Size newSize, bool enlargeState, EnlargeType enlargeType, bool highContrastState)
        {
            GridView.Attributes attr = new GridView.Attributes();

            switch (style)
            {
                case "C_Grid":
                    attr.FocusInScaleFactor = 1.2f;
                    attr.FocusInScaleAnimationAttrs = new AnimationAttributes()
                    {
                        CurveType = AnimationCurve.Elastic,
                        Duration = Constants.DURATION_FOCUS_IN
                    };
                    attr.FocusOutScaleAnimationAttrs = new AnimationAttributes()
                    {
                        CurveType = AnimationCurve.Out,
                        Duration = Constants.DURATION_FOCUS_OUT
                    };
                    break;
                default:
                    return null;
            }

            return attr;
        }
    }
}
