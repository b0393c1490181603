using System;
using System.IO;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Service.VoiceInteraction
{
    /// <summary>
    /// Checks that the app holds the voice interaction privilege before a voice call is served.
    /// </summary>
    internal static class PrivilegeChecker
    {
        private const string VOICE_INTERACTION_PRIVILEGE = "http://tizen.org/privilege/edit.web.service.voiceinteraction";

        /// <summary>
        /// Asks Cynara for this process (its SMACK label and user); throws UnauthorizedAccessException when the
        /// privilege is not granted.
        /// </summary>
        public static void CheckVoiceInteractionPrivilege()
        {
            if (Cynara.CynaraInitialize(false) != (int)CynaraResult.CYNARA_API_SUCCESS)
            {
                throw new UnauthorizedAccessException("Cynara is not initialized: " + VOICE_INTERACTION_PRIVILEGE);
            }
            string smackLabel = File.ReadAllText("/proc/self/attr/current");
            if (Cynara.CynaraCheck(smackLabel, "", Cynara.GetUid(), VOICE_INTERACTION_PRIVILEGE) != (int)CynaraResult.CYNARA_API_ACCESS_ALLOWED)
            {
                throw new UnauthorizedAccessException("Permission denied: " + VOICE_INTERACTION_PRIVILEGE);
            }
        }
    }
}
