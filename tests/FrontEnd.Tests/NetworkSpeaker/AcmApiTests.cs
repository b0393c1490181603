/*
 * Tests the network speaker API's group lifecycle, node naming, multiroom events and mode values
 * against the process-wide speaker state. Speaker builds a setting node with a MAC derived from
 * its id, and Mac copies a MAC out of a fixed buffer so it can be compared. StartNetworkSpeaker
 * takes the nodes by ref, and status codes are plain integers: 0 for a successful start, -3 for a
 * start while a group runs, 1 for a successful stop and 0 for a stop with nothing running.
 */
using System.Linq;
using Tizen.TV.Network.Speaker;
using Xunit;

namespace FrontEnd.Tests.NetworkSpeaker
{
    // The speaker stand-in keeps one state for the process: the tests of this class run one after another and each
    // stops the group it starts.
    public class AcmApiTests
    {
        /// <summary>
        /// This is unsafe because m_strMac is a fixed buffer written in place. Byte i is id+i,
        /// truncated to a byte, so 0x20 gives 20 21 22 23 24 25 and 0xFE wraps around to FE FF 00
        /// 01 02 03.
        /// </summary>
        private static unsafe AcmApi.NetSpkSettingNodInfo Speaker(byte id, string name)
        {
            var node = new AcmApi.NetSpkSettingNodInfo { m_nConfigID = id, m_strName = name };
            for (int i = 0; i < AcmApi.SpeakerMacSize; i++)
            {
                node.m_strMac[i] = (byte)(id + i);
            }
            return node;
        }

        /// <summary>
        /// Copies the fixed buffer into a managed array so that Assert.Equal can compare it.
        /// </summary>
        private static unsafe byte[] Mac(AcmApi.NetSpkInfo info)
        {
            var mac = new byte[AcmApi.SpeakerMacSize];
            for (int i = 0; i < mac.Length; i++)
            {
                mac[i] = info.m_strMac[i];
            }
            return mac;
        }

        [Fact]
        public void StartedGroupIsActiveAndListedUntilStopped()
        {
            var speakers = new[] { Speaker(0x10, "Left"), Speaker(0x20, "Right") };
            // The mode passed here, 3, is what GetNetSpkSystemMode reports below.
            Assert.Equal(0, AcmApi.StartNetworkSpeaker(3, ref speakers, 0));
            try
            {
                AcmApi.NetSpkInfo[] active = AcmApi.GetActiveNetSpkInfo(out string group, out string type, out int count);
                Assert.Equal(2, count);
                Assert.Equal(new[] { "Left", "Right" }, active.Select(s => s.m_strName));
                Assert.Equal(new byte[] { 0x20, 0x21, 0x22, 0x23, 0x24, 0x25 }, Mac(active[1]));

                AcmApi.NetSpkListInfo[] lists = AcmApi.GetNetSpkListInfo(out int listCount);
                Assert.Equal(1, listCount);
                // m_nSelected is 1 for the list of the running group.
                Assert.Equal(1, lists[0].m_nSelected);
                Assert.Equal(new[] { "Left", "Right" }, lists[0].m_SpeakerList.Select(s => s.m_strName));
                Assert.Equal(3, AcmApi.GetNetSpkSystemMode());
                // A group of two speakers gives a surround channel number of 2.
                Assert.Equal(2, AcmApi.GetSurroundChannelNumber());

                // A second start while the group runs is refused with "already running".
                Assert.Equal(-3, AcmApi.StartNetworkSpeaker(3, ref speakers, 0));
            }
            finally
            {
                Assert.Equal(1, AcmApi.StopNetworkSpeaker(0));
            }

            // With no group, the list holds one empty entry and a second stop fails.
            AcmApi.NetSpkListInfo[] none = AcmApi.GetNetSpkListInfo(out int noneCount);
            // Callers must rely on the count, not the array length, since the array still has one
            // element when the count is 0.
            Assert.Equal(0, noneCount);
            Assert.Equal(0, none.Single().m_nSpeakerCount);
            Assert.Equal(0, AcmApi.StopNetworkSpeaker(0));
        }

        [Fact]
        public void SpeakerNamedIsListedAsANode()
        {
            AcmApi.SetNetSpkName(new byte[] { 0x30, 1, 2, 3, 4, 5 }, 7, "Kitchen");
            AcmApi.NetSpkNodeInfo[] nodes = AcmApi.GetNetSpkNodeList(out int count);
            Assert.Equal(count, nodes.Length);
            // Other nodes may be listed as well; only a node with this name and IP 7 is required.
            Assert.Contains(nodes, n => n.m_strName == "Kitchen" && n.m_nIP == 7);
        }

        [Fact]
        public void MultiroomChangesReachSubscribersUntilTheyLeave()
        {
            int changes = 0;
            System.EventHandler<MultiroomChangeEvent> handler = (s, e) => changes++;
            // Start and stop each raise MultiroomChanged once, so two changes arrive while the
            // handler is attached and none after it is removed.
            AcmApi.MultiroomChanged += handler;
            var speakers = new[] { Speaker(0x40, "Den") };
            AcmApi.StartNetworkSpeaker(1, ref speakers, 0);
            AcmApi.StopNetworkSpeaker(0);
            AcmApi.MultiroomChanged -= handler;
            Assert.Equal(2, changes);

            AcmApi.StartNetworkSpeaker(1, ref speakers, 0);
            AcmApi.StopNetworkSpeaker(0);
            Assert.Equal(2, changes);
        }

        [Fact]
        public void MultiroomLinkUiModeIsKept()
        {
            // A return of 0 means the mode was set, and the getter then returns the same 2.
            Assert.Equal(0, AcmApi.SetMultiroomLinkUiMode(2));
            Assert.Equal(2, AcmApi.GetMultiroomLinkUiMode());
            Assert.True(AcmApi.CanSelectMultiroomLink());
        }

        [Fact]
        public void SpeakerFeatureAndSoundTestAnswer()
        {
            Assert.True(AcmApi.FlagEnableNetworkSpeaker());
            Assert.True(AcmApi.bisAcmServiceLaunched());
            // The sound test uses the same codes as the group: 0 for start and 1 for stop.
            Assert.Equal(0, AcmApi.StartSoundTest());
            Assert.Equal(1, AcmApi.StopSoundTest());
            Assert.Equal(1, AcmApi.DisableQSymphonyAndResumeSingle());
        }
    }
}
