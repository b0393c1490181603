namespace Tizen.TV.NUI
{
    /// <summary>The option list a Dropdown opens: a ListView of its options.</summary>
    public class OptionList : ListView
    {
        public OptionList() : base()
        {
        }

        public new class Attributes : ListView.Attributes
        {
            public ImageAttributes BGImageAttrs;
            public ImageAttributes CoverImageAttrs;
            public ListView.Attributes ListAttrs;
            public TextItem.Attributes ItemAttrs;

            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                BGImageAttrs = attrs.BGImageAttrs;
                CoverImageAttrs = attrs.CoverImageAttrs;
                ListAttrs = attrs.ListAttrs;
                ItemAttrs = attrs.ItemAttrs;
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
    }
}
