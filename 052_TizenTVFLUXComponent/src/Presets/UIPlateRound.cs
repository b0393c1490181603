using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "I_UIPlateRound": a UI plate of round plates.</summary>
    public class UIPlateRound : UIPlatePreset
    {
        public UIPlateRound() : base("Round")
        {
        }
    }
}
