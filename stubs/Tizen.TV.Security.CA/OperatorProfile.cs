// Stand-in for the TV's conditional-access library (Tizen.TV.Security.CA.OperatorProfile): the installed operator
// profiles (none here).
using System.Collections.Generic;

namespace Tizen.TV.Security.CA
{
    public class OperatorProfile
    {
        public class OperatorProfileData
        {
            public int slotId;
            public string m_uuid;
            public string name;
            public uint tvMode;
            public int launcher_position;
            public string launcher_logo_path;
            public string source_logo_path;
            public int profileType;
        }

        public bool GetInstalledOperatorProfiles(out List<OperatorProfileData> profiles)
        {
            profiles = new List<OperatorProfileData>();
            return true;
        }
    }
}
