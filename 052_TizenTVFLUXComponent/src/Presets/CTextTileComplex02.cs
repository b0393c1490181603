using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TextTileComplex_02" of a complex text tile.</summary>
    public class CTextTileComplex02 : TextTileComplexPresetBase
    {
        public CTextTileComplex02() : base()
        {
        }
    }
}
