/*
 * Sets values through the static SSCBridgeAPI and reads them straight back: sound mode with its
 * change event, equalizer bands, woofer level and speaker route. It also checks the no-soundbar
 * state and the equalizer's input checks. Because the API is static, the values set persist for
 * the rest of the process.
 */
using System;
using Tizen.TV.Connectivity.ExternalSpeaker;
using Xunit;

namespace FrontEnd.Tests.ExternalSpeaker
{
    public class SSCBridgeTests
    {
        [Fact]
        public void SoundModeSetIsReadBackAndRaisesSoundmodeChanged()
        {
            SoundmodeType? seen = null;
            // Nullable, so seen stays null if the event never fires; the handler keeps the last
            // mode raised.
            EventHandler<SoundmodeEventArgs> handler = (s, e) => seen = e.Soundmode;
            SSCBridgeAPI.SoundmodeChanged += handler;
            Assert.Equal(0, SSCBridgeAPI.SetMode(SoundmodeType.Cinema));
            SSCBridgeAPI.SoundmodeChanged -= handler;

            Assert.Equal(SoundmodeType.Cinema, SSCBridgeAPI.GetMode());
            Assert.Equal(SoundmodeType.Cinema, seen);
        }

        [Fact]
        public void EqualizerAndWooferSetAreReadBack()
        {
            // Seven values, one per band; the last test shows that five values, or a value of 14,
            // are refused with ArgumentException.
            var bands = new[] { 1, 2, 3, 4, 5, 6, 7 };
            SSCBridgeAPI.SetEqualizerLevel(bands);
            SSCBridgeAPI.SetWooferLevel(WooferLevel.Plus3);

            Assert.Equal(bands, SSCBridgeAPI.GetEqualizerLevel());
            Assert.Equal(WooferLevel.Plus3, SSCBridgeAPI.GetWooferLevel());
        }

        [Fact]
        public void SpeakerSelectionSetIsReadBack()
        {
            SSCBridgeAPI.SetSpeakerSelection(RouteValues.SOUND_TV_OUTPUT_RECEIVER);
            Assert.Equal((int)RouteValues.SOUND_TV_OUTPUT_RECEIVER, SSCBridgeAPI.GetSpeakerSelection());
        }

        [Fact]
        public void WithoutSoundbarNothingIsConnectedAndTheSpeakerListIsOneEmptyEntry()
        {
            Assert.Equal(SoundbarConnectionStatus.Disconnected, SSCBridgeAPI.IsSoundBarConnected());
            var list = SSCBridgeAPI.GetSCL(out int count);
            Assert.Equal(0, count);
            // With no soundbar, count is 0, yet the returned list still holds exactly one entry,
            // whose name is empty.
            Assert.Equal("", Assert.Single(list).m_strName);
        }

        [Fact]
        public void EqualizerOfWrongBandCountOrRangeIsRefused()
        {
            Assert.Throws<ArgumentException>(() => SSCBridgeAPI.SetEqualizerLevel(new[] { 1, 2, 3, 4, 5 }));
            Assert.Throws<ArgumentException>(() => SSCBridgeAPI.SetEqualizerLevel(new[] { 1, 2, 3, 4, 5, 6, 14 }));
        }
    }
}
