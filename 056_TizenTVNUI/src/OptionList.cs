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
            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
            }

            public override Control.Attributes Clone()
            {
                return new Attributes(this);
            }
        }
    }
}
