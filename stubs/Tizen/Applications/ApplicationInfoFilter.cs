// Stand-in for the OS installed-app filter (Tizen.Applications.ApplicationInfoFilter): properties an app must have.
using System.Collections.Generic;

namespace Tizen.Applications
{
    public class ApplicationInfoFilter
    {
        /// <summary>Property (PACKAGE_INFO_PROP_APP_TYPE: the app type) and the value it must have.</summary>
        public IDictionary<string, string> Filter { get; } = new Dictionary<string, string>();

        internal virtual bool Matches(ApplicationInfo info)
        {
            foreach (var kv in Filter)
            {
                string value = kv.Key == "PACKAGE_INFO_PROP_APP_TYPE" ? info.ApplicationType : null;
                if (value != kv.Value)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
