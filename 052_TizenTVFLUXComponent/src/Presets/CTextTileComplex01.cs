using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TextTileComplex_01" of a complex text tile.</summary>
    public class CTextTileComplex01 : TextTileComplexPresetBase
    {
        public CTextTileComplex01() : base()
        {
        }
    }
}
