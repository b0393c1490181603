/*
 * Declares service-wide calls whose int result is the status, with any data handed back through
 * ref or out parameters.
 */
using System;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides the service's settings that belong to no single control.
    /// </summary>
    public interface IUtil : IDisposable
    {
        int SetDualTvAvOff(bool onOff);

        int SelectMasterAudio(Types.Profile profileId, int screenId);

        int GetMasterAudio(ref Types.Profile profileId, ref int screenId);

        int SetMultiHDMIMode(bool flag);

        /// <summary>
        /// An implementation must assign editable before returning normally, so it holds a value
        /// even when the status reports failure.
        /// </summary>
        int CheckRCNEditable(Types.TvMode tvMode, out bool editable);

        int CheckServiceDeleteSupport(Types.TvMode tvMode, out bool deletable);

        int GetPreferredLanguage(Types.Profile profileId, int screenId, out Types.LanguageCode language);
    }
}
