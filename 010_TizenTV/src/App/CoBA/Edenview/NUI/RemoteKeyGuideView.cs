/*
 * Decides whether to show a remote-control key guide toast, and builds it. Show runs
 * AvailableToShow first. It needs a controller type from the system config that the enum defines,
 * and a first-show date fewer than 120 days old, read from a cache file or recorded now in the
 * background when absent. It then lets through every third call that passed both checks, and only
 * then is a ToastPopup built from the cached title and image paths and handed to WidgetManager.
 * The title is resolved off the UI thread by Initialize, or lazily by GetToastPopup, and cleared
 * on menu language changes so the next toast reloads it.
 */
using System;
using System.Globalization;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Application;
using Tizen.TV.FLUX;
using Tizen.TV.Service.CoBA.BusinessData;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.System;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.Tv.App.CoBA.Edenview.ResourceGUI;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// Implements IChangeValue so the constructor can register this object as the Vdb listener for
    /// the hide_toast key, which the object overload of OnChangeValue handles.
    /// </summary>
    internal class RemoteKeyGuideView : IDisposable, IChangeValue
    {
        private static RemoteKeyGuideView instance;

        /// <summary>
        /// This enumeration is DD only!
        /// Do not copy it without a single thought.
        /// </summary>
        enum SmartControllerType
        {
            /// <summary>
            /// Values start at 9 and the following members take 10 through 16, so
            /// IsValidSmartControllerType accepts only config values 9 to 16, and
            /// GetSmartControllerType maps each of them to an icon.
            /// </summary>
            SYSTEM_INFO_SC_TYPE_WHITE_COMPACT = 9,
            SYSTEM_INFO_SC_TYPE_Y23_BLACK,
            SYSTEM_INFO_SC_TYPE_Y23_BLACK_ENTRY,
            SYSTEM_INFO_SC_TYPE_Y23_METAL,
            SYSTEM_INFO_SC_TYPE_Y23_WHITE,
            SYSTEM_INFO_SC_TYPE_Y23_BLACK_AOT,
            SYSTEM_INFO_SC_TYPE_Y23_WHITE_AOT,
            SYSTEM_INFO_SC_TYPE_Y24_ENTRY_BT,
        };

        enum ImageType
        {
            SETTINGS_REMOTE_KEY_GUIDE_BG = 0,
            SETTINGS_REMOTE_KEY_GUIDE_ICON_BLACK,
            SETTINGS_REMOTE_KEY_GUIDE_ICON_BLACK_ENTRY,
            SETTINGS_REMOTE_KEY_GUIDE_ICON_METAL,
            SETTINGS_REMOTE_KEY_GUIDE_ICON_WHITE,
            SETTINGS_REMOTE_KEY_GUIDE_ICON_WHITE_COMPACT,
            SETTINGS_REMOTE_KEY_GUIDE_ICON_Y24_ENTRY,
        };
        enum TextType
        {
            SETTINGS_REMOTE_KEY_GUIDE = 0,
            SETTINGS_REMOTE_KEY_GUIDE_SC,
        };

        /// <summary>
        /// Created on first access and reused afterwards; the private constructor registers the
        /// hide_toast listener, so the registration happens once per created instance and lasts
        /// until Dispose.
        /// </summary>
        public static RemoteKeyGuideView Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RemoteKeyGuideView();
                }
                return instance;
            }
        }

        /// <summary>
        /// Cache file holding the first show date as one invariant-culture line, written by
        /// SaveFirstShowDate and read by ReadFirstShowDate.
        /// </summary>
        private readonly string DAYTIME_INFO_PATH = DB.PATH_DATA + ".dayTimeCache";
        /// <summary>
        /// Null until read from the cache or recorded; it stays null while the current year is
        /// before the expected Tizen year, so the file is read again on the next Show.
        /// </summary>
        private DateTime? firstShowDate = null;
        /// <summary>
        /// Starts at zero whenever the instance is created, so the every-third rule is counted per
        /// instance and is not persisted.
        /// </summary>
        private int settingShowCount = 0;
        private Tizen.TV.Service.CoBA.BPI.ToastPopup toast = null;
        /// <summary>
        /// Localized toast text; null means GetToastPopup must load it again.
        /// </summary>
        private string title = null;

        private RemoteKeyGuideView()
        {
            Vdb.GetInstance().RegisterListener("hide_toast", this);
        }

        public void Dispose()
        {
            FSLogger.DebugC("Dispose");
            toast = null;
            Vdb.GetInstance().UnregisterListener("hide_toast", this);
        }

        public void Initialize()
        {
            // Resolves the title on a background task so the first Show usually finds it ready;
            // GetToastPopup still loads it if this task has not finished.
            FSParallelThread.Task((o) =>
            {
                var img = GetSmartControllerType();
                title = ResourceTts.Text(img.Item2);
                return null;
            }, null);

            // Clears the cached title whenever the menu language setting changes.
            Vconf.NotifyKeyChanged("db/menu_widget/language", OnVconfMenuLanguage, IntPtr.Zero);
        }

        public void Show()
        {
            // The checks have side effects: they may record the first show date and they advance
            // the show counter.
            if (AvailableToShow())
            {
                Singleton.Resolve<WidgetManager>().ShowToastPopup(GetToastPopup());
            }
        }

        private bool AvailableToShow()
        {
            if (!IsValidSmartControllerType())
            {
                return false;
            }

            // Reads the cache file only while the date is unknown; a null result goes on to
            // IsValidDate, which records the current date.
            if (firstShowDate == null)
            {
                firstShowDate = ReadFirstShowDate(DAYTIME_INFO_PATH);
            }

            if (!IsValidDate(firstShowDate))
            {
                return false;
            }

            // Runs only after both earlier checks pass, so rejected calls do not advance the
            // count; the post-increment tests the old value, so counts 0, 3 and 6 pass.
            if ((settingShowCount++ % 3) != 0/*enable 1, 4, 7, 10*/)
            {
                return false;
            }

            // Subtracts one to log the count as it was before the increment above.
            FSLogger.InfoC("firstShowDate: %s1, settingShowCount: %d1", (firstShowDate?.ToString()) ?? "null", settingShowCount - 1);

            return true;
        }

        private Tizen.TV.Service.CoBA.BPI.ToastPopup GetToastPopup()
        {
            // Both the icon and the text resource follow the configured controller type.
            var img = GetSmartControllerType();

            if (string.IsNullOrEmpty(title))
            {
                title = ResourceTts.Text(img.Item2);
            }

            var bg_url = GetImage(ImageType.SETTINGS_REMOTE_KEY_GUIDE_BG);
            var icon_url = GetImage(img.Item1);

            // Each call replaces the stored toast with a new one built with the NoFocus type and
            // LT position.
            toast = new Tizen.TV.Service.CoBA.BPI.ToastPopup(title, Tizen.TV.Service.CoBA.BPI.ToastPopup.Type.NoFocus, Tizen.TV.Service.CoBA.BPI.ToastPopup.Position.LT);
            toast.SetImageUrl(icon_url);
            toast.SetBGImageUrl(bg_url);
            return toast;
        }

        private DateTime? ReadFirstShowDate(string path)
        {
            DateTime? firstShowDate = null;
            try
            {
                using (FSStreamReader reader = new FSStreamReader(path))
                {
                    // Only the first line is parsed, with the invariant culture to match the
                    // format SaveFirstShowDate writes.
                    firstShowDate = DateTime.Parse(reader.ReadLine(), CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a missing file or an unparsable line, yields null, which
                // IsValidDate treats as never shown.
                firstShowDate = null;
                FSLogger.ErrorC("Exception :%s1", e.Message);
                return null;
            }
            return firstShowDate;
        }

        private bool IsValidDate(DateTime? startShowDate)
        {
            // UTC now serves both as the date to record and as the end of the show window.
            DateTime endShowDate = DateTime.UtcNow;
            if (startShowDate == null)
            {
                // When the current UTC year is earlier than 2000 plus the Tizen year property, the
                // toast is allowed but no date is recorded, so the window starts on a later call
                // whose year passes this check.
                int VALID_YEAR = 2000 + int.Parse(FSSystemProperty.TizenYear, CultureInfo.InvariantCulture);
                if (endShowDate.Year < VALID_YEAR)
                {
                    FSLogger.DebugC("startShowDate is null. Current year: %d1, (%s1)", endShowDate.Year, endShowDate.ToString());
                    return true;
                }
                // Normal case
                FSLogger.DebugC("Save startShowDate: %s1", endShowDate.ToString());
                // Save FirstShowDate in parallel.
                SaveFirstShowDate(DAYTIME_INFO_PATH, endShowDate);
                // Sets the field directly so later calls skip the file read even before the
                // background write finishes.
                firstShowDate = endShowDate;
                return true;
            }

            // Counts whole days between calendar dates, ignoring time of day: a start 119 days ago
            // gives true and 120 days gives false, so the guide shows only during the first 120
            // days.
            int totalDays = (endShowDate.Date - ((DateTime)startShowDate).Date).Days;
            FSLogger.DebugC("startShowDate: %s1, endShowDate: %s2, total: %d1 days", startShowDate.ToString() ?? "null", endShowDate.ToString(), totalDays);
            return totalDays < 120 ? true : false;
        }

        private void SaveFirstShowDate(string path, DateTime firstShowDate)
        {
            // The write runs on a background task and a failure is only logged, so a later read
            // may find no file and record a new date.
            Tizen.TV.Service.CoBA.Common.FSParallelThread.Task((o) =>
            {
                try
                {
                    using (var writer = new Tizen.TV.Service.CoBA.Common.FSStreamWriter(path))
                    {
                        writer.WriteLine(firstShowDate.ToString(CultureInfo.InvariantCulture));
                    }
                }
                catch (Exception e)
                {
                    Tizen.TV.Service.CoBA.Common.FSLogger.ErrorC("Exception :%s1", e.Message);
                }
                return null;
            });
        }

        private (ImageType, ResourceTts.TextType) GetSmartControllerType()
        {
            // Reads the raw integer from system config; the cast accepts any value, so unknown
            // types reach the default branch below.
            var scType = (SmartControllerType)Tizen.TV.System.Config.system_info.GetCustomInt("com.quavilor/featureconf/sc_type");

            var imageType = ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_BLACK;
            // Only the white compact type uses the SC text; every other value, including unknown
            // ones, uses the general key guide text.
            var textType = (scType == SmartControllerType.SYSTEM_INFO_SC_TYPE_WHITE_COMPACT) ? ResourceTts.TextType.SETTINGS_REMOTE_KEY_GUIDE_SC : ResourceTts.TextType.RemoteKeyGuide;

            switch (scType)
            {
                case SmartControllerType.SYSTEM_INFO_SC_TYPE_WHITE_COMPACT:
                    imageType = ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_WHITE_COMPACT;
                    break;
                case SmartControllerType.SYSTEM_INFO_SC_TYPE_Y23_BLACK:
                case SmartControllerType.SYSTEM_INFO_SC_TYPE_Y23_BLACK_AOT:
                    imageType = ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_BLACK;
                    break;
                case SmartControllerType.SYSTEM_INFO_SC_TYPE_Y23_BLACK_ENTRY:
                    imageType = ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_BLACK_ENTRY;
                    break;
                case SmartControllerType.SYSTEM_INFO_SC_TYPE_Y23_METAL:
                    imageType = ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_METAL;
                    break;
                case SmartControllerType.SYSTEM_INFO_SC_TYPE_Y23_WHITE:
                case SmartControllerType.SYSTEM_INFO_SC_TYPE_Y23_WHITE_AOT:
                    imageType = ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_WHITE;
                    break;
                case SmartControllerType.SYSTEM_INFO_SC_TYPE_Y24_ENTRY_BT:
                    imageType = ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_Y24_ENTRY;
                    break;
                // Initialize calls this method without checking validity, so undefined values can
                // reach here; they get the black icon.
                default:
                    imageType = ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_BLACK;
                    break;
            }
            return (imageType, textType);
        }

        private string GetImage(ImageType type)
        {
            // All images are looked up in this package's resources.
            string strPackage = "com.quavilor.tv.coba.setting"; 
            switch (type)
            {
                case ImageType.SETTINGS_REMOTE_KEY_GUIDE_BG:
                    return Tizen.TV.UIFW.UIConfig.ResourceUtility.GetResourcePath(strPackage, "/remotekey/remotesensor_img_bg_keyguide_2.svg");
                // Icons use WebP on Tizen Lite and SVG otherwise, while the background above is
                // always SVG.
                case ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_BLACK:
                    return Tizen.TV.UIFW.UIConfig.ResourceUtility.GetResourcePath(strPackage, "/remotekey/i_keyguide_remote_2023_black." + (FSSystemProperty.IsTizenLite ? "webp" : "svg"));
                case ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_BLACK_ENTRY:
                    return Tizen.TV.UIFW.UIConfig.ResourceUtility.GetResourcePath(strPackage, "/remotekey/i_keyguide_remote_2023_black_low." + (FSSystemProperty.IsTizenLite ? "webp" : "svg"));
                case ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_METAL:
                    return Tizen.TV.UIFW.UIConfig.ResourceUtility.GetResourcePath(strPackage, "/remotekey/i_keyguide_remote_2023_metal." + (FSSystemProperty.IsTizenLite ? "webp" : "svg"));
                case ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_WHITE:
                    return Tizen.TV.UIFW.UIConfig.ResourceUtility.GetResourcePath(strPackage, "/remotekey/i_keyguide_remote_2023_white." + (FSSystemProperty.IsTizenLite ? "webp" : "svg"));
                case ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_WHITE_COMPACT:
                    return Tizen.TV.UIFW.UIConfig.ResourceUtility.GetResourcePath(strPackage, "/remotekey/i_keyguide_remote_2022_freestyle_monitor." + (FSSystemProperty.IsTizenLite ? "webp" : "svg"));
                case ImageType.SETTINGS_REMOTE_KEY_GUIDE_ICON_Y24_ENTRY:
                    return Tizen.TV.UIFW.UIConfig.ResourceUtility.GetResourcePath(strPackage, "/remotekey/i_keyguide_remote_2023_du7600." + (FSSystemProperty.IsTizenLite ? "webp" : "svg"));
                default:
                    // Logs and falls through to an empty path for any type without an image.
                    FSLogger.DebugC("Wrong type !!! : %s1", FSLogger.GetEnumName(type));
                    break;
            }
            return "";
        }

        private bool IsValidSmartControllerType()
        {
            var scType = (SmartControllerType)Tizen.TV.System.Config.system_info.GetCustomInt("com.quavilor/featureconf/sc_type");
            // Enum.IsDefined is true only for the declared values 9 to 16.
            return global::System.Enum.IsDefined(typeof(SmartControllerType), scType);
        }

        /// <summary>
        /// This overload and the integer one ignore their notifications; only the object overload
        /// reacts.
        /// </summary>
        public void OnChangeValue(Vdb.StringKey key, string value)
        {
        }

        public void OnChangeValue(Vdb.IntegerKey key, int value)
        {
        }

        public void OnChangeValue(string key, object value)
        {
            // Reacts only to hide_toast with a boxed true; false, null or a non-bool value is
            // ignored.
            if (key != "hide_toast") return;
            if (value is bool && (bool)value) Singleton.Resolve<WidgetManager>().HideImageToastPopup();
        }

        public void OnVconfMenuLanguage(IntPtr node, IntPtr userData)
        {
            // Clearing the title makes the next GetToastPopup reload it in the new language.
            title = null;
        }
    }
}
