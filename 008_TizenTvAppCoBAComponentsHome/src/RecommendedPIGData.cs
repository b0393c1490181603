/*
 * Loads a recommended home-screen tile from the preview store, copies it onto the shared PIG tile
 * fields, and works out whether the tile must be shown rating-locked. UpdateByPreviewData is the
 * entry point. Under synclock it clears every field, stores the tile ID, parses the preview JSON
 * in GetDataFromPreviewData, and then runs UpdateRatingLock. The action type in the JSON decides
 * where ActionData, channel number and channel name come from: a broadcast service ID, an MBR
 * source number, or the last segment of a URL. UpdateChannelInfo can later refresh the channel
 * number and name from ActionData, while the stored content rating and forced-lock flag feed the
 * rating-lock decision.
 */
using System;
using System.Globalization;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;


namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class RecommendedPIGData : PIGData
    {
        /// <summary>
        /// Key used to fetch this tile's JSON from PreviewManager; it is set before parsing and
        /// survives the clear done when a parse exception is caught.
        /// </summary>
        private string tileID = "";

        public string TitleDisplayMode { get; private set; } = "";
        public string SubtitleDisplayMode { get; private set; } = "";
        /// <summary>
        /// Raw content_detail object from the preview JSON; when present it is the source of
        /// contentRating and is passed on unchanged to the UI data.
        /// </summary>
        public object ContentDetail                                 = null;
        public object AdditionalDataForLock                         = null;
        
        /// <summary>
        /// Rating string handed to RatingLockInfo; null when the preview data carries no usable
        /// rating.
        /// </summary>
        private string contentRating                                = null;
        /// <summary>
        /// Taken from the extension's is_lock flag; when true, UpdateRatingLock locks the tile
        /// without consulting the rating.
        /// </summary>
        private bool forceLock = false;


        public override bool HasChannelInfo()
        {
            return true;
        }

        /// <summary>
        /// Returns false for a null or empty id or when the preview JSON cannot be deserialized.
        /// Clearing first means no value from an earlier tile survives. ClearData takes synclock
        /// again, which works because C# locks are reentrant on the same thread.
        /// </summary>
        public bool UpdateByPreviewData(string id)
        {

            if (string.IsNullOrEmpty(id))
                return false;

            lock (synclock)
            {
                ClearData();
                tileID = id;

                if (!GetDataFromPreviewData())
                    return false;

                // The lock is recomputed only after the parse has set contentRating and forceLock,
                // since both feed the decision.
                UpdateRatingLock();                    
            }

            return true;
        }

        /// <summary>
        /// Re-reads channel number and name for the current ActionData and returns true only when
        /// at least one differs from the stored value, logging the tile in that case.
        /// </summary>
        public bool UpdateChannelInfo()
        {
            string channelNumber    = LiveTVUtil.GetChannelNumberByServiceID(ActionData);
            string channelName      = LiveTVUtil.GetChannelNameByServiceID(ActionData);

            // ServiceData is fetched only when a lookup by service ID returned nothing, and it
            // fills just the values that are still empty.
            if (string.IsNullOrEmpty(channelNumber) || string.IsNullOrEmpty(channelName))
            {
                using (ServiceData sd = LiveTVUtil.GetServiceData(ActionData))
                {
                    if (sd != null)
                    {
                        if (string.IsNullOrEmpty(channelNumber))
                            channelNumber = LiveTVUtil.GetChannelNumberByServiceData(sd);

                        if (string.IsNullOrEmpty(channelName))
                            channelName = LiveTVUtil.GetChannelNameByServiceData(sd);
                    }
                }
            }

            // update channel number and channel name
            bool ret = false;

            // 1. channel number
            if (ChannelNumber != channelNumber)
            {
                ChannelNumber = channelNumber;
                ret = true;
            }

            // 2. channel name
            if (ChannelName != channelName)
            {
                ChannelName = channelName;
                ret = true;
            }

            if (ret == true)
            {
                PrintPIGContent();
            }

            return ret;
        }

        /// <summary>
        /// Returns true only when the lock state changed. forceLock overrides any rating; otherwise
        /// RatingLockInfo decides from contentRating. Example: old state false and the rating is
        /// locked gives ratingLock true and a return of true. If the lookup throws, lockResult
        /// still equals the old state, so ratingLock keeps its value and false is returned.
        /// </summary>
        public override bool UpdateRatingLock()
        {
            lock (synclock)
            {
                bool rLock      = this.ratingLock;
                bool lockResult = rLock;
                try
                {
                    if (forceLock == true)
                    {
                        lockResult = forceLock;
                        FSLogger.InfoC("[{0}] Force RatingLock({1}) {2} -> T", ProgramName, contentRating, rLock ? "T": "F");
                    }
                    else
                    {
                        lockResult = Singleton<RatingLockInfo>.GetInstance().IsContentRatingLocked(contentRating);
                        FSLogger.InfoC("[{0}] RatingLock({1}) {2} -> {3}", ProgramName, contentRating, rLock ? "T": "F", lockResult ? "T" : "F");
                    }

                    this.ratingLock = lockResult;
                    
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }

                return (rLock != lockResult);
            }
        }

        /// <summary>
        /// Resets the base fields plus every field this class adds, so a reused object carries
        /// nothing from a previous tile; holding synclock keeps the reset from interleaving with
        /// other holders of that lock.
        /// </summary>
        protected override void ClearData()
        {
            lock (synclock)
            {
                base.ClearData();

                tileID = "";
                TitleDisplayMode = "";
                SubtitleDisplayMode = "";

                contentRating = null;
                forceLock = false;
                ContentDetail = null;
                AdditionalDataForLock = null;
            }
        }

        protected override void PrintPIGContent()
        {
            FSLogger.DebugC("PIG Content Recommended");
            FSLogger.DebugC("    - tileID:          {0}", tileID);
            base.PrintPIGContent();
            FSLogger.DebugC("    - contentRating:   {0}", contentRating);
            FSLogger.DebugC("    - titleMode:       {0}", TitleDisplayMode);
            FSLogger.DebugC("    - subtitleMode:    {0}", SubtitleDisplayMode);

            // forceLock appears in the log only when it is set.
            if (forceLock == true)
            {
                FSLogger.DebugC("    - forceLock:    {0}", forceLock? "T" : "F");
            }
        }

        /// <summary>
        /// Returns false only when the JSON cannot be deserialized or an MBR or HTTP tile has an
        /// unusable source type or MBR index. An exception while mapping is caught below: fields
        /// are cleared except tileID, and true is still returned. An unknown action type is only
        /// logged, and extension and rating data are still read.
        /// </summary>
        private bool GetDataFromPreviewData()
        {
            PreviewManager previewMgr = new PreviewManager(); // get latest preview data.
            string data = previewMgr.Data(tileID);

            FSLogger.InfoC("{0}", tileID);
            FSLogger.InfoC("{0}", data);

            UIDataPIGCh pcht = LiveTVUtil.DeserializeJson<UIDataPIGCh>(data);
            if (pcht != null)
            {
                try
                {
                    // Title and focused icon are copied for every action type before the switch.
                    ProgramName         = pcht.title;
                    ThumbnailPath       = pcht.focused_icon;

                    switch (pcht.action_type)
                    {
                        case "TUNER_REQUEST":
                            // set SourceType
                            SourceType = SourceType.TV;
                            // TV+ or TVSAT. its action data is serviceId or json formatted TVPlus Service Id(text)
                            ActionType = ActionType.TunnerRequest;
                            // A missing play URL is thrown so that the catch below clears the
                            // partly filled fields.
                            if (string.IsNullOrEmpty(pcht.action_play_url))
                            {
                                FSLogger.Error(data);
                                throw new Exception($"action_play_url is null or empty. (id: {tileID})");
                            }

                            // A URL containing "serviceId" is read as JSON and only the value of
                            // that key becomes ActionData; any other text is kept whole as a TV
                            // Plus service ID.
                            if (pcht.action_play_url.Contains("serviceId"))
                            {
                                ActionData = LiveTVUtil.GetJsonValue(pcht.action_play_url, "serviceId");
                            }
                            else
                            {
                                IsTVPlus = true;
                                ActionData = pcht.action_play_url;
                            }

                            // Tuner tiles have no MBR activity, so the index is marked invalid.
                            MbrIndex = SourceMbrActivityIndex.Invalid;
                            // 1. channel number
                            ChannelNumber = LiveTVUtil.GetChannelNumberByServiceID(ActionData);
                            // 2. channel name
                            ChannelName = string.IsNullOrEmpty(pcht.subtitle) ? LiveTVUtil.GetChannelNameByServiceID(ActionData) : pcht.subtitle;
                            // 3. channel lock
                            UpdateManualLock();

                            using (ServiceData sd = LiveTVUtil.GetServiceData(ActionData))
                            {
                                if (sd != null)
                                {
                                    // ATSC30 is true only when the MAJOR_VER_ATSC30 tag reads as
                                    // "1"; a missing tag gives false.
                                    ATSC30 = sd.Get(ServiceDataTag.MAJOR_VER_ATSC30)?.ToString() == "1" ? true : false;
                                    if (string.IsNullOrEmpty(ChannelNumber))
                                        ChannelNumber = LiveTVUtil.GetChannelNumberByServiceData(sd);

                                    if (string.IsNullOrEmpty(ChannelName))
                                        ChannelName = LiveTVUtil.GetChannelNameByServiceData(sd);

                                    // using tv + information
                                    TVPlusTvMode = IsTVPlus ? new Tuple<AntennaMode, ServiceMode>(LiveTVUtil.GetTVPlusAntennaMode(sd), LiveTVUtil.GetTVPlusServiceMode(sd))
                                                            : new Tuple<AntennaMode, ServiceMode>((AntennaMode)(-1), (ServiceMode)(-1));
                                }
                            }
                        break;

                        case "MBR_REQUEST":
                            // A null source falls back to the provider's current source type; see
                            // SetSourceTypeForExternalSource.
                            if (SetSourceTypeForExternalSource(pcht.source) == false)
                            {
                                FSLogger.ErrorC("[{0}] Failed to parse source type {1}", tileID, pcht.source);
                                return false;
                            }

                            MbrIndex = LiveTVUtil.GetMbrActivityIndex(SourceType);
                            // A negative index is treated as failure and the tile is rejected
                            // before ActionType is set.
                            if (MbrIndex < 0)
                            {
                                FSLogger.ErrorC("[{0}] Failed to get valid MbrIndex {1}", tileID, FSLogger.GetEnumName(MbrIndex));
                                return false;
                            }
                            
                            this.ActionType = ActionType.MbrRequest;
                            ActionData = pcht.action_play_url;
                            // The play URL itself is the channel number. Without a subtitle the
                            // name is looked up by that number, so "5" is parsed to 5; non-numeric
                            // text makes int.Parse throw into the catch below.
                            ChannelNumber = ActionData;
                            ChannelName = string.IsNullOrEmpty(pcht.subtitle) ? LiveTVUtil.GetChannelNameBySLive(SourceType, int.Parse(ChannelNumber, NumberStyles.Any, CultureInfo.InvariantCulture), -1) : pcht.subtitle;
                        break;
                        
                        case "HTTP_REQUEST":
                            if (SetSourceTypeForExternalSource(pcht.source) == false)
                            {
                                FSLogger.ErrorC("[{0}] Failed to parse source type {1}", tileID, pcht.source);
                                return false;
                            }

                            MbrIndex = LiveTVUtil.GetMbrActivityIndex(SourceType);
                            if (MbrIndex < 0)
                            {
                                FSLogger.ErrorC("[{0}] Failed to get valid MbrIndex {1}", tileID, FSLogger.GetEnumName(MbrIndex));
                                return false;
                            }

                            this.ActionType = ActionType.HttpRequest;
                            ActionData = pcht.action_play_url ;

                            // The channel number is the last '/' segment of the URL, so "live/7"
                            // gives "7". The name is then resolved as for MBR tiles when no
                            // subtitle is given.
                            string[] strArr = ActionData.Split('/');
                            if (strArr != null)
                            {
                                ChannelNumber = strArr[strArr.Length-1];
                                ChannelName = string.IsNullOrEmpty(pcht.subtitle) ? LiveTVUtil.GetChannelNameBySLive(SourceType, int.Parse(ChannelNumber, NumberStyles.Any, CultureInfo.InvariantCulture), -1) : pcht.subtitle;
                            }
                        break;

                        default :
                            FSLogger.ErrorC("Invalid action type {0}", pcht.action_type);
                        break;
                    }


                    // extension
                    if (pcht.extension != null)
                    {
                        // A missing display_from or display_until parses as 0.
                        DisplayFrom = ulong.Parse(pcht.extension.display_from ?? "0", NumberStyles.Any, CultureInfo.InvariantCulture);
                        DisplayUntil = ulong.Parse(pcht.extension.display_until ?? "0", NumberStyles.Any, CultureInfo.InvariantCulture);
                        TitleDisplayMode = pcht.extension.title_display_mode ;
                        SubtitleDisplayMode = pcht.extension.subtitle_display_mode ;
                    }
                    // Read outside the block above, so a missing extension yields false.
                    forceLock = pcht.extension?.is_lock ?? false;

                    if (forceLock == true)
                    {
                        FSLogger.InfoC("[{0}] is_lock is true", ProgramName);
                    }

                    ContentDetail = pcht.content_detail ;
                    // content_detail takes precedence over extra_data as the rating source; with
                    // neither, the rating is null.
                    if (ContentDetail != null)
                    {
                        {
                            using (JsonMap jm = new JsonMap())
                            {
                                // The object is serialized and re-parsed so that its fields can be
                                // read by dotted path.
                                jm.Parse(JsonMap.Serialize(ContentDetail));
                                string ratingValues = jm.GetValueStr(jm.GetNode("content_detail.parental_rating_values"));
                                string rating       = jm.GetValueStr(jm.GetNode("content_detail.parental_rating"));
                                // parental_rating_values is preferred unless blank, in which case
                                // parental_rating is used.
                                contentRating       = string.IsNullOrWhiteSpace(ratingValues) ? rating : ratingValues;
                                
                                FSLogger.InfoC("[{0}] rating: {1} (parental_rating_values: {2} , parental_rating: {3})",
                                                ProgramName, contentRating, ratingValues, rating);
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(pcht.extra_data))
                    {
                        using (JsonMap jm = new JsonMap())
                        {
                            jm.Parse(pcht.extra_data);
                            string rating = jm.GetValueStr(jm.GetNode("rating"));
                            // A blank rating in extra_data is stored as null.
                            contentRating = string.IsNullOrWhiteSpace(rating) ? null : rating;
                            FSLogger.InfoC("[{0}] extra.rating: {1}", ProgramName, rating);
                        }
                    }
                    else
                    {
                        contentRating = null;
                    }

                    AdditionalDataForLock = pcht.additionalDataForLock;
                }
                catch (Exception e)
                {
                    // tileID is saved around ClearData so the tile stays identifiable in the log
                    // and in later calls.
                    string tileid = tileID;
                    ClearData();
                    tileID = tileid;
                    FSLogger.ErrorC("[{0}] Clear ", tileID);
                    FSLogger.Error(e);
                }
            }
            else
            {
                FSLogger.ErrorC("{0} - Can't parse preview db tile data. set to empty object.", tileID);
                return false;
            }

            PrintPIGContent();
            return true;
        }

        /// <summary>
        /// Sets SourceType from integer text in the preview data, or, when that is null, from the
        /// provider source reported by SourceManager. Returns false when the result is negative.
        /// Non-numeric text makes int.Parse throw, and the caller's catch handles it.
        /// </summary>
        private bool SetSourceTypeForExternalSource(string sourceType)
        {
            if (sourceType == null)
            {
                SourceManager.GetInstance().GetProviderSourceType(out SourceType source);
                SourceType = source;
            }
            else
            {
                SourceType = (SourceType)(int.Parse(sourceType, NumberStyles.Any, CultureInfo.InvariantCulture));
            }

            if ((int)SourceType < 0)
                return false;

            return true;
        }
    }
}
