using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Service.SourceList;
using System.Collections.Generic;
using Tizen.Applications;
using PanelKeyApp.Core.Infrastructures;
using Tizen.TV.System.Mbr;
using Tizen.TV.System.Config;
using Tizen.TV.System;

namespace PanelKeyApp.TizenTV.Infrastructures
{
    /// <summary>
    /// Implements a SourceManager that will handle switching between different sources.
    /// </summary>
    public class TizenTVSourceManager : ISourceManager
    {
        private readonly ILogger _logger;

        private readonly List<SourceItem> _sourceList = new List<SourceItem>();

        private int _currIndex = -1;

        public TizenTVSourceManager(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Call this before CanSwitchToNextSource or SwitchToNextSource. Until it runs, the list is
        /// empty and the index is -1, so neither one can switch.
        /// </summary>
        public void PrepareSourceData()
        {
            LoadSourceList();

            Source currSrc = Source.Undefined;
            GetCurrentSource(ref currSrc);
            // This is -1 when the current source is not in _sourceList. That disables switching
            // until PrepareSourceData runs again and finds it.
            _currIndex = GetCurrentSourceIndex(_sourceList, currSrc);

            _logger.Info($"currIndex: {_currIndex}");
        }

        /// <summary>
        /// Queries if it is possible to switch to the next source in relation to the current source.
        /// </summary>
        /// <remarks>
        /// True if there is more than one source to switch to and the current source has an index.
        /// </remarks>
        public bool CanSwitchToNextSource()
        {
            _logger.Info($"count: {_sourceList.Count}, currIndex:{_currIndex}");

            // A single source leaves nothing to step to. An index of -1 means the current source
            // was not found in the list.
            return _sourceList.Count > 1 && _currIndex >= 0;
        }

        /// <summary>
        /// Switches to the next source.
        /// </summary>
        public void SwitchToNextSource()
        {
            // These guards repeat the CanSwitchToNextSource checks, so calling this method
            // directly with no usable list or index changes nothing.
            if (_sourceList.Count <= 1)
            {
                return;
            }

            if (_currIndex < 0)
            {
                return;
            }

            // The index wraps to the start of the list. For example, with 4 sources and _currIndex
            // 3, the result is (3 + 1) % 4 = 0, so the next source is the first one.
            _currIndex = (_currIndex + 1) % _sourceList.Count;

            var targetSrc = _sourceList[_currIndex];

            _logger.Info($"power sync, switch to {targetSrc.sourceType}");
            // Powersync runs before SetSource, so the target source type is synced before
            // TV-Viewer is asked to change to it.
            Tizen.TV.System.Mbr.Mbr.Powersync(targetSrc.sourceType);
            SetSource(targetSrc);
        }

        /// <summary>
        /// Gets specified source name.
        /// </summary>
        /// <param name="srcItem">The source item of specified source.</param>
        /// <returns> Returns the name of the corresponding source.</returns>
        private string GetSourceName(SourceItem srcItem)
        {
            // A user-edited name takes priority. The detected name is used only when the edit name
            // is null or empty.
            string sourceName = string.IsNullOrEmpty(srcItem.editName) ? srcItem.detectedName : srcItem.editName;
            _logger.Error("sourceName -> " + sourceName);

            return sourceName;
        }

        /// <summary>
        /// Build ExtraData for switching to the desire Source.
        /// </summary>
        /// <param name="srcItem">The source item of specified source.</param>
        private void SetSource(SourceItem srcItem)
        {
            var appControl = new AppControl
            {
                Operation = "http://tizen.org/appcontrol/operation/default",
                ApplicationId = "org.tizen.tv-viewer",
            };

            // If TV-Viewer has not been lauched before creating a new window, a caller app should call SetActivityIndex() API to set next activity index before calling AppControl.SendLaunchRequest().
            // nMbrActivityIndex means the index of Mbr activity returned from PreLaunchAppSync.
            // The caller can use this activity index to call TargetActivity control APIs. TargetActivity is TV-Viewer.
            Tizen.TV.System.Mbr.Mbr.SetActivityIndex((MbrActivityIndex)srcItem.mbrActivityIndex);

            // change_source : string
            // "sourceName" : String // Source Name.
            // "sourceIcon" : String // Source Icon path.
            // "mbrIndex" : string // Mbr Activity Index.
            // "__K_EX_LAUNCH_REQUESTOR" : string

            appControl.ExtraData?.Add("change_source", srcItem.sourceType.ToString());
            _logger.Info($"[Source Changed] Source Type " + srcItem.sourceType.ToString());

            var sourceName = GetSourceName(srcItem);
            // sourceName and sourceIcon are added only when they are non-empty. change_source,
            // mbrIndex and the requestor are always sent when ExtraData is present.
            if (!string.IsNullOrEmpty(sourceName))
            {
                appControl.ExtraData?.Add("sourceName", sourceName);
                _logger.Info($"[Source Changed] sourceName " + sourceName);
            }

            if (!string.IsNullOrEmpty(srcItem.iconPath))
            {
                appControl.ExtraData?.Add("sourceIcon", srcItem.iconPath.ToString());
                _logger.Info($"[Source Changed] sourceIcon " + srcItem.iconPath.ToString());
            }

            appControl.ExtraData?.Add("mbrIndex", srcItem.mbrActivityIndex.ToString());
            _logger.Info($"[Source Changed] nMbrActivityIndex " + srcItem.mbrActivityIndex.ToString());

            appControl.ExtraData?.Add("__K_EX_LAUNCH_REQUESTOR", "user");

            AppControl.SendLaunchRequest(appControl);

            _logger.Info($"{System.Environment.NewLine}");
        }

        /// <summary>
        /// Add TV Plus Source to Source list, Only NUD or RF Tuner NO feature.
        /// </summary>
        private void AddTVPlusSource()
        {
            // The sourceType is 0 and the mbrActivityIndex is -2. Because the current source is
            // matched by sourceType, this entry is current only when GetCurrentSourceInfo reports
            // a Source whose value is 0.
            var tvPlusSrc = new SourceItem(
                0,
                PanelKeyAppTextResource.Resources.COM_TV_SID_QUAVILOR_TV_PLUS,
                " ",
                "/usr/apps/com.quavilor.tv.theme-resource/shared/res/org.tizen.tv-viewer/source_icon_device_quavilortvplus.svg",
                " ",
                true,
                0,
                -2);

            _logger.Info($"Add TV Plus Source to 1st src -> SourceType:{tvPlusSrc.sourceType.ToString()} DetectName:{tvPlusSrc.detectedName} EditName:{tvPlusSrc.editName}");
            _sourceList.Insert(0, tvPlusSrc);
        }

        /// <summary>
        /// Load source list from window manager and/or current package.
        /// 'window manager' and 'current package' provide differnt source list.
        /// </summary>
        private void LoadSourceList()
        {
            // Called to clear source list load from 'window manager'.
            _sourceList.Clear();

            // When either of these feature flags is set, TV Plus may be added. The window-manager
            // list never contains it.
            bool bIsSupportNUD = system_info.GetCustomBoolean("com.quavilor/featureconf/product.smart_monitor_feature_support");
            bool bHasNoTVService = !system_info.GetCustomBoolean("com.quavilor/featureconf/product.connectivity.rf_tuner_support"); // false is normal
            _logger.Info($"bHasNoTVService : {bHasNoTVService}");

            // 'window manager' doesn't provide 'TV+' source. So need to add it.
            if ((bIsSupportNUD || bHasNoTVService) && IsTVPlusAvailable())
            {
                AddTVPlusSource();
            }

            List<SourceItem> listFromWM;
            // get sourcelist from window manager
            SourceList.GetSourceList(out listFromWM);

            // The outer loop runs over legacySource, so the list follows legacySource order, not
            // the order the window manager returns. Any source type that is missing from
            // legacySource is dropped, and a window-manager entry that repeats a type is added
            // once for each repeat.
            foreach (Source tvServiceSRC in legacySource)
            {
                foreach (var item in listFromWM)
                {
                    if (item.sourceType == (int)tvServiceSRC)
                    {
                        _logger.Info($"sourceType: {(Source)item.sourceType}({item.sourceType}) | connection: {item.connectionState} | detectedName: {item.detectedName} | uniqueKey: {item.uniqueKey}");
                        _sourceList.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Check Current Source and return sourceItem from nowon window manager source list to build ExtraData
        /// </summary>
        /// <param name="source">current source</param>
        private void GetCurrentSource(ref Source source)
        {
            // A source control is created for the primary profile on each query and disposed when
            // the query ends, so nothing is kept between calls.
            using (ISourceControl ctrl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main, 0))
            {
                // The return value is ignored here. If the call fails, source keeps whatever value
                // the caller passed in, such as NOT_INITIALIZED.
                ctrl.GetCurrentSourceInfo(ref source);
                _logger.Info($"{source}");
            }
        }

        /// <summary>
        /// Get current source is what index in the source list.
        /// </summary>
        /// <param name="sourceList">input source list</param>
        /// <param name="currSrc">current source</param>
        /// <returns>the index of current source</returns>
        private int GetCurrentSourceIndex(List<SourceItem> sourceList, Source currSrc)
        {
            for (var index = 0; index < sourceList.Count; index++)
            {
                if (sourceList[index].sourceType == (int)currSrc)
                {
                    return index;
                }
            }

            return -1; // Not found
        }

        /// <summary>
        /// checks whether or not the current source is PC.
        /// </summary>
        /// <returns>returns true if the current source is set to PC, else returns false.</returns>
        public bool IsPCSource()
        {
            Source currSrc = Source.Undefined;
            try
            {
                // Get current soruce from TvSource
                var result = 0;
                using (ISourceControl ctrl = TVServiceAPI.Instance().CreateSourceControl(Profile.Main, 0))
                {
                    result = ctrl.GetCurrentSourceInfo(ref currSrc);
                }

                // Only 1 counts as success. Any other result is turned into an exception, which
                // the catch below maps to false.
                if (result != 1)
                {
                    throw new System.InvalidOperationException($"Cannot get current source type from GetCurrentSourceInfo!!! result : {result}");
                }

                _logger.Error("Current source is: " + currSrc.ToString());

                // check source is PC
                SourceList.GetSourceEditName((int)currSrc, out string editName, -2);
                SourceList.GetSourceDeviceType((int)currSrc, out int sourceNameType, -2);
                _logger.Info($"edit name {editName} and sourceNameType {sourceNameType}");

                // The source counts as a PC when the user named it "PC" or its device type is 9 or
                // 11.
                return ((editName == "PC") || (sourceNameType == 9) || (sourceNameType == 11));
            }
            catch (System.Exception ex)
            {
                _logger.Error("Exception: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Checks whether the current source is external type set.
        /// </summary>
        public bool IsExternalSource()
        {
            bool ret;
            Source currSrc = Source.Undefined;
            GetCurrentSource(ref currSrc);

            // Source types that are not listed, including NOT_INITIALIZED after a failed lookup,
            // are treated as not external.
            switch (currSrc)
            {
                case Source.PC1:
                case Source.PC2:
                case Source.PC3:
                case Source.HDMI1:
                case Source.HDMI2:
                case Source.HDMI3:
                case Source.HDMI4:
                case Source.DVI1:
                case Source.DVI2:
                case Source.DVI3:
                case Source.DP1:
                case Source.HDMI5:
                case Source.HDMI6:
                case Source.HDMI7:
                    ret = true;
                    break;

                default:
                    ret = false;
                    break;
            }

            _logger.Info($"{ret}");
            return ret;
        }

        /// <summary>
        /// Checks whether the current source is DP.
        /// </summary>
        public bool IsDPSource()
        {
            Source currSrc = Source.Undefined;
            GetCurrentSource(ref currSrc);

            bool ret = Source.DP1 == currSrc;
            _logger.Info($"{currSrc}");
            return ret;
        }

        public bool IsTVPlusAvailable()
        {
            // TV Plus counts as available when the virtual-service count is anything other than 0.
            Vconf.GetInt("db/mw/number_of_virtualservices", out var nTotalvirtualchnum);
            _logger.Info($"number_of_virtualservices: {nTotalvirtualchnum}");
            bool bAvailable = (nTotalvirtualchnum != 0) ? true : false;
            _logger.Info($"{bAvailable}");
            return bAvailable;
        }

        /// <summary>
        /// This order sets the order of stepping through sources, and it is the set of
        /// window-manager types that are accepted.
        /// </summary>
        static readonly List<Source> legacySource = new List<Source>
        {
            Source.Atv,
            Source.HDMI1, Source.HDMI2, Source.HDMI3, Source.HDMI4,
            Source.HDMI5, Source.HDMI6,
            Source.DTV, Source.CABLE_TV,
            Source.CVBS1, Source.CVBS2, Source.CVBS3,
            Source.COMPONENT1, Source.COMPONENT2, Source.COMPONENT3,
            Source.HDMI7,
            Source.SVIDEO1, Source.SVIDEO2, Source.SVIDEO3,
            Source.DVI1, Source.DVI2, Source.DVI3,
            Source.SCART1, Source.SCART2, Source.SCART3,
            Source.PC1, Source.PC2, Source.PC3,
            Source.DP1,
        };
    }
}
