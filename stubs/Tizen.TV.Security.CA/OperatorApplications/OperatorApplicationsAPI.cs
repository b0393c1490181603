// Stand-in for the TV's conditional-access library (Tizen.TV.Security.CA.OperatorApplications): the operator's apps; no operator module is inserted here, so none has an address and none launches.
namespace Tizen.TV.Security.CA.OperatorApplications
{
    public class OperatorApplicationsAPI
    {
        /// <summary>An operator app's information: its address (none here).</summary>
        public class ApplicationInfo
        {
            public string applicationURL;
        }

        public ApplicationInfo GetApplicationInfo(OperatorAppType type) => new ApplicationInfo();

        /// <summary>Launches the operator's app of that kind: none is installed here (false).</summary>
        public bool TryLaunchOperatorApplication(OperatorAppType type) => false;
    }
}
