using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "I_UIPlate": a UI plate of rectangular plates.</summary>
    public class UIPlateRect : UIPlatePreset
    {
        public UIPlateRect() : base("Rect")
        {
        }
    }
}
