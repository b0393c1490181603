using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_TextTileComplex_03" of a complex text tile.</summary>
    public class CTextTileComplex03 : TextTileComplexPresetBase
    {
        public CTextTileComplex03() : base()
        {
        }
    }
}
