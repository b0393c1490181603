using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TextTileComplex_04" of a complex text tile.</summary>
    public class CTextTileComplex04 : TextTileComplexPresetBase
    {
        public CTextTileComplex04() : base()
        {
        }
    }
}
