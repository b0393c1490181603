using System;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Looks up service names by service id, or by service data with a preferred language.
    /// </summary>
    public interface IServiceDataUtility : IDisposable
    {
        /// <summary>
        /// Gets localized service name.
        /// Localized service name means that service name is multilingual.
        /// For example, church uses service name which only churchmembers can understand.
        /// Therefore application get localized name by calling getMultilanguageServiceName().
        /// </summary>
        /// <param name="serviceId">Service index.</param>
		/// <param name="serviceName">Name of service.</param>
		/// <param name="remembered">
		/// True: uses service from S_DB. it is default value.
		/// False: uses service from M_DB. User can choose service between S_DB and M_DB.
		/// </param>
        /// <returns>Success/Failure</returns>
        bool GetServiceName(ulong serviceId, ref string serviceName, bool remembered = true);

        /// <summary>
        /// Gets multilanguage service name.
        /// </summary>
        /// <param name="serviceData">Service data.</param>
        /// <param name="serviceName">Service name to be returned.</param>
        /// <param name="preferLang">Language.</param>
        /// <returns>Success/Failure</returns>
        bool GetMultilanguageServiceName(Types.ServiceData serviceData, ref string serviceName, Types.LanguageCode preferLang);
    }
}
