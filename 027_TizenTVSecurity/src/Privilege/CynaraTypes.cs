using System.Runtime.InteropServices;

namespace Tizen.TV.Security.Privilege
{
    /// <summary>
    /// The results of <see cref="Cynara.CynaraInitialize"/> and <see cref="Cynara.CynaraCheck"/> that callers test for.
    /// </summary>
    public enum CynaraResult
    {
        CYNARA_API_SUCCESS = 0,
        CYNARA_API_ACCESS_ALLOWED = 2,
    }

    /// <summary>
    /// The key of Cynara's cache of allowed checks.
    /// </summary>
    internal struct PolicyKey
    {
        public string policy_key_smacklabel;
        public string policy_key_uid;
        public string policy_key_privilege;
    }
}

namespace Tizen.TV.Security.SecureStorage
{
    /// <summary>
    /// The credential block that the secure storage fills in <see cref="API.InitCredentials"/> and checks on every call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Credentials
    {
        public uint module_id;
        public ulong a;
        public ulong b;
        public uint major_ver;
        public uint minor_ver;
    }
}
