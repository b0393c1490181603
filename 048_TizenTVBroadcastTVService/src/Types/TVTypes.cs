using System;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// This Class defines media data of video stream.
    /// </summary>
    public class VideoInformation
    {
        /// <summary>
        /// Defines PID of video stream.
        /// </summary>
        [TagAttribute(Tag.VideoPID)]
        private ushort _videoPid;

        /// <summary>
        /// Defines encode type of video stream.
        /// </summary>
        [TagAttribute(Tag.VideoEncodeType)]
        private VideoEncodeType _encodeType;

        /// <summary>
        /// Defines PCR PID of video stream.
        /// </summary>
        [TagAttribute(Tag.PCR)]
        private ushort _pcrPid;

        /// <summary>
        /// Add, Asset id for content ref is used as a key.
        /// </summary>
        [TagAttribute(Tag.AssetId)]
        private string _assetId;

        /// <summary>
        /// Add, IP Address of distributed tuner data source
        /// </summary>
        [TagAttribute(Tag.DestIp)]
        private uint _destIP;

        /// <summary>
        /// Add, Port number of distributed tuner data source
        /// </summary>
        [TagAttribute(Tag.Port)]
        private ushort _port;

        /// <summary>
        /// Add, IP address of tuner in group tuning used for HbbTV 2.0
        /// </summary>
        [TagAttribute(Tag.SourceIp)]
        private uint _srcIP;

        /// <summary>
        /// Add, Video layer type (video, PIP video, 3D left or right eye)
        /// </summary>
        [TagAttribute(Tag.LayerType)]
        private VideoLayerType _layerType;

        /// <summary>
        /// Source type
        /// </summary>
        [TagAttribute(Tag.SourceType)]
        private ESSourceType _sourceType;

        /// <summary>
        /// Video adaptation set ID (Unique ID to express the stream tag PID)
        /// </summary>
        [TagAttribute(Tag.AdaptationId)]
        private string _adaptationId;

        /// <summary>
        /// Video PID
        /// </summary>
        public ushort videoPid
        {
            get
            {
                return _videoPid;
            }
            set
            {
                _videoPid = value;
            }
        }

        /// <summary>
        /// Video encode type
        /// </summary>
        public VideoEncodeType encodeType
        {
            get
            {
                return _encodeType;
            }
            set
            {
                _encodeType = value;
            }
        }

        /// <summary>
        /// Video PCR PID
        /// </summary>
        public ushort pcrPid
        {
            get
            {
                return _pcrPid;
            }
            set
            {
                _pcrPid = value;
            }
        }

        /// <summary>
        /// Asset id
        /// </summary>
        public string AssetId
        {
            get
            {
                return _assetId;
            }
            set
            {
                _assetId = value;
            }
        }

        /// <summary>
        /// Desintation IP
        /// </summary>
        public uint DestIP
        {
            get
            {
                return _destIP;
            }
            set
            {
                _destIP = value;
            }
        }

        /// <summary>
        /// Port
        /// </summary>
        public ushort Port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
            }
        }

        /// <summary>
        /// Source IP for group tuning
        /// </summary>
        public uint SrcIP
        {
            get
            {
                return _srcIP;
            }
            set
            {
                _srcIP = value;
            }
        }

        /// <summary>
        /// Layer Type
        /// </summary>
        public VideoLayerType LayerType
        {
            get
            {
                return _layerType;
            }
            set
            {
                _layerType = value;
            }
        }

        /// <summary>
        /// Source Type
        /// </summary>
        public ESSourceType SourceType
        {
            get
            {
                return _sourceType;
            }
            set
            {
                _sourceType = value;
            }
        }

        /// <summary>
        /// AdaptationId
        /// </summary>
        public string AdaptationId
        {
            get
            {
                return _adaptationId;
            }
            set
            {
                _adaptationId = value;
            }
        }

        /// <summary>
        /// 0xFFFF marks both PIDs as unset. The empty strings keep AssetId and AdaptationId
        /// non-null, so the == comparison never meets null by default.
        /// </summary>
        public VideoInformation()
        {
            _videoPid = 0xFFFF;
            _encodeType = VideoEncodeType.Unknown;
            _pcrPid = 0xFFFF;
            _assetId = string.Empty;
            _destIP = 0;
            _port = 0;
            _srcIP = 0;
            _layerType = VideoLayerType.Main;
            _sourceType = ESSourceType.Invalid;
            _adaptationId = string.Empty;
        }

        public VideoInformation(VideoInformation that)
        {
            _videoPid = that._videoPid;
            _encodeType = that._encodeType;
            _pcrPid = that._pcrPid;
            // Strings are immutable, so sharing the reference gives an independent copy.
            _assetId = that._assetId;
            _destIP = that._destIP;
            _port = that._port;
            _srcIP = that._srcIP;
            _layerType = that._layerType;
            _sourceType = that._sourceType;
            _adaptationId = that._adaptationId;
        }

        /// <summary>
        /// Repeats the defaults from the constructor, so keep the two in step. It always returns
        /// true.
        /// </summary>
        public bool Initialize()
        {
            _videoPid = 0xFFFF;
            _encodeType = VideoEncodeType.Unknown;
            _pcrPid = 0xFFFF;
            _assetId = string.Empty;
            _destIP = 0;
            _port = 0;
            _srcIP = 0;
            _layerType = VideoLayerType.Main;
            _sourceType = ESSourceType.Invalid;
            _adaptationId = string.Empty;
            return true;
        }

        public static bool operator ==(VideoInformation lhs, VideoInformation rhs)
        {
            if (ReferenceEquals(lhs, rhs))
            {
                return true;
            }
            if (lhs is null || rhs is null)
            {
                return false;
            }
            // Compares all ten fields, so VideoInformation equality is complete in a way
            // AudioInformation's is not.
            if (lhs.videoPid == rhs.videoPid &&
                lhs.encodeType == rhs.encodeType &&
                lhs.pcrPid == rhs.pcrPid &&
                lhs.AssetId == rhs.AssetId &&
                lhs.DestIP == rhs.DestIP &&
                lhs.Port == rhs.Port &&
                lhs.SrcIP == rhs.SrcIP &&
                lhs.LayerType == rhs.LayerType &&
                lhs.SourceType == rhs.SourceType &&
                lhs.AdaptationId == rhs.AdaptationId)
            {
                return true;
            }
            return false;
        }
        public static bool operator !=(VideoInformation lhs, VideoInformation rhs)
        {
            return !(lhs == rhs);
        }
        public object Clone()
        {
            return new VideoInformation(this);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is VideoInformation))
            {
                return false;
            }
            VideoInformation rhs = obj as VideoInformation;
            return this == rhs;
        }

        /// <summary>
        /// Combines a subset of the fields that operator == compares, so equal instances hash
        /// alike when used as dictionary or set keys.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + _videoPid.GetHashCode();
                hash = hash * 31 + _encodeType.GetHashCode();
                hash = hash * 31 + _pcrPid.GetHashCode();
                hash = hash * 31 + _destIP.GetHashCode();
                hash = hash * 31 + _port.GetHashCode();
                hash = hash * 31 + _srcIP.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// This Enumeration defines the field ID of video stream data.
        /// </summary>
        public enum Tag
        {
            /// <summary>
            /// Video PID
            /// </summary>
            VideoPID,
            /// <summary>
            /// Video encode type
            /// </summary>
            VideoEncodeType,
            /// <summary>
            /// video coded stream PCR PID
            /// </summary>
            PCR,
            /// <summary>
            /// Asset id
            /// </summary>
            AssetId,
            /// <summary>
            /// Desination IP
            /// </summary>
            DestIp,
            /// <summary>
            /// Port in IPv4 or IPv6
            /// </summary>
            Port,
            /// <summary>
            /// Source IP
            /// </summary>
            SourceIp,
            /// <summary>
            /// Layer type
            /// </summary>
            LayerType,
            /// <summary>
            /// Source type
            /// </summary>
            SourceType,
            /// <summary>
            /// Video adaptation set ID
            /// </summary>
            AdaptationId,
        }
    }

    /// <summary>
    /// Display timing data for the incoming video, one field per Tag value. All members default to
    /// zero, false or Unknown.
    /// </summary>
    public class ResolutionInformation
    {
        [TagAttribute(Tag.Horizontal)]
        private uint _horizontal;

        [TagAttribute(Tag.Vertical)]
        private uint _vertical;

        [TagAttribute(Tag.Frequency)]
        private uint _frequency;

        [TagAttribute(Tag.HFrequency)]
        private uint _hFrequency;

        [TagAttribute(Tag.Status)]
        private uint _status;

        [TagAttribute(Tag.ScanType)]
        private uint _scanType;

        [TagAttribute(Tag.AspectRatio)]
        private AspectRatioType _aspectRatio;

        [TagAttribute(Tag.NearFreqency)]
        private bool _nearFreqency;

        [TagAttribute(Tag.HdcpType)]
        private uint _hdcpType;

        [TagAttribute(Tag.HTotal)]
        private uint _hTotal;

        [TagAttribute(Tag.VTotal)]
        private uint _vTotal;

        [TagAttribute(Tag.HSyncPolarity)]
        private uint _hSyncPolarity;

        [TagAttribute(Tag.VSyncPolarity)]
        private uint _vSyncPolarity;

        [TagAttribute(Tag.ColorFormat)]
        private uint _colorFormat;

        [TagAttribute(Tag.HStart)]
        private uint _hStart;

        [TagAttribute(Tag.VStart)]
        private uint _vStart;

        [TagAttribute(Tag.SyncLock)]
        private bool _syncLock;

        [TagAttribute(Tag.IsPipDisable)]
        private uint _isPipDisable;

        /// <summary>
        /// The constructor calls this, so it is the single place defaults are set. A new field
        /// needs a reset line here. It always returns true.
        /// </summary>
        public bool Initialize()
        {
            _horizontal = 0;
            _vertical = 0;
            _frequency = 0;
            _hFrequency = 0;
            _status = 0;
            _scanType = 0;
            _aspectRatio = AspectRatioType.Unknown;
            _nearFreqency = false;
            _hdcpType = 0;
            _hTotal = 0;
            _vTotal = 0;
            _hSyncPolarity = 0;
            _vSyncPolarity = 0;
            _colorFormat = 0;
            _hStart = 0;
            _vStart = 0;
            _syncLock = false;
            _isPipDisable = 0;
            return true;
        }

        public ResolutionInformation()
        {
            // Unlike the other two types, there is no copy constructor, equality operator or
            // Clone.
            Initialize();
        }

        /// <summary>
        /// Horizontal resolution of displaying video in timing information
        /// </summary>
        public uint horizontal
        {
            get
            {
                return _horizontal;
            }
            set
            {
                _horizontal = value;
            }
        }

        /// <summary>
        /// Vertical resolution of displaying video in timing information
        /// </summary>
        public uint vertical
        {
            get
            {
                return _vertical;
            }
            set
            {
                _vertical = value;
            }
        }

        /// <summary>
        /// Frequency of displaying video in timing information
        /// </summary>
        public uint frequency
        {
            get
            {
                return _frequency;
            }
            set
            {
                _frequency = value;
            }
        }

        /// <summary>
        /// Horizontal frequency
        /// </summary>
        public uint hFrequency
        {
            get
            {
                return _hFrequency;
            }
            set
            {
                _hFrequency = value;
            }
        }

        /// <summary>
        /// Video signal status
        /// </summary>
        public uint status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        /// <summary>
        /// Video scan type
        /// </summary>
        public uint scanType
        {
            get
            {
                return _scanType;
            }
            set
            {
                _scanType = value;
            }
        }

        /// <summary>
        /// Aspect ratio
        /// </summary>
        public AspectRatioType aspectRatio
        {
            get
            {
                return _aspectRatio;
            }
            set
            {
                _aspectRatio = value;
            }
        }

        /// <summary>
        /// Signal value of input resolution
        /// </summary>
        public bool nearFreqency
        {
            get
            {
                return _nearFreqency;
            }
            set
            {
                _nearFreqency = value;
            }
        }

        /// <summary>
        /// HDCP
        /// </summary>
        public uint hdcpType
        {
            get
            {
                return _hdcpType;
            }
            set
            {
                _hdcpType = value;
            }
        }

        /// <summary>
        /// Total number of pixel in horizon value
        /// </summary>
        public uint hTotal
        {
            get
            {
                return _hTotal;
            }
            set
            {
                _hTotal = value;
            }
        }

        /// <summary>
        /// Total number of pixel in vertical value
        /// </summary>
        public uint vTotal
        {
            get
            {
                return _vTotal;
            }
            set
            {
                _vTotal = value;
            }
        }

        /// <summary>
        /// Horizontal sync polarity
        /// </summary>
        public uint hSyncPolarity
        {
            get
            {
                return _hSyncPolarity;
            }
            set
            {
                _hSyncPolarity = value;
            }
        }

        /// <summary>
        /// Vertical sync polarity
        /// </summary>
        public uint vSyncPolarity
        {
            get
            {
                return _vSyncPolarity;
            }
            set
            {
                _vSyncPolarity = value;
            }
        }

        /// <summary>
        /// Color format
        /// </summary>
        public uint colorFormat
        {
            get
            {
                return _colorFormat;
            }
            set
            {
                _colorFormat = value;
            }
        }

        /// <summary>
        /// Horizontal start
        /// </summary>
        public uint HStart
        {
            get
            {
                return _hStart;
            }
            set
            {
                _hStart = value;
            }
        }

        /// <summary>
        /// Vertical start
        /// </summary>
        public uint VStart
        {
            get
            {
                return _vStart;
            }
            set
            {
                _vStart = value;
            }
        }

        public bool SyncLock
        {
            get
            {
                return _syncLock;
            }
            set
            {
                _syncLock = value;
            }
        }

        /// <summary>
        /// This data is set by PIP OSD and is reset by DTV.This value is sent to the PSI Monitoring process of the bright monitoring screen.
        /// </summary>
        public uint IsPipDisable
        {
            get
            {
                return _isPipDisable;
            }
            set
            {
                _isPipDisable = value;
            }
        }

        /// <summary>
        /// This enumeration defines the field ID of resolution information.
        /// </summary>
        public enum Tag
        {
            /// <summary>
            /// Each name matches one field through its TagAttribute. The misspelled NearFreqency is
            /// used consistently in the field, the property and here, so renaming it means renaming
            /// all three.
            /// </summary>
            Horizontal,
            Vertical,
            Frequency,
            HFrequency,
            Status,
            ScanType,
            AspectRatio,
            NearFreqency,
            HdcpType,
            HTotal,
            VTotal,
            HSyncPolarity,
            VSyncPolarity,
            ColorFormat,
            HStart,
            VStart,
            SyncLock,
            IsPipDisable,
        }
    }
}
