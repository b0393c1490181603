namespace Tizen.TV.NUI
{
    /// <summary>A text input field; its style gives the backgrounds of its five states (normal, focused, normal again, disabled, selected).</summary>
    public class InputField : Control
    {
        public InputField() : base()
        {
        }

        public InputField(string style, string name = null) : base(style, name)
        {
        }

        public new class Attributes : Control.Attributes
        {
            public ImageAttributes[] BackgroundAttrsArry = new ImageAttributes[5];

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                BackgroundAttrsArry = attrs.BackgroundAttrsArry;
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
