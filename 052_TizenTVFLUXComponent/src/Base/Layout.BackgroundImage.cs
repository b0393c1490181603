using System;

namespace Tizen.TV.FLUX.Component
{
    public partial class Layout
    {
        /// <summary>The path of the picture behind the layout's children (none until set).</summary>
        public string BackgroundImage { get; set; }
    }
}
