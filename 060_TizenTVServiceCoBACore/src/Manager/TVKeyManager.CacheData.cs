/*
 * Holds the TV key settings: operator details, per-profile launcher data and the live TV tile
 * flag, grouped in TVKeyCacheData. Copy constructors let a caller take a snapshot apart from the
 * cache. Profile lists and their TvMode objects are rebuilt, while strings are shared as
 * references. Each Print writes one block of lines to FSLogger, with T or F for flags.
 */
using System;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.TV;
using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public sealed partial class TVKeyManager
    {
        /// <summary>
        /// Fields are public, so any holder of the object can change them; separate copies are made
        /// through the constructor below.
        /// </summary>
        public class TVKeyOperatorInfo
        {
            public bool enabled = false;
            public string name = null;
            public string guideLogoPath = null;
            public string sourceLogoPath = null;
            public bool installedOperatorExist = false;

            public TVKeyOperatorInfo()
            {
            }

            /// <summary>
            /// Throws if other is null, unlike the TVKeyProfileInfo copy constructor.
            /// </summary>
            public TVKeyOperatorInfo(TVKeyOperatorInfo other)
            {
                // All five fields are taken; the strings are the same references as in other.
                enabled = other.enabled;
                name = other.name;
                guideLogoPath = other.guideLogoPath;
                sourceLogoPath = other.sourceLogoPath;
                installedOperatorExist = other.installedOperatorExist;
            }

            public void Print()
            {
                FSLogger.Info("------------ TVKey Operator : %s1", name);
                FSLogger.Info(" Operator Enabled: %s1", enabled ? "T" : "F");
                FSLogger.Info(" Operator Launcher Icon: %s1", guideLogoPath);
                FSLogger.Info(" Operator Source Icon: %s1", sourceLogoPath);
                FSLogger.Info(" Operator Installed: %s1", installedOperatorExist ? "T" : "F");
            }
        }

        public class TVKeyProfileInfo
        {
            public bool enabled = false;
            public string uuid = null;
            public string name = null;
            public Broadcast.TVService.Types.TvMode tvMode = null;
            /// <summary>
            /// Stays -1 unless a caller or a copy sets it.
            /// </summary>
            public int launcherPosition = -1;
            public string launcherLogoPath = null;
            public string sourceLogoPath = null;

            public TVKeyProfileInfo()
            {
            }

            /// <summary>
            /// A null source leaves every field at its default.
            /// </summary>
            public TVKeyProfileInfo(TVKeyProfileInfo other)
            {
                if (other != null)
                {
                    enabled = other.enabled;
                    uuid = other.uuid;
                    name = other.name;
                    // A fresh TvMode is built so the copy does not share the mode object with the
                    // cache.
                    tvMode = new Broadcast.TVService.Types.TvMode(other.tvMode);
                    launcherPosition = other.launcherPosition;
                    launcherLogoPath = other.launcherLogoPath;
                    sourceLogoPath = other.sourceLogoPath;
                }
            }

            public void Print()
            {
                FSLogger.Info("------------ TVKey Profile Data ------------");
                FSLogger.Info(" ID: %s1", uuid);
                FSLogger.Info(" Profile Name: %s1", name);
                FSLogger.Info(" Profile Enabled: %s1", enabled ? "T" : "F");
                // tvMode?. passes null for the mode when no TvMode is set, instead of throwing.
                FSLogger.Info(" Profile Antenna Mode: %s1", FSLogger.GetEnumName(tvMode?.antennaMode));
                FSLogger.Info(" Profile Service Mode: %s1", FSLogger.GetEnumName(tvMode?.serviceMode));
                // launcherPosition prints as a number, -1 when unset.
                FSLogger.Info(" Profile Position: %d1", launcherPosition);
                FSLogger.Info(" Profile Launcher Logo: %s1", launcherLogoPath);
                FSLogger.Info(" Profile Source Logo: %s1", sourceLogoPath);
            }
        }

        public class TVKeyCacheData
        {
            /// <summary>
            /// Defaults to true, which BuildCache keeps when no profiles exist or no valid setting
            /// is stored.
            /// </summary>
            public bool LiveTVEnable = true;
            /// <summary>
            /// Each entry is copied one by one by the TVKeyCacheData copy constructor.
            /// </summary>
            public List<TVKeyProfileInfo> profiles = new List<TVKeyProfileInfo>();
            public TVKeyOperatorInfo opInfo = new TVKeyOperatorInfo();
            /// <summary>
            /// Maps each operator app type to its URL, one URL per type, since dictionary keys are
            /// unique.
            /// </summary>
            public Dictionary<Security.CA.OperatorApplications.OperatorAppType, string> opAppURL = new Dictionary<Security.CA.OperatorApplications.OperatorAppType, string>();

            public TVKeyCacheData()
            {
            }

            /// <summary>
            /// opInfo and opAppURL are not copied; the copy keeps their fresh defaults.
            /// </summary>
            public TVKeyCacheData(TVKeyCacheData other)
            {
                // other must be non-null; a null source throws on this first read.
                LiveTVEnable = other.LiveTVEnable;

                // The copy builds a new list of new profile objects, so adding, removing or
                // editing a profile in one copy doesn't reach the other. A null entry becomes a
                // default profile.
                foreach (var prof in other.profiles)
                {
                    profiles.Add(new TVKeyProfileInfo(prof));
                }
            }

            /// <summary>
            /// message only labels the header line, so the blocks from separate Print calls can be
            /// told apart in the log.
            /// </summary>
            public void Print(string message = "")
            {
                FSLogger.Info("------------ TVKey Information (%s1) ------------", message);
                FSLogger.Info(" LiveTV Tile Enabled: %s1", LiveTVEnable ? "T" : "F");

                // The count comes first, then one profile block per entry in list order.
                FSLogger.Info(" Profiles Count: %d1", profiles.Count);
                foreach (var prof in profiles)
                {
                    prof.Print();
                }
                FSLogger.Info("-------------------------------------------------------");
            }
        }
    }
}
