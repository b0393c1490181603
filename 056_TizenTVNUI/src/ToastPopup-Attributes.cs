using Tizen.NUI.BaseComponents;
using Tizen.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Class ToastPopup The simple popup contorl with text.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    public partial class ToastPopup
    {
        /// <summary>
        /// ToastPopup Atrributes.
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public new class Attributes : Control.Attributes
        {
            /// <summary>
            /// ToastPopup's Size.
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            public Size Size = null;

            /// <summary>
            /// ToastPopup's background image.
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            public ImageAttributes BackgroundAttrs = null;

            /// <summary>
            /// ToastPopup's text.
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            public TextAttributes TextAttrs = null;

            /// <summary>
            /// ToastPopup's left margin for text.
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            public float LeftMargin = 44;

            /// <summary>
            /// ToastPopup's right margin for text.
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            public float RightMargin = 44;

            /// <summary>
            /// ToastPopup's minimum size.
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            public Size2D MinSize2D = new Size2D(326, 130);

            /// <summary>
            /// Initializes a new instance of the <see cref="Attributes"/> class.
            /// </summary>
            /// <since_tizen> 6 </since_tizen>
            public Attributes() : base()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Attributes"/> class.
            /// </summary>
            /// <param name="attrs">.</param>
            /// <since_tizen> 6 </since_tizen>
            public Attributes(Attributes attrs) : base(attrs)
            {
                // A null source leaves every field at its default.
                if(attrs == null)
                {
                    return;
                }

                if(attrs.Size != null)
                {
                    // Size and MinSize2D are copied into new objects, because UpdateSize and
                    // NaturalWidth write into toastPopupAttrs.Size. Sharing them would change the
                    // source as well.
                    Size = new Size(attrs.Size.Width, attrs.Size.Height, 0);
                }
                if(attrs.BackgroundAttrs != null)
                {
                    BackgroundAttrs = attrs.BackgroundAttrs.Clone() as ImageAttributes;
                }

                if(attrs.TextAttrs != null)
                {
                    TextAttrs = attrs.TextAttrs.Clone() as TextAttributes;
                }
                // Margins are plain values and are always copied. The defaults of 44 each add 88
                // to the natural width.
                LeftMargin = attrs.LeftMargin;
                RightMargin = attrs.RightMargin;
                // A null MinSize2D in the source keeps the default 326x130 here, so the copy never
                // ends up without a minimum.
                if(attrs.MinSize2D != null)
                {
                    MinSize2D = new Size2D(attrs.MinSize2D.Width, attrs.MinSize2D.Height);
                }
            }

            /// <summary>
            /// Clone Setting value of ToastPopup form Attribues.
            /// </summary>
            /// <returns>Clone Attributes.</returns>
            /// <since_tizen> 6 </since_tizen>
            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
    }
}
