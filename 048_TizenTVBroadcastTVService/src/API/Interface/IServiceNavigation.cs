using System;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides function to control service to which a user can tune. <br />
    /// And it provides function to get and set tv mode.
    /// </summary>
    public interface IServiceNavigation : IDisposable
    {
        /// <summary>
        /// Gets current TV mode.
        /// TV modes refer to Radio/TV/Data/Analog.<br />
        /// If the TV mode is 'Data', TVService gets TV information service(ENHANCED_TV).
        /// </summary>
        /// <param name="TvMode">The current TV mode.</param>
        /// <returns>Success/Failure</returns>
        int GetTvMode(Types.TvMode TvMode);

        /// <summary>
        /// Sets current TV mode. After setting, to refresh GUI is required.
        /// TV modes refer to Radio/TV/Data/Analog.<br />
        /// If the TV mode is 'Data', TVService gets TV information service(ENHANCED_TV).
        /// </summary>
        /// <param name="tvMode">The new TV mode.</param>
        /// <param name="appID">App ID</param>
        /// <returns>Success/Failure</returns>
        int SetTvMode(Types.TvMode tvMode, string appID = "");

        /// <summary>
        /// Sets TV mode with appid, serviceId.
        /// </summary>
        /// <param name="tvMode">TV mode.</param>
        /// <param name="serviceId">Service id.</param>
        /// <param name="appID">Application Id.</param>
        /// <returns>Success/Failure</returns>
        int SetTvMode(Types.TvMode tvMode, ulong serviceId, string appID);

        /// <summary>
        /// Changes the mode before fetching a service for cache.<br />
        /// It is for when the current's mode is different with the mode.<br />
        /// </summary>
        /// <param name="tvMode">Service mode.</param>
        /// <param name="cacheOnly">If true, the mode is changed only in TVS. But in case of TV output, the mode is not changed.<br />
        /// This function must be used with the cacheOnly true before getservicelist and changeservice by cache only.</param>
        /// <returns>Success/Failure</returns>
        int SetTvModeInfo(Types.TvMode tvMode, bool cacheOnly = false);

        /// <summary>
        /// Gets information of the current service in a specific TV mode with given criteria.
        /// </summary>
        /// <param name="tvMode">Specific TV mode.</param>
        /// <param name="fetchCriteria">Criteria set.</param>
        /// <param name="service">Current service object.</param>
        /// <returns>Success/Failure</returns>
        int GetCurrentServiceInfo(Types.TvMode tvMode, Types.CriteriaHelper fetchCriteria, Types.ServiceData service);

        /// <summary>
        /// Gets current service information.
        /// </summary>
        /// <param name="fetchCriteria">Criterion set including MASK_CONDITION to specifiy the return value.<br />
        /// @see ServiceData::psiDataMask, ServiceData::psiPidMask, ServiceData::miscDataMask.</param>
        /// <param name="service">Current service Object.</param>
        /// <returns>Success/Failure</returns>
        int GetCurrentServiceInfo(Types.CriteriaHelper fetchCriteria, Types.ServiceData service);

        /// <summary>
        /// Gets services which satisfy the given criteria and service list type.
        /// </summary>
        /// <param name="criteria">Fetch criteria.<br />
        /// To be noted: client can specify which service to be returned are in Criteria class.<br />
        /// If you don't specify which service to be returned, conflict of services can happened.</param>
        /// <param name="services">Service container that client considers empty before calling the API.</param>
        /// <param name="tvMode">Indicate which mode's service to be fetched.</param>
        /// <param name="serviceListType">Indicate which type of service to be returned.</param>
        /// <param name="includeDefaultCurrent">Determines whether include default services in current profile.</param>
        /// <returns>Success/Failure</returns>
        int GetServiceList(Types.CriteriaHelper criteria, List<Types.ServiceData> services, Types.TvMode tvMode, Types.ServiceListType serviceListType = Types.ServiceListType.Displayable, bool includeDefaultCurrent = false);

        /// <summary>
        /// Gets services which satisfy the given criteria.
        /// Client just use TVS's current tv mode.
        /// In other words, if TVS's tv mode is DTV(1), client can get DTV Mode related service.
        /// </summary>
        /// <param name="criteria">
        /// Fetch criteria. To be noted: client can specify which service to be returned are in Criteria class.<br />
        /// If you don't specify which service to be returned, conflict of services can happened.
        /// </param>
        /// <param name="services">
        /// Service container that client considers empty before calling the API.
        /// </param>
        /// <returns>Success/Failure</returns>
        int GetServiceList(Types.CriteriaHelper criteria, List<Types.ServiceData> services);

        /// <summary>
        /// Gets the number of service which satisfy the given criteria.
        /// </summary>
        /// <param name="criteria">Fetch criteria.</param>
        /// <param name="count">The number of service.</param>
        /// <param name="tvMode">Indicate which mode's service to be fetched.</param>
        /// <param name="serviceListType">Indicate which type of service to be returned.</param>
        /// <returns>Success/Failure</returns>
        int GetServiceCount(Types.CriteriaHelper criteria, ref int count, Types.TvMode tvMode, Types.ServiceListType serviceListType = Types.ServiceListType.Displayable);

        /// <summary>
        /// Gets the number of service which satisfy the given criteria.
        /// TVS modes refer to Radio/TV/Data/Analog.<br />
        /// </summary>
        /// <param name="criteria">Fetch criteria.</param>
        /// <param name="count">The number of service.</param>
        /// <returns>Success/Failure</returns>
        int GetServiceCount(Types.CriteriaHelper criteria, ref int count);

        /// <summary>
        /// Gets the Latest RF service.
        /// </summary>
        /// <param name="serviceId">The index of service.</param>
        /// <param name="tvMode">The mode of service.</param>
        /// <returns>Success/Failure</returns>
        int GetLatestRFService(ref ulong serviceId, Types.TvMode tvMode);

        /// <summary>
        /// Gets the Latest Tv plus service.
        /// </summary>
        /// <param name="serviceId">The index of service.</param>
        /// <param name="tvMode">The mode of service.</param>
        /// <returns>Success/Failure</returns>
        int GetLatestTvPlusService(ref ulong serviceId, Types.TvMode tvMode);

        /// <summary>
        /// Changes service to tune.
        /// </summary>
        /// <param name="serviceId">Service index, which tune to.</param>
        /// <param name="changeDirection">The direction hint for service to be changed to.</param>
        /// <param name="cacheOnly">If true, the service's audio/video path is not changed by command of any TVS client.<br />
        /// To be noted, once setting this to true, client has responsibility to change service to non cache only mode by calling this function again.</param>
        /// <param name="appID">App ID</param>
        /// <returns>Success/Failure</returns>
        int SetService(ulong serviceId, Types.ServiceChangeDirection changeDirection = Types.ServiceChangeDirection.None, bool cacheOnly = false, string appID = "");

        /// <summary>
        /// Changes service to tune without changing service info.
        /// </summary>
        /// <param name="serviceId">Service index, which tune to.</param>
        /// <param name="retainUnlocked">True to retain unlock status for service in parental rating control.</param>
        /// <returns>Success/Failure</returns>
        int SetServiceWithoutChangingServiceInfo(ulong serviceId, bool retainUnlocked = false);

        /// <summary>
        /// Gets start service, which is first tuned to. <br />
        /// This is useful to get conditions, such as if the first tuned service is locked.
        /// </summary>
        /// <param name="serviceId">Start service index.</param>
        /// <param name="source">Platform stores the value of the source whenever user changes the input source.</param>
        /// <returns>Success/Failure</returns>
        int GetStartService(ref ulong serviceId, ref Types.Source source);
    }
}
