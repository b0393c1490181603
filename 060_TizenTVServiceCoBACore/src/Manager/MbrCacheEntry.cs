/*
 * Holds cached values for one entry: an activity index defaulting to -2, an activity name, and a
 * supported-key flag array.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.System.Mbr;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    internal class MbrCacheEntry
    {

        public int ActivityIndex { get; set; } = -2;
        public string ActivityName { get; set; } = null;
        public bool[] SupportedKeyMap { get; set; } = new bool[1];
    }
}
