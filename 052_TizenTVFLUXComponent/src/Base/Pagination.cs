using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The page dots of a banner: one dot a page, the current one marked.</summary>
    public class Pagination : PaginationBase
    {
        public Pagination()
        {
        }

        public Pagination(string preset) : base(preset)
        {
        }
    }
}
