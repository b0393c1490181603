// Stand-in for the TV's terms-and-conditions library (Tizen.TV.Device.Terms.Terms): the user's agreement to a disclaimer item.
using System.Collections.Generic;

namespace Tizen.TV.Device.Terms
{
    public class Terms
    {
        private static readonly Terms instance = new Terms();
        private readonly Dictionary<string, int> agreements = new Dictionary<string, int>();

        public static Terms GetInstance() => instance;

        /// <summary>Stores the agreement (1 agreed, 0 not) to a disclaimer item.</summary>
        public int SetDisclaimerItemAgreement(string item, int agreed)
        {
            lock (agreements)
            {
                agreements[item] = agreed;
            }
            return 0;
        }

        /// <summary>Reads the agreement stored for a disclaimer item (0, not agreed, when none was stored).</summary>
        public int GetDisclaimerItemAgreement(string item, ref int agreed)
        {
            lock (agreements)
            {
                agreed = agreements.TryGetValue(item, out int value) ? value : 0;
            }
            return 0;
        }
    }
}
