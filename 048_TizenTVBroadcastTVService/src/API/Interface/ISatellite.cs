using System;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Queries satellite and transponder records that match a CriteriaHelper.
    /// </summary>
    public interface ISatellite : IDisposable
    {
        /// <summary>
        /// Gets Satellite data list which satisfy criteria.
        /// </summary>
        /// <param name="criteria">Search criteria</param>
        /// <param name="satellites">Output list</param>
        /// <returns>Success/failure</returns>
        int FindSatelliteList(Types.CriteriaHelper criteria, List<Types.SatelliteData> satellites);

        /// <summary>
        /// Retreives the list of transponder objects which satisfy
        /// all given criterions.
        /// </summary>
        /// <param name="criteria">Criterion set.</param>
        /// <param name="transponders">Returned list</param>
        /// <returns>Success/failure</returns>
        int FindTransponderList(Types.CriteriaHelper criteria, ref List<Types.TransponderData> transponders);
    }
}
