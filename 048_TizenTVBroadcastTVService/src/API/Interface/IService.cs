using System;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides methods to manupulate service list, such as searching, adding, updating and deletion.<br />
    /// Service is equivalent to a channel and includes A/V, audio-only, and data services which is from broadcast stream.
    /// </summary>
    public interface IService : IDisposable
    {
        /// <summary>
        /// Find the list of services which satisfy the given criteria.
        /// </summary>
        /// <param name="criteria">Fetch criteria.</param>
        /// <param name="services">List of service to be returned.</param>
        /// <returns>Succes/Failure</returns>
        int FindServiceList(Types.CriteriaHelper criteria, ref List<Types.ServiceData> services);

        /// <summary>
        /// Fetch single service data which satisfies the given criteria.
        /// </summary>
        /// <param name="criteria">Fetch criteria</param>
        /// <param name="service">A service object of which all members are filled up.</param>
        /// <param name="onlyStored">
        /// If true, the service information that is returned from fetching of this function are only saved information on disk.<br />
        /// If false, the service information that is returned from fetching of this function are only saved information on cache memory. <br />
        /// Default value is true. <br />
        /// For a service that was newly saved on the disk, fetching with false and then with the onlyStored's value is true to get the correct service information.
        /// </param>
        /// <returns>Succes/Failure</returns>
        int FindService(Types.CriteriaHelper criteria, Types.ServiceData service, bool onlyStored = true);

        /// <summary>
        /// Gets the number of service which satisfy the given criteria.
        /// </summary>
        /// <param name="criteria">Fetch criteria.</param>
        /// <param name="Count">Service count to be returned.</param>
        /// <returns>Success/Failure</returns>
        int GetServiceCount(Types.CriteriaHelper criteria, ref int Count);

        /// <summary>
        /// Inserts service into service list.
        /// </summary>
        /// <param name="services">List of service to be inserted.</param>
        /// <returns>Success/Failure</returns>
        int InsertServiceList(List<Types.ServiceData> services);

        /// <summary>
        /// Deletes service from service list.
        /// </summary>
        /// <param name="criteria">Deletion criteria.</param>
        /// <param name="forceDelete">Indicate whether to delete service who located at protected position.</param>
        /// <returns>Success/Failure</returns>
        int DeleteServiceList(Types.CriteriaHelper criteria, bool forceDelete = false);

        /// <summary>
        /// Updates service in service list.
        /// </summary>
        /// <param name="services">List of service to be updated.</param>
        /// <returns>Success/Failure</returns>
        int UpdateServiceList(List<Types.ServiceData> services);

        /// <summary>
        /// Gets the favorites which include a service.
        /// </summary>
        /// <param name="serviceId">Service index.</param>
        /// <param name="favorites">A dictionary to contain favorite of service.</param>
        /// <returns>Success/Failure</returns>
        int GetFavorites(ulong serviceId, ref Dictionary<byte, bool> favorites);

        /// <summary>
        /// Gets provider list of specified mode.
        /// </summary>
        /// <param name="criteria">Fetch criteria.</param>
        /// <param name="providers">List of service provider.</param>
        /// <returns>Success/Failure</returns>
        int GetProviderList(Types.CriteriaHelper criteria, ref List<Types.ServiceProvider> providers);

        /// <summary>
        /// Copies service list from the given indexes of Service.
        /// Service in <paramref name="services"/> which can use ServiceIndex 
        /// and if ServiceIndex is used as a key in Service List,
        /// listNum of Service in <paramref name="services"/> will be changed
        /// as a value corresponding to the ServiceIndex.
        /// </summary>
        /// <param name="services">Service list.</param>
        /// <returns>Success/Failure</returns>
        int CopyServiceList(Dictionary<ulong, ushort> services);

        /// <summary>
        /// Re-orders listNum of digital services in DTV/DATA Mode,
        /// and if ServiceIndex returned by getServiceList is used as a key in Service List,
        /// listNum of Service will be changed as a value corresponding to the ServiceIndex.
        /// </summary>
        /// <param name="tvMode">TV mode for re-ordering.(DTV(1)/DATA(4))</param>
        /// <param name="startMajor">The start of major number.</param>
        /// <returns>Success/Failure</returns>
        int ReorderDigitalServices(Types.TvMode tvMode, ushort startMajor);

        /// <summary>
        /// Updates service favorite.
        /// </summary>
        /// <param name="services">Service list.</param>
        /// <param name="fav">Favorite index.</param>
        /// <returns>Success/Failure</returns>
        int UpdateFavorites(List<Tuple<ulong, bool>> services, byte fav);

        /// <summary>
        /// Moves a favorite to specified direction.
        /// </summary>
        /// <param name="services">Services to be moved.</param>
        /// <param name="targetPos">Direction to be moved.</param>
        /// <param name="fav">Favorite.</param>
        /// <param name="tvMode">TV mode</param>
        /// <returns>Success/Failure</returns>
        int MoveFavorites(List<ulong> services, int targetPos, byte fav, Types.TvMode tvMode);

        /// <summary>
        /// Notifies TVS(PM) of updating service list by 3rd party application.
        /// </summary>
        /// <returns>Success/Failure</returns>
        int NotifyServiceListUpdateByApp();
    }
}
