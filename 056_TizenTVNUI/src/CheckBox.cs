namespace Tizen.TV.NUI
{
    /// <summary>A check box: a selection that toggles.</summary>
    public class CheckBox : Selection
    {
        public CheckBox() : base()
        {
        }

        /// <summary>A check box's attributes: a selection's (its box, check images and texts by state).</summary>
        public new class Attributes : Selection.Attributes
        {
            public Attributes() : base()
            {
            }

            public Attributes(Attributes attrs) : base(attrs)
            {
            }

            /// <summary>A copy of the attributes (the arrays shared).</summary>
            public override Control.Attributes Clone()
            {
                return (Control.Attributes)MemberwiseClone();
            }
        }
    }
}
