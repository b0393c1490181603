/*
 * Bridges satellite and transponder list queries to a native service. Unlike the profile-based
 * bridges, these requests carry no profile or sub id. Each one sends the int result slot, then a
 * CriteriaHelper input, then the caller's list as an output. It runs by FunctionCode name and
 * number and then destroys the helper. The connection is kept in a static field, so every instance
 * shares it, and each new construction replaces it.
 */
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    /// <summary>
    /// Implementation of the ISatellite interface.
    /// </summary>
    /// <since_tizen> 5.0 </since_tizen>
    internal class Satellite : TVSDisposable, ISatellite
    {
        private static TVServiceAPIConnection tvsConnection;
        private readonly string interfaceName = "com.quavilor.ISatellite";

        /// <summary>
        /// Functions code enumeration.
        /// Not to be changed @ Native Code!
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        internal enum FunctionCode : int
        {
            FindSatelliteList = 0,
            FindSatellite = 1,
            SetSatellitePosition = 2,
            FindTransponderList = 3,
            FindTransponder = 4,
            AddUserTransponder = 5,
            RemoveUserTransponder = 6,
            Reset = 7,
            CheckDbUpdated = 8,
            ConfirmDbUpdate = 9,
        }

        /// <summary>
        /// Constructs an instance of the Satellite.
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        internal Satellite(TVServiceAPIConnection pTVSConnection)
        {
            // Assigning the static field here changes the connection used by every existing
            // Satellite instance as well.
            tvsConnection = pTVSConnection;

            tvsConnection.WaitForCreateInterface(interfaceName);

            Logger.Debug("Satellite -> interface ready");
        }

        /// <summary>
        /// Retrieves a list of all satellites.
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        public unsafe int FindSatelliteList(CriteriaHelper criteria, List<SatelliteData> satellites)
        {
            Logger.Debug("");

            int rtn = -1;

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            helper.PushIn(criteria);
            // The list object itself is registered as the output, so results come back through the
            // caller's instance; rtn is the only value returned.
            helper.PushOut(satellites);
            if (helper.Run(tvsConnection, interfaceName, nameof(FunctionCode.FindSatelliteList), (int)FunctionCode.FindSatelliteList, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + rtn);
                // The list is not cleared on failure, so it may hold whatever the helper put into
                // it before the failure.
                rtn = -1;
            }
            else
            {
                Logger.Info("Run() returned: rtn=" + rtn);
            }
            helper.Destroy();

            return rtn;
        }

        /// <summary>
        /// Retrieves a list of all transponders.
        /// </summary>
        /// <since_tizen> 5.0 </since_tizen>
        public unsafe int FindTransponderList(CriteriaHelper criteria, ref List<TransponderData> transponders)
        {
            Logger.Debug("");

            int rtn = -1;

            MarshalHelperProxy helper = new MarshalHelperProxy();
            helper.PushOut(new ValueWrapper(&rtn, rtn.GetType()));
            helper.PushIn(criteria);
            // The ref list is pushed as it is and never reassigned, so the caller keeps the same
            // instance after the call.
            helper.PushOut(transponders);
            if (helper.Run(tvsConnection, interfaceName, nameof(FunctionCode.FindTransponderList), (int)FunctionCode.FindTransponderList, false) == false)
            {
                Logger.Error("Fail: Run() rtn=" + rtn);
                rtn = -1;
            }
            else {
                Logger.Info("Run() returned: rtn=" + rtn);
            }
            // Destroy runs on both paths, after Run has finished using the stack address of rtn.
            helper.Destroy();

            return rtn;
        }

    } /* Satellite */
} /* Tizen.TV.Broadcast.TVService.API.Bridges */
