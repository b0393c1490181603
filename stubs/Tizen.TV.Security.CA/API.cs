// Stand-in for the TV's conditional-access library (Tizen.TV.Security.CA.API): its operator profiles, general calls
// and signal subscriber. No operator module is inserted here: no operator profile is installed.
namespace Tizen.TV.Security.CA
{
    public static class API
    {
        private static readonly OperatorProfile operatorProfile = new OperatorProfile();
        private static readonly General general = new General();

        public static OperatorProfile GetOperatorProfile() => operatorProfile;

        public static General GetGeneral() => general;

        public static SignalSubscriber GetSignalSubscriber(SignalSubscriber.SignalCallback callback) => new SignalSubscriber(callback);

        private static readonly OperatorApplications.OperatorApplicationsAPI operatorApplications = new OperatorApplications.OperatorApplicationsAPI();

        public static OperatorApplications.OperatorApplicationsAPI GetOperatorApplications() => operatorApplications;
    }
}
