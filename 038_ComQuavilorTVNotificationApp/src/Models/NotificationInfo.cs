/*
 * Wraps one incoming platform notification event and derives from it what the banner and
 * notification-center views need: display type, buttons, hide and remove timeouts, progress,
 * video, pin, pairing and image-only data. The constructor stores the event args, reads the
 * optional pin and addition bundles and parses the pair and image-only bundles right away. Every
 * other value is computed on its first property read and cached in a private field, with an
 * Undefined enum, -99 or null marking a value not yet computed. Buttons, hide time and remove time
 * are all derived from ActiveStyleArgs, which is fetched once. Instances sort newest first by
 * creation time.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using Tizen.Applications;
using Tizen.Applications.NotificationEventListener;
using Tizen.TV.Application;
using VdDetails = Com.Quavilor.TV.NotificationApp.Models.NotificationInfo.VdDetails;

namespace Com.Quavilor.TV.NotificationApp.Models
{
    /// <summary>
    /// Implements IComparable so that sorting a list of these puts the most recently created
    /// notification first; see CompareTo.
    /// </summary>
    public sealed class NotificationInfo : IComparable<NotificationInfo>
    {
        //*** Notification Enums ***
        public enum ItemTypeEnum
        {
            /// <summary>
            /// Marks ItemType as not yet computed; the ItemType getter replaces it on first read.
            /// </summary>
            Undefined = -99,
            None = 0,
            SingleEvent = 1, //< Be regarded as Thumbnail
            Thumbnail = 3,
            OngoingEvent = 4, //<Not used
            OngoingProgress = 5,
        }

        /// <summary>
        /// ItemValueType is produced by casting the progress category's numeric value to this enum,
        /// so these numbers must stay equal to the category values they are cast from.
        /// </summary>
        public enum ItemValueTypeEnum
        {
            /// <summary>
            /// Marks ItemValueType as not yet computed; no category value is expected to equal -99.
            /// </summary>
            Undefined = -99,
            Percent = 0,
            Time = 1,
            PendingBar = 2,
            None = 3,
        }

        /// <summary>
        /// Reads the service id, SSO id and type strings from a caller bundle; a key that cannot be
        /// read leaves its field at the default the TryGetItem out parameter assigns.
        /// </summary>
        public class VdDetails
        {
            public string serviceid;
            public string ssoId;
            public string notiType;
            public bool updateWithOutShowing = false;

            public VdDetails(Bundle vdDetails)
            {
                vdDetails.TryGetItem("service_id", out serviceid);
                vdDetails.TryGetItem("sso_id", out ssoId);
                vdDetails.TryGetItem("noti_type", out notiType);
                // True whenever the key can be read as a string, whatever that string says; the
                // value itself is never inspected.
                updateWithOutShowing = vdDetails.TryGetItem("update_without_showing", out string notiUpdateWithoutShowing);
            }
        }

        public class Video
        {
            public enum VideoType
            {
                IoT,
                MM,
            }

            /// <summary>
            /// Internal, so outside the assembly a Video only comes from this model; BindVideoInfo
            /// builds it from the video_info bundle.
            /// </summary>
            internal Video(VideoType type, string uri)
            {
                this.Type = type;
                this.Uri = uri;
            }

            public VideoType Type
            {
                get; private set;
            }

            public string Uri
            {
                get; private set;
            }
        }

        /// <summary>
        /// Pairs a button label with the AppControl launched when it is pressed; the list of these
        /// is private and only exposed through GetButtonText and GetBtnAction.
        /// </summary>
        private class ButtonInfo
        {
            public string text;
            public AppControl action;

            public ButtonInfo(string text, AppControl action)
            {
                // An empty or null label becomes a single space, so a button never gets an empty
                // string.
                this.text = string.IsNullOrEmpty(text) ? " " : text;
                this.action = action;
            }

            public static ButtonInfo CreateDefaultButtonInfo()
            {
                // The default button carries the localized OK text and no action, so pressing it
                // launches nothing.
                return new ButtonInfo(NotificationAppTextResources.Resources.COM_SID_OK, null);
            }
        }

        //*** Notification Const ***

        private const int NOTIFICATION_REMOVE_TIME_DEFAULT = 60;
        /// <summary>
        /// Floor for DataRemoveTimeOut: a caller DeleteTimeout below 3 is raised to 3, while a
        /// missing style uses the 60 default instead.
        /// </summary>
        private const int NOTIFICATION_REMOVE_TYPE_MIN = 3;
        /// <summary>
        /// Floor for BannerHideTimeOut on non-pair notifications, e.g. a caller HideTimeout of 2 is
        /// raised to 5.
        /// </summary>
        private const int NOTIFICATION_HIDE_TYPE_MIN = 5;
        /// <summary>
        /// Example: a pair notification asking for a HideTimeout of 1 is raised to 3, while 4 is
        /// kept as is.
        /// </summary>
        private const int PAIR_NOTI_HIDE_TIME_MIN = 3; //< Pair Notification HideTime Min Value to gurantee focus change

        //*** Caller data ***
        private NotificationEventArgs notificationEventArgs = null;

        //*** Custom data ***
        private string _notificaionType = null;
        /// <summary>
        /// Cache for ItemType; Undefined means it has not been computed yet.
        /// </summary>
        private ItemTypeEnum _itemType = ItemTypeEnum.Undefined;
        /// <summary>
        /// Cache for ItemValueType; Undefined means it has not been computed yet.
        /// </summary>
        private ItemValueTypeEnum _itemValueType = ItemValueTypeEnum.Undefined;
        /// <summary>
        /// Cache for BannerType; Undefined until first read, except that the flip configuration
        /// overrides it on every read.
        /// </summary>
        private BannerViewType bannerType = BannerViewType.Undefined;
        private NotificationEventArgs.ActiveStyleArgs activeStyleArgs = null;
        private NotificationEventArgs.IndicatorStyleArgs indicatorStyleArgs = null;
        /// <summary>
        /// Separate flags are needed because null is a valid cached result when GetStyle fails or
        /// returns nothing, so null alone cannot mean "not loaded".
        /// </summary>
        private bool isActiveStyleArgsLoaded = false;
        private bool isIndicatorStyleArgsLoaded = false;
        /// <summary>
        /// Stays null until the Buttons getter first runs; that first run also decides
        /// HasDefaultButton.
        /// </summary>
        private List<ButtonInfo> buttons = null;
        /// <summary>
        /// -99 means not yet assigned; AssignHideTime only produces values of at least 3, so once
        /// set the sentinel never comes back.
        /// </summary>
        private int hideTime = -99;    // across 0
        /// <summary>
        /// -99 means not yet assigned; AssginRemoveTime only produces values of at least 3.
        /// </summary>
        private int removeTime = -99;  // across 0
        /// <summary>
        /// Null both before lookup and when there is no usable video, so the lookup repeats on each
        /// read until a video is found.
        /// </summary>
        private Video videoInfo;
        /// <summary>
        /// Filled once in the constructor and null when the event carries no pin_info bundle;
        /// PinText reads it without a null check.
        /// </summary>
        private readonly Bundle pinInfo = null;
        /// <summary>
        /// Filled once in the constructor and null when the event carries no addition_info bundle;
        /// AdditionIconUrl and AdditionMessage read it without a null check.
        /// </summary>
        private readonly Bundle additionInfo = null;
        private ImageOnlyInfo imageOnlyInfo = null;
        private PairInfo pairInfo = null;
        /// <summary>
        /// Cached value of the time_info bundle's "value" item; only set once the bundle exists.
        /// </summary>
        private string progressTime;

        //*** Public interface

        public VdDetails Details { get; set; } = null;
        /// <summary>
        /// Only the Buttons getter sets this, so it reads false until something such as ButtonNum,
        /// GetButtonText or GetBtnAction has built the button list.
        /// </summary>
        public bool HasDefaultButton { get; private set; } = false;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="e">Desired information</param>
        public NotificationInfo(NotificationEventArgs e)
        {
            // A null argument throws a NullReferenceException with the given message before any
            // extra data is read.
            notificationEventArgs = e ?? throw new NullReferenceException("param is null" );
            // pin_info
            notificationEventArgs.TryGetExtraData("pin_info", out pinInfo);
            // addition_info
            notificationEventArgs.TryGetExtraData("addition_info", out additionInfo);

            // Pair and image-only data are parsed eagerly, so a malformed value such as a
            // non-numeric pair_type or a loading value of "yes" throws out of this constructor.
            ParsePairInfo();
            ParseImageOnlyInfo();
        }

        /// <summary>
        /// The finalizer drops the cached objects; Buttons.Clear goes through the lazy getter,
        /// which builds the list first if it was never read.
        /// </summary>
        ~NotificationInfo()
        {
            notificationEventArgs = null;
            Buttons.Clear();
            buttons = null;
            activeStyleArgs = null;
            indicatorStyleArgs = null;
            Details = null;
            pairInfo = null;
            imageOnlyInfo = null;
            videoInfo = null;
            progressTime = null;
        }

        /// <summary>
        /// Indicate a ActiveStyleArgs
        /// </summary>
        public NotificationEventArgs.ActiveStyleArgs ActiveStyleArgs
        {
            get
            {
                // GetStyle runs at most once; on an exception the error is logged and null is
                // cached, so later reads return null without retrying.
                if (!isActiveStyleArgsLoaded)
                {
                    try
                    {
                        activeStyleArgs = notificationEventArgs.GetStyle<NotificationEventArgs.ActiveStyleArgs>();
                    }
                    catch (Exception e)
                    {
                        NotiLogger.Error("Exception in ActiveStyleArgs.GetStyle: " + e.ToString());
                        activeStyleArgs = null;
                    }
                    isActiveStyleArgsLoaded = true;
                }
                return activeStyleArgs;
            }
        }

        /// <summary>
        /// Indicate a ProgressStyleArgs
        /// </summary>
        public NotificationEventArgs.ProgressArgs ProgressArgs
        {
            get
            {
                // Not cached: each read goes straight to the event args, and null means the
                // notification has no progress data.
                return notificationEventArgs.Progress;
            }
        }


        /// <summary>
        /// Indicate a IndicatorStyleArgs
        /// </summary>
        public NotificationEventArgs.IndicatorStyleArgs IndicatorStyleArgs
        {
            get
            {
                if (!isIndicatorStyleArgsLoaded)
                {
                    try
                    {
                        // Same single-load pattern as ActiveStyleArgs: a failure is logged and
                        // null is cached for good.
                        indicatorStyleArgs = notificationEventArgs.GetStyle<NotificationEventArgs.IndicatorStyleArgs>();
                    }
                    catch (Exception e)
                    {
                        NotiLogger.Error("Exception in IndicatorStyleArgs.GetStyle: " + e.ToString());
                        indicatorStyleArgs = null;
                    }
                    isIndicatorStyleArgsLoaded = true;
                }
                return indicatorStyleArgs;
            }
        }

        /// <summary>
        /// Indicate a UniqueId
        /// </summary>
        public int UniqueId
        {
            get
            {
                return notificationEventArgs.UniqueNumber;
            }
        }

        /// <summary>
        /// Indicate a stringAppID
        /// </summary>
        public string AppID
        {
            get
            {
                return notificationEventArgs.AppID;
            }
        }


        /// <summary>
        /// Indicate a messageIcon
        /// </summary>
        public string IconPath
        {
            get
            {
                return notificationEventArgs.Icon;
            }
        }

        /// <summary>
        /// Indicate a messageThumbnail
        /// </summary>
        public string ThumbnailPath
        {
            get
            {
                return notificationEventArgs.SubIcon;
            }
        }

        /// <summary>
        /// Indicate a TitleString
        /// </summary>
        public string TitleText
        {
            get
            {
                // Never returns null, so views can use the text without a null check;
                // DescriptionText does the same.
                return notificationEventArgs.Title ?? string.Empty;
            }
        }

        /// <summary>
        /// Indicate a ContentString
        /// </summary>
        public string DescriptionText
        {
            get
            {
                return notificationEventArgs.Content ?? string.Empty;
            }
        }

        public bool VisibleMode
        {
            get
            {
                return notificationEventArgs.IsVisible;
            }
        }

        public bool HasCheckBox
        {
            get
            {
                return notificationEventArgs.CheckBox;
            }
        }

        public bool CheckBoxDefault
        {
            get
            {
                return notificationEventArgs.CheckedValue;
            }
        }

        /// <summary>
        /// Indicate a Create time
        /// </summary>
        public long CreateTime
        {
            get
            {
                // Creation time in ticks; CompareTo orders notifications by this value.
                return notificationEventArgs.TimeStamp.Ticks;
            }
        }

        /// <summary>
        /// Indicate a IsDisabledShowInCenter
        /// </summary>
        public bool IsDisabledShowInCenter
        {
            get
            {
                // A video notification that is flagged invisible is kept out of the notification
                // center; reading IsVideoNotification may trigger the video bundle lookup.
                return IsVideoNotification && !VisibleMode;
            }
        }

        /// <summary>
        /// Indicate a ItemType
        /// </summary>
        public ItemTypeEnum ItemType
        {
            get
            {
                // Only two outcomes are produced here: OngoingProgress when progress args exist,
                // otherwise None; the other enum members are never assigned by this getter.
                if (_itemType == ItemTypeEnum.Undefined)
                {
                    if (ProgressArgs != null)
                    {
                        _itemType = ItemTypeEnum.OngoingProgress;
                    }
                    else
                    {
                        _itemType = ItemTypeEnum.None;
                    }
                }
                return _itemType;
            }
        }

        /// <summary>
        /// Indicate a ItemValueType
        /// </summary>
        public ItemValueTypeEnum ItemValueType
        {
            get
            {
                if (_itemValueType == ItemValueTypeEnum.Undefined)
                {
                    if (ProgressArgs != null)
                    {
                        // The category's numeric value maps straight onto this enum, e.g. a
                        // category whose value is 1 becomes Time.
                        _itemValueType = (ItemValueTypeEnum)ProgressArgs.Category;
                    }
                    else
                    {
                        _itemValueType = ItemValueTypeEnum.None;
                    }
                }
                return _itemValueType;
            }
        }


        /// <summary>
        /// Indicate a individual ButonManger's ButtonInformation.
        /// </summary>
        private List<ButtonInfo> Buttons
        {
            get
            {
                // Built once on first access; later changes are made only through Update.
                if (buttons == null)
                {
                    buttons = new List<ButtonInfo>();

                    // Buttonless includes pair notifications, so a pair notification gets an empty
                    // list even when the caller supplied buttons.
                    if (IsButtonless)
                    {
                        NotiLogger.Error(string.Format("has no button -> {0}", IsButtonless));
                    }
                    else if (ActiveStyleArgs != null && ActiveStyleArgs.Button != null && ActiveStyleArgs.Button.Count == 1 && ActiveStyleArgs.Button[0].Text == null) 
                    {
                        // When caller send null in button field. NA handle it as default type. (Because AA doesn't have button)
                        Buttons.Add(ButtonInfo.CreateDefaultButtonInfo());
                        // Example: a caller sending one button with null text gets one localized
                        // OK button with no action instead; the flag makes GetBtnAction return
                        // null and lets Update rebuild that button.
                        HasDefaultButton = true;
                    }
                    else if (ActiveStyleArgs != null && ActiveStyleArgs.Button != null)
                    {
                        // Otherwise every caller button is copied in order with its action; null
                        // or empty labels become a single space through the ButtonInfo
                        // constructor.
                        foreach (NotificationEventArgs.ButtonActionArgs btnText in ActiveStyleArgs.Button)
                        {
                            buttons.Add(new ButtonInfo(btnText.Text, btnText.Action));
                        }
                    }
                }
                return buttons;
            }
        }

        /// <summary>
        /// Indicate a HasButtonMessage
        /// </summary>
        public bool IsButtonless
        {
            get
            {
                // True when there is no active style, no button list, an empty button list, or a
                // pair notification; it does not depend on the Buttons cache.
                return ActiveStyleArgs == null || ActiveStyleArgs.Button == null ||
                       ActiveStyleArgs.Button.Count <= 0 || IsPair;
            }
        }

        /// <summary>
        /// Indicate a individual message BannerType
        /// </summary>
        public BannerViewType BannerType
        {
            get
            {
                // The flip configuration forces Basic on every read and overwrites the cache, so
                // this check comes before the Undefined test.
                if (SystemConfig.IsFlip)
                {
                    bannerType = BannerViewType.Basic;
                }
                else if (bannerType == BannerViewType.Undefined)
                {
                    // Priority is progress, then image-only, then thumbnail or video, then Basic;
                    // e.g. a progress notification that also has a thumbnail still gets the
                    // Progress banner.
                    if (ItemType == ItemTypeEnum.OngoingProgress)
                    {
                        bannerType = BannerViewType.Progress;
                    }
                    else if (HasImageOnlyInfo)
                    {
                        bannerType = BannerViewType.ImageOnly;
                    }
                    else if (HasThumbnail || IsVideoNotification)
                    {
                        bannerType = BannerViewType.Rich;
                    }
                    else
                    {
                        bannerType = BannerViewType.Basic;
                    }
                }
                return bannerType;
            }
        }

        public bool IsAutoRemove
        {
            get
            {
                // Without an active style the notification is never auto-removed.
                if (ActiveStyleArgs == null)
                {
                    return false;
                }
                return ActiveStyleArgs.IsAutoRemove;
            }
        }

        public int BannerHideTimeOut
        {
            get
            {
                if (hideTime == -99)
                {
                    // Computed on first read; see AssignHideTime for how the caller value, the
                    // notification type and the minimums combine.
                    AssignHideTime();
                }
                return hideTime;
            }
        }

        public int DataRemoveTimeOut
        {
            get
            {
                if (removeTime == -99)
                {
                    // Computed on first read; see AssginRemoveTime for the default and the
                    // minimum.
                    AssginRemoveTime();
                }
                return removeTime;
            }
        }


        /// <summary>
        /// Indicate a numbers of button
        /// </summary>
        public int ButtonNum
        {
            get
            {
                // Reading this builds the button list, which also sets HasDefaultButton.
                return Buttons.Count;
            }
        }

        /// <summary>
        /// Indicate a progress value
        /// </summary>
        public int CurrentProgressValue
        {
            get
            {
                if (ProgressArgs == null)
                {
                    // No progress data reads as 0 for both current and max, so views need no null
                    // check.
                    return 0;
                }
                // The cast to int drops any fractional part of the progress value.
                return (int)ProgressArgs.Current;
            }
        }

        public int MaxProgressValue
        {
            get
            {
                if (ProgressArgs == null)
                {
                    return 0;
                }
                return (int)ProgressArgs.Max;
            }
        }

        public string SubText
        {
            get
            {
                // Null, not empty, when the notification has no indicator style.
                if (IndicatorStyleArgs == null)
                {
                    return null;
                }
                return IndicatorStyleArgs.SubText;
            }
        }

        public bool HasEventFlag
        {
            get
            {
                return notificationEventArgs.HasEventFlag;
            }
        }

        public Video VideoInfo
        {
            get
            {
                if (videoInfo == null)
                {
                    // Runs BindVideoInfo each time while no video has been found, since a null
                    // result is not cached.
                    BindVideoInfo();
                }
                return videoInfo;
            }
        }


        public string ProgressTime
        {
            get
            {
                // A missing time_info bundle returns "" without caching, so the lookup is retried;
                // a bundle without a "value" item leaves progressTime null and the getter returns
                // null.
                if (progressTime == null)
                {
                    Bundle bundle = null;
                    notificationEventArgs?.TryGetExtraData("time_info", out bundle);
                    if (bundle == null)
                    {
                        return "";
                    }

                    bundle.TryGetItem("value", out string timestr);

                    progressTime = timestr;
                }

                return progressTime;
            }
        }


        /// <summary>
        /// Indicate a IsVideoNotification
        /// </summary>
        public bool IsVideoNotification
        {
            get
            {
                // Reading this may run BindVideoInfo, so BannerType and IsDisabledShowInCenter can
                // trigger the video bundle lookup.
                return VideoInfo != null;
            }
        }


        public bool HasThumbnail
        {
            get
            {
                // True for any non-empty path; the first test alone decides, so a whitespace-only
                // path also counts as a thumbnail.
                return !string.IsNullOrEmpty(ThumbnailPath) || !string.IsNullOrWhiteSpace(ThumbnailPath);
            }
        }

        public bool HasPinInfo
        {
            get
            {
                return pinInfo != null;
            }
        }

        public string PinText
        {
            get
            {
                // Requires pinInfo to be present, so callers check HasPinInfo first; a present
                // bundle without pin_code gives an empty string.
                if (pinInfo.TryGetItem("pin_code", out string value))
                {
                    return value;
                }
                return string.Empty;
            }
        }

        public bool HasAdditionInfo
        {
            get
            {
                return additionInfo != null;
            }
        }

        public bool HasImageOnlyInfo    
        {
            get
            {
                return imageOnlyInfo != null;
            }
        }

        public ImageOnlyInfo GetImageOnlyInfo
        {
            get
            {
                return imageOnlyInfo;
            }
        }

        public bool IsPair
        {
            get
            {
                return pairInfo != null;
            }
        }

        public PairInfo GetPairInfo
        {
            get
            {
                return pairInfo;
            }
        }


        public string AdditionIconUrl
        {
            get
            {
                // Requires additionInfo to be present, so callers check HasAdditionInfo first; a
                // missing icon_url gives an empty string.
                if (additionInfo.TryGetItem("icon_url", out string value))
                {
                    return value;
                }
                return string.Empty;
            }
        }

        public string AdditionMessage
        {
            get
            {
                // Requires additionInfo to be present, so callers check HasAdditionInfo first; a
                // missing message gives an empty string.
                if (additionInfo.TryGetItem("message", out string value))
                {
                    return value;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Rebuilds only the default button, fetching the localized OK text again; caller-supplied
        /// buttons are left unchanged.
        /// </summary>
        public void Update()
        {
            if (HasDefaultButton)
            {
                Buttons.Clear();
                Buttons.Add(new ButtonInfo(NotificationAppTextResources.Resources.COM_SID_OK, null));
            }
        }

        /// <summary>
        /// With no buttons any index returns the localized Close text; otherwise idx must be within
        /// the list or the list indexer throws.
        /// </summary>
        public string GetButtonText(int idx)
        {
            if (Buttons.Count == 0)
            {
                return NotificationAppTextResources.Resources.COM_SID_CLOSE;
            }
            return Buttons[idx]?.text;
        }

        /// <summary>
        /// Default and buttonless notifications return null for any index, so the caller launches
        /// nothing; otherwise idx must be within the list.
        /// </summary>
        public AppControl GetBtnAction(int idx)
        {
            if (HasDefaultButton || IsButtonless)
            {
                return null;
            }
            return Buttons[idx]?.action;
        }


        //*** Local functions

        /// <summary>
        /// Indicate an individual message's type.
        /// </summary>
        /// <returns>notifiction type</returns>
        string GetNotificationType()
        {
            // Reads the "noti_type" item from the "noti_type" extra-data bundle; an unknown value,
            // a missing bundle or item, or any exception all fall back to "app".
            string type = null;
            try
            {
                if (notificationEventArgs?.GetExtraData("noti_type")?.TryGetItem("noti_type", out type) == true)
                {
                    switch (type)
                    {
                        case "app":
                            break;
                        case "system":
                            break;
                        case "user_requested":
                            break;
                        default:
                            type = "app";
                            break;
                    }
                }
                else
                {
                    NotiLogger.Error("Exception : Failed to get a notification's type. type will be 'app' by default");
                    type = "app";
                }
            }
            catch (Exception e)
            {
                NotiLogger.Error("Exception : " + e.ToString() + " - Failed to get a notification's type. type will be 'app' by default");
                type = "app";
            }
            return type;
        }

        /// <summary>
        /// Indicate a DefaultHideTime
        /// </summary>
        /// <returns>
        /// If there is no caller's data, the individual notification get Default HidTime from NotiManager.
        /// </returns>
        int GetDefaultHideTime()
        {
            // The type is resolved once and cached; GetDefaultHideTime is the only reader.
            if (_notificaionType == null)
            {
                _notificaionType = GetNotificationType();
            }
            // user_requested notifications get the 60 default, every other type gets 10; this is
            // only used when there is no active style.
            switch (_notificaionType)
            {
                case "app":
                    return 10;
                case "user_requested":
                    return NOTIFICATION_REMOVE_TIME_DEFAULT;
                case "system":
                    return 10;
                default:
                    return 10;
            }
        }


        private bool ParserIsTextTrue( string text )
        {
            // Only these three spellings of each word are accepted; anything else, e.g. "1" or
            // "yes", throws ArgumentOutOfRangeException, which escapes the parse methods and the
            // constructor.
            if( text == "true" || text == "True" || text == "TRUE" )
            {
                return true;
            }
            else if( text == "false" || text == "False" || text == "FALSE" )
            {
                return false;
            }
            else
            {
                throw new ArgumentOutOfRangeException( text );
            }
        }

        private void BindVideoInfo()
        {
            // Leaves videoInfo null when the video_info bundle or its uri item is missing.
            notificationEventArgs.TryGetExtraData("video_info", out Bundle bundle);
            if (bundle == null)
            {
                return;
            }

            bundle.TryGetItem("uri", out string URI);
            if (URI == null)
            {
                return;
            }

            // A uri starting with "rtsp" is classed as IoT video, anything else as MM.
            videoInfo = new Video(
                URI.StartsWith("rtsp")
                ? Video.VideoType.IoT
                : Video.VideoType.MM,
                URI);
        }

        private void ParsePairInfo()
        {
            // The bundle's presence alone makes IsPair true, even when it holds none of the known
            // keys; missing keys leave PairType and TextColor at 0 and IsLoading false, and
            // unknown keys are ignored.
            notificationEventArgs.TryGetExtraData("pair_info", out var info);
            if (info != null)
            {
                pairInfo = new PairInfo();
                foreach (var key in info.Keys)
                {
                    switch (key)
                    {
                        case "pair_type":
                        {
                            var strType = info.GetItem<string>(key);
                            NotiLogger.Info(key + "=" + strType);
                            // Parsed with the invariant culture, e.g. "2" becomes 2; a non-numeric
                            // string throws a FormatException out of the constructor.
                            pairInfo.PairType = int.Parse(strType, CultureInfo.InvariantCulture);
                            break;
                        }
                        case "loading":
                        {
                            var strType = info.GetItem<string>(key);
                            NotiLogger.Info(key + "=" + strType);
                            pairInfo.IsLoading = ParserIsTextTrue( strType );
                            break;
                        }
                        case "text_color":
                        {
                            var strType = info.GetItem<string>(key);
                            NotiLogger.Info(key + "=" + strType);
                            pairInfo.TextColor = int.Parse(strType, CultureInfo.InvariantCulture);
                            break;
                        }
                    }
                }
            }
        }

        private void ParseImageOnlyInfo()
        {
            // The bundle's presence alone makes HasImageOnlyInfo true and switches BannerType to
            // ImageOnly; unknown keys are ignored and missing ones leave the defaults.
            notificationEventArgs.TryGetExtraData("imageonly_info", out var info);
            if (info != null)
            {
                NotiLogger.Debug("ImageOnly banner!");
                imageOnlyInfo = new ImageOnlyInfo();
                foreach (var key in info.Keys)
                {
                    switch (key)
                    {
                        case "is_frame_image":
                        {
                            var strType = info.GetItem<string>(key);
                            NotiLogger.Info(key + "=" + strType);
                            imageOnlyInfo.IsFrameImage = ParserIsTextTrue( strType );
                            break;
                        }
                        case "normal_image_url":
                        {
                            var strType = info.GetItem<string>(key);
                            NotiLogger.Info(key + "=" + strType);
                            imageOnlyInfo.Url = strType;
                            break;
                        }
                        case "json_image_url":
                        {
                            var strType = info.GetItem<string>(key);
                            NotiLogger.Info(key + "=" + strType);
                            imageOnlyInfo.JsonUrl = strType;
                            break;
                        }
                        case "array_image_folder":
                        {
                            var strType = info.GetItem<string>(key);
                            NotiLogger.Info(key + "=" + strType);
                            imageOnlyInfo.ArrayFolder = strType;
                            break;
                        }
                        case "array_image_files":
                        {
                            // Read as a string array rather than a string; each file name is
                            // logged before the array is stored.
                            var strType = info.GetItem<string[]>(key);
                            foreach(string filename in strType)
                            {
                                NotiLogger.Info(filename);
                            }
                            imageOnlyInfo.ArrayFiles = strType;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Image-only banner data copied from the imageonly_info bundle by ParseImageOnlyInfo.
        /// </summary>
        public class ImageOnlyInfo
        {
            /// <summary>
            /// Optional param. Default = false
            /// </summary>
            public bool IsFrameImage { get; set; }
            public string JsonUrl { get; set; }

            public string ArrayFolder { get; set; }

            public string[] ArrayFiles { get; set; }

            public string Url { get; set; }
        }

        /// <summary>
        /// Pair banner data copied from the pair_info bundle by ParsePairInfo.
        /// </summary>
        public class PairInfo
        {
            public int PairType { get; set; }

            /// <summary>
            /// Optional param. Default = false
            /// </summary>
            public bool IsLoading { get; set; }

            /// <summary>
            /// Mandatory on pair noti.
            /// </summary>
            public int TextColor { get; set; }
        }


        /// <summary>
        /// Indicate a AssignHideTime
        /// 
        /// AssignHideTime : normal notification only decided by caller
        /// </summary>
        private void AssignHideTime()
        {
            // Checks run in order: no style uses the type default, a pair notification is floored
            // at 3, anything else at 5. Example: a caller HideTimeout of 4 becomes 5 normally but
            // stays 4 on a pair notification.
            if (ActiveStyleArgs == null)
            {
                NotiLogger.Debug("Set HideTimer by default");
                hideTime = GetDefaultHideTime();
            }
            else if (IsPair)
            {
                if (ActiveStyleArgs.HideTimeout < PAIR_NOTI_HIDE_TIME_MIN)
                {
                    NotiLogger.Debug("Set HideTimer by pair_min");
                    hideTime = PAIR_NOTI_HIDE_TIME_MIN;
                }
                else
                {
                    NotiLogger.Debug("Set HideTimer by caller");
                    hideTime = ActiveStyleArgs.HideTimeout;
                }
            }
            else if (ActiveStyleArgs.HideTimeout < NOTIFICATION_HIDE_TYPE_MIN)
            {
                NotiLogger.Debug("Set HideTimer by default");
                hideTime = NOTIFICATION_HIDE_TYPE_MIN;
            }
            else
            {
                NotiLogger.Debug("Set HideTimer by caller");
                hideTime = ActiveStyleArgs.HideTimeout;
            }
        }

        private void AssginRemoveTime()
        {
            // Without a style the remove time is 60; otherwise the caller's DeleteTimeout is
            // floored at 3, e.g. 0 becomes 3 and 30 stays 30.
            if (ActiveStyleArgs == null)
            {
                removeTime = NOTIFICATION_REMOVE_TIME_DEFAULT;
            }
            else if (ActiveStyleArgs.DeleteTimeout < NOTIFICATION_REMOVE_TYPE_MIN)
            {
                removeTime = NOTIFICATION_REMOVE_TYPE_MIN;
            }
            else
            {
                removeTime = ActiveStyleArgs.DeleteTimeout;
            }
        }

        public int CompareTo(NotificationInfo other)
        {
            // The comparison is reversed on purpose: if this notification was created after other,
            // the result is negative and this one sorts first. A null other throws.
            return other.CreateTime.CompareTo(CreateTime); // Latest is the smallest one.
        }
    }
}
