/*
 * Reports whether the audio pass-through menu item is supported and whether the audio format menu
 * is enabled, and shows the shared disable message when it is not. The support flag is read from a
 * system configuration key on first access and cached for the life of the process, while the
 * enable check asks the shared setting enable checker on every call.
 */
namespace Tizen.Tv.App.CoBA.Components.Setting
{
    using global::System;
    using Tizen.TV.Service.CoBA.Common;

    public sealed class AudioFormatCommon
    {
        #region ----- property -----
        /// <summary>
        /// Null means not read yet; it stays null if the configuration read throws, so the next
        /// access retries.
        /// </summary>
        private static bool? isSupportMenuAudioPassThrough = null;
        public static bool IsSupportMenuAudioPassThrough
        {
            get
            {
                try
                {
                    if (isSupportMenuAudioPassThrough.HasValue == false)
                    {
                        isSupportMenuAudioPassThrough = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/sound.menuitem.outputformat_passthrough_support");
                    }
                    // Logs on every access, not only on the first read.
                    FSLogger.ErrorC("isSupportMenuAudioPassThrough: %s1", isSupportMenuAudioPassThrough.GetValueOrDefault() ? "T" : "F");
                    return (!isSupportMenuAudioPassThrough.Value) ? false : true;
                }
                catch (Exception exception)
                {
                    FSLogger.Error(exception);
                }
                // Any exception while reading the configuration makes the property report false.
                return false;
            }
        }
        #endregion ----- property -----

        #region ----- public method -----
        public static bool FlagAudioFormatEnable()
        {                        
            // True only when the checker both recognises AUDIO_FORMAT and reports it enabled; an
            // unknown menu counts as disabled.
            if (Singleton<CompSettingEnableChecker>.GetInstance().FlagMenuEnable(CompSettingEnableChecker.AUDIO_FORMAT, out bool flagEnable))
            {
                if (flagEnable)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when the menu is disabled and the message was shown, and false when it is
        /// enabled.
        /// </summary>
        public static bool ShowDisableInfomation() 
        {                        
            if (FlagAudioFormatEnable())
            {
                return false;
            }

            CompSettingCommon.ShowDisableMessage();

            return true;
        }
        #endregion ----- public method -----
    }
}
