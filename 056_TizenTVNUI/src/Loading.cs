/*
 * Declares the Loading control and its Attributes, which carry a list of frame images and a frame
 * rate; OnUpdate only records the attributes, and stores null when they are not
 * Loading.Attributes.
 */
namespace Tizen.TV.NUI
{
    /// <summary>A loading indicator: a sequence of frame images played at a rate.</summary>
    public class Loading : Control
    {
        public Loading() : base()
        {
        }

        public Loading(string style, string name = null) : base(style, name)
        {
        }

        public new class Attributes : Control.Attributes
        {
            public int FPS;
            public string[] ImageArray;

            public Attributes() : base()
            {
            }

            /// <summary>
            /// Copies FPS and the array reference, so both objects share one ImageArray; a null
            /// source keeps the defaults.
            /// </summary>
            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                FPS = attrs.FPS;
                ImageArray = attrs.ImageArray;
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
