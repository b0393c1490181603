using Tizen.TV.FLUX.Component;
using Tizen.NUI;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Builds a toast layout from caller-supplied data.
    /// </summary>
    public interface ICustomToastCreator
    {
        /// <summary>
        /// Create custom toast
        /// </summary>
        /// <param name="additionalInformation">Variation value to construct the toast</param>
        /// <returns></returns>
        Tizen.TV.FLUX.Component.Layout CreateToast(object additionalInformation);
    }
}
