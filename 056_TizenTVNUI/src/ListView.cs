using System;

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
    }
}
