/*
 * Tests of the TV service API against the stubbed channel list. Each test creates a navigation,
 * source control or signal subscriber from TVServiceAPI.Instance(), then checks both the int
 * result (1 when accepted, -1 when refused or unanswered) and the values written back. Current
 * source and service are shared per process, so the "BroadcastService" collection keeps these
 * tests from running in parallel with each other.
 */
using System.Collections.Generic;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.Utils;
using Xunit;

namespace FrontEnd.Tests.TVService
{
    // One class: the service's state (current source and service) is one per process, so these run one after another.
    // The channel list is stubs/native/tvs-channels.txt.
    [Collection("BroadcastService")]
    public class TVServiceTests
    {
        [Fact]
        public void ChannelListIsReadAndParsed()
        {
            using IServiceNavigation navigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main);
            var services = new List<ServiceData>();
            int count = 0;

            // The list and the count are separate calls, each returning 1; the count of 3 matches
            // the three IDs read.
            Assert.Equal(1, navigation.GetServiceList(new CriteriaHelper(), services));
            Assert.Equal(1, navigation.GetServiceCount(new CriteriaHelper(), ref count));
            Assert.Equal(3, count);
            // The IDs are compared in list order, so the parse is expected to keep the file's
            // order.
            Assert.Equal(new ulong[] { 1001, 1002, 1003 }, services.ConvertAll(s => s.GetServiceId()));
            Assert.Equal("Nine News", services[1].GetServiceName());
            Assert.Equal(9, services[1].GetMajor());
            Assert.Equal(ChannelType.DTV, services[1].GetChannelType());
        }

        [Fact]
        public void ServiceSetIsReadBackAndAnUnknownOneIsRefused()
        {
            using IServiceNavigation navigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main, 0);
            var current = new ServiceData();

            // The ID 1003 is in the list and is accepted. The ID 4242 is refused with -1, and the
            // read-back still gives 1003, so a refused set leaves the current service unchanged.
            Assert.Equal(1, navigation.SetService(1003));
            Assert.Equal(-1, navigation.SetService(4242));
            Assert.Equal(1, navigation.GetCurrentServiceInfo(new CriteriaHelper(), current));
            Assert.Equal(1003UL, current.GetServiceId());
            Assert.Equal("Eleven Sports", current.GetServiceName());
        }

        [Fact]
        public void SourceSwitchIsReadBack()
        {
            using ISourceControl control = TVServiceAPI.Instance().CreateSourceControl(Profile.Main);
            Source source = Source.Undefined;

            // The source is read back through a ref parameter that starts as Undefined, so HDMI1
            // shows the read wrote it.
            Assert.Equal(1, control.SetSource(Source.HDMI1));
            Assert.Equal(1, control.GetCurrentSourceInfo(ref source));
            Assert.Equal(Source.HDMI1, source);
        }

        [Fact]
        public void SubscribedSignalReachesTheCallbackUntilUnsubscribed()
        {
            var received = new List<(SignalType, Profile, int, object)>();
            var userData = new object();
            // The callback records the signal type, profile, first int of the data and user
            // object, and returns 0.
            ISignalSubscriber subscriber = TVServiceAPI.Instance().CreateSignalSubscriber(
                (type, profile, screen, data, user) => { unsafe { received.Add((type, profile, data.l[0], user)); } return 0; });
            using ISourceControl control = TVServiceAPI.Instance().CreateSourceControl(Profile.Main);

            Assert.Equal(1, subscriber.Subscribe(SignalType.SignalSourceChanged, userData));
            control.SetSource(Source.HDMI2);
            Assert.Equal(1, subscriber.Unsubscribe(SignalType.SignalSourceChanged));
            // This set comes after Unsubscribe, so only the HDMI2 change is expected in received.
            control.SetSource(Source.TUNER);

            // userData must come back as the same object passed to Subscribe.
            Assert.Equal(new[] { (SignalType.SignalSourceChanged, Profile.Main, (int)Source.HDMI2, userData) }, received);
        }

        [Fact]
        public void CallTheServiceDoesNotAnswerLeavesTheOutValues()
        {
            using IServiceNavigation navigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main);
            ulong serviceId = 7;
            Source source = Source.HDMI3;

            // When the call gets no answer it returns -1 and both ref values keep their starting
            // values, 7 and HDMI3.
            Assert.Equal(-1, navigation.GetStartService(ref serviceId, ref source));
            Assert.Equal(7UL, serviceId);
            Assert.Equal(Source.HDMI3, source);
        }

        [Fact]
        public void CriteriaWithANullNameAreSentAndSelectNoService()
        {
            using IServiceNavigation navigation = TVServiceAPI.Instance().CreateServiceNavigation(Profile.Main);
            var criteria = new CriteriaHelper();
            criteria.Where(CriteriaItemEnum.ServiceName, null);
            // The count starts at -1, so a result of 0 proves the call wrote it.
            int count = -1;

            Assert.Equal(1, navigation.GetServiceCount(criteria, ref count));
            Assert.Equal(0, count);
        }

        [Fact]
        public void MongolianLocaleGivesMongolian()
        {
            // The locale's language part, mn, maps to MON; the same holds for bs and BOS below.
            Assert.Equal(LanguageCode.MON, UnicodeConverter.ConvertTextToLanguageCode("mn_MN.utf8"));
        }

        [Fact]
        public void BosnianLocaleGivesBosnian()
        {
            Assert.Equal(LanguageCode.BOS, UnicodeConverter.ConvertTextToLanguageCode("bs_BA.utf8"));
        }
    }
}
