using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Helpers for service state and for channel type and mode conversion. Unlike the other
    /// interfaces, it does not extend IDisposable.
    /// </summary>
    public interface IServiceUtility
    {
        /// <summary>
        /// Gets a value indicating whether TVS is terminated or not.<br />
        /// This API is to know about the current TVS is dead or alive.
        /// </summary>
        /// <param name="isTerminated">True, if TVS is alive.<br />
        /// False, if TVS is dead.</param>
        void IsTvsTerminated(ref bool isTerminated);

        /// <summary>
        /// Converts from ServiceMode to ServiceProfile.
        /// </summary>
        /// <param name="serviceMode">Service mode.</param>
        /// <returns>Service profile.</returns>
        ServiceProfile ServiceModeToServiceProfile(ServiceMode serviceMode);

        /// <summary>
        /// Gets a value indicating whether it's analog channel type or not.
        /// </summary>
        /// <param name="chType">The channel Type.</param>
        /// <returns>
        /// True : chType is an analog channel type <br />
        /// False : chType is not an analog channel type <br />
        /// </returns>
        bool IsAnalogChannelType(ChannelType chType);

        /// <summary>
        /// Gets a value indicating whether it's digital channel type or not.
        /// </summary>
        /// <param name="chType">The channel Type.</param>
        /// <returns>
        /// True : chType is a digital channel type <br />
        /// False : chType is not a digital channel type <br />
        /// </returns>
        bool IsDigitalChannelType(ChannelType chType);
    }
}
