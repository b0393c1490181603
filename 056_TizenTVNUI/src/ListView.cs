using System;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>A vertical list: a LinearView laid out top to bottom.</summary>
    public class ListView : LinearView
    {
        public ListView() : base()
        {
        }

        public ListView(string style, string name = null) : base(style, name)
        {
        }

        /// <summary>The index of the focused item of the list (its one group); setting it moves the focus there.</summary>
        public int FocusItemIndex
        {
            get
            {
                return curFocusItemIndex;
            }
            set
            {
                SetFocusTo(0, value, true);
            }
        }

        /// <summary>The list's attributes: its margins, shadows and focus-scale and scroll motions.</summary>
        public new class Attributes : LinearView.Attributes
        {
            public Vector4 Margin;
            public ImageAttributes TopShadowImageAttrs;
            public ImageAttributes BottomShadowImageAttrs;
            public float? FocusInScaleFactor;
            public AnimationAttributes FocusInScaleAnimationAttrs;
            public AnimationAttributes FocusOutScaleAnimationAttrs;
            public AnimationAttributes ScrollAnimationAttrs;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base()
            {
                if (attrs == null)
                {
                    return;
                }
                Margin = attrs.Margin;
                TopShadowImageAttrs = attrs.TopShadowImageAttrs;
                BottomShadowImageAttrs = attrs.BottomShadowImageAttrs;
                FocusInScaleFactor = attrs.FocusInScaleFactor;
                FocusInScaleAnimationAttrs = attrs.FocusInScaleAnimationAttrs;
                FocusOutScaleAnimationAttrs = attrs.FocusOutScaleAnimationAttrs;
                ScrollAnimationAttrs = attrs.ScrollAnimationAttrs;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
    }
}
