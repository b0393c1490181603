/*
 * Declares the Pagination control and its Attributes: dot size, gap, normal background, and two
 * frame sequences, each with its own rate, for focus in and focus out. OnUpdate only records the
 * attributes and stores null when they are not Pagination.Attributes. Clone goes through the copy
 * constructor, so the copy keeps the derived type.
 */
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>A pagination: a row of page dots, the focused one played in and out as frame sequences.</summary>
    public class Pagination : Control
    {
        public Pagination() : base()
        {
        }

        public Pagination(string style, string name = null) : base(style, name)
        {
        }

        public new class Attributes : Control.Attributes
        {
            public Size IndicatorSize;
            public float IndicatorGap;
            public string IndicatorNormalBG;
            public string[] IndicatorFocusInImages;
            public int IndicatorFocusInFPS;
            public string[] IndicatorFocusOutImages;
            public int IndicatorFocusOutFPS;

            public Attributes() : base()
            {
            }

            /// <summary>
            /// Copies field by field, so both image arrays are shared with the source; a null
            /// source returns with every field at its default.
            /// </summary>
            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                IndicatorSize = attrs.IndicatorSize;
                IndicatorGap = attrs.IndicatorGap;
                IndicatorNormalBG = attrs.IndicatorNormalBG;
                IndicatorFocusInImages = attrs.IndicatorFocusInImages;
                IndicatorFocusInFPS = attrs.IndicatorFocusInFPS;
                IndicatorFocusOutImages = attrs.IndicatorFocusOutImages;
                IndicatorFocusOutFPS = attrs.IndicatorFocusOutFPS;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }

        /// <summary>Keeps the attributes in force.</summary>
        protected override void OnUpdate(Control.Attributes attrs)
        {
            this.attrs = attrs as Attributes;
        }
    }
}
