using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TextTileDoubleLine_01" of a two-line text tile.</summary>
    public class CTextTileDoubleLine01 : TextTileDoubleLinePresetBase
    {
        public CTextTileDoubleLine01() : base()
        {
        }
    }
}
