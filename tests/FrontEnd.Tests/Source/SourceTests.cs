/*
 * Switches the active input to HDMI2 after checking that it exists, then reads the current source
 * back; each call is expected to answer 0.
 */
using Tizen.TV.System.Source;
using Tizen.TV.System.Source.EPSystemAPIEnum;
using Xunit;

namespace FrontEnd.Tests.SystemSource
{
    public class SourceTests
    {
        [Fact]
        public void SourceSetIsReadBack()
        {
            Assert.Equal(0, SourceAPI.CheckSourceExisted((int)EPSourceType.HDMI2));
            Assert.Equal(0, SourceAPI.SetSource((int)EPSourceType.HDMI2, 0));
            // Starts at -1 so that a read which leaves it untouched fails the last check.
            int source = -1;
            Assert.Equal(0, SourceAPI.GetSource(ref source, 0));
            Assert.Equal((int)EPSourceType.HDMI2, source);
        }
    }
}
