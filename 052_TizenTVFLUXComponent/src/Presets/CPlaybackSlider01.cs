using System;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>The preset "C_PlaybackSlider_01" of a playback slider.</summary>
    public class CPlaybackSlider01 : SliderPresetBase
    {
        public CPlaybackSlider01() : base()
        {
        }
    }
}
