using System;
using System.Text;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// This class defines the audio stream information.
    /// </summary>
    public class AudioInformation
    {
        /// <summary>
        /// This enumeration defines the field ID of the audio stream information.
        /// </summary>
        public enum Tag
        {
            /// <summary>
            /// Multi-audio language
            /// </summary>
            MultiSound,
            /// <summary>
            /// Audio decode type of high level
            /// </summary>
            DecodeType,
            /// <summary>
            /// Audio PID
            /// </summary>
            PID,
            /// <summary>
            /// Audio mode/decode type of low level
            /// </summary>
            AudioMode,
            /// <summary>
            /// Component Tag
            /// </summary>
            ComponentTag,
            /// <summary>
            /// Audio type
            /// </summary>
            AudioType,
            /// <summary>
            /// Audio mix name
            /// </summary>
            AudioName,
            /// <summary>
            /// AC-4 Audio presentation name
            /// </summary>
            APDPresentationName,
            /// <summary>
            /// Audio profile ID
            /// </summary>
            AC4PreselectionId,
            /// <summary>
            /// ES Source type (Tuner, MMI)
            /// </summary>
            SourceType,
            /// <summary>
            /// Audio adaptation set (DASH)
            /// </summary>
            AdaptationId,
            /// <summary>
            /// Audio editorial class id
            /// </summary>
            EditorialClass
        }

        /// <summary>
        /// Maximum string size for audio name (multisound)
        /// </summary>
        private const int MAX_AUDIO_NAME_LENGTH = 4;
        /// <summary>
        /// Maximum string size for audio name for AC-4 APD (Accessibility)
        /// </summary>
        private const int MAX_APD_PRESENTATION_NAME_LENGTH = 64;

        /// <summary>
        /// Each field carries the Tag that names it as a field of the audio stream information.
        /// Keep the Tag enum and these attributes in step when adding a field.
        /// </summary>
        [TagAttribute(Tag.MultiSound)]
        private LanguageCode _multiSound;

        [TagAttribute(Tag.DecodeType)]
        private AudioEncodeType _decodeType;

        [TagAttribute(Tag.PID)]
        private uint _pid;

        [TagAttribute(Tag.AudioMode)]
        private MultiSoundMode _audioMode;

        [TagAttribute(Tag.ComponentTag)]
        private int _componentTag;

        [TagAttribute(Tag.AudioType)]
        private AudioType _audioType;

        /// <summary>
        /// The buffer holds raw encoded text, not characters. At 4 bytes it fits two UTF-16 code
        /// units when it starts at the default size. The audioName setter replaces the array with
        /// one sized to the value, so this length is only the initial size.
        /// </summary>
        [TagAttribute(Tag.AudioName)]
        private byte[] _audioName = new byte[MAX_AUDIO_NAME_LENGTH];

        /// <summary>
        /// Same pattern as _audioName, but big-endian UTF-16. 64 bytes fit 32 code units at the
        /// default size.
        /// </summary>
        [TagAttribute(Tag.APDPresentationName)]
        private byte[] _apdPresentationName = new byte[MAX_APD_PRESENTATION_NAME_LENGTH];

        [TagAttribute(Tag.AC4PreselectionId)]
        private byte _ac4PreselectionId;

        [TagAttribute(Tag.SourceType)]
        private ESSourceType _sourceType;

        // By default zero, no special meaning.
        [TagAttribute(Tag.EditorialClass)]
        private uint _editorialClass;

        /// <summary>
        /// Default constructor. All fields set to default values.
        /// </summary>
        public AudioInformation()
        {
            _multiSound = LanguageCode.Undefined;
            _decodeType = AudioEncodeType.Unknown;
            // 0xFFFF marks "no PID" here, and VideoInformation uses the same marker. A real PID is
            // compared against it, so 0 is not used as the unset value.
            _pid = 0xFFFF;
            _audioMode = MultiSoundMode.Unknown;
            // -1 marks "no component tag", since 0 can be a valid tag.
            _componentTag = -1;
            _audioType = AudioType.Invalid;
            _audioName = new byte[MAX_AUDIO_NAME_LENGTH];
            _apdPresentationName = new byte[MAX_APD_PRESENTATION_NAME_LENGTH];
            _ac4PreselectionId = 0;
            _sourceType = ESSourceType.Invalid;
            // NoSa is 0, which means editorial class is not in use. IsAudioDescription and
            // IsDialogueEnhancement then fall back to audioType.
            _editorialClass = (uint)AudioEditorialClass.NoSa;
        }


        /// <summary>
        /// Copy constructor
        /// </summary>
        public AudioInformation(AudioInformation that)
        {
            _multiSound = that.multiSound;
            _decodeType = that.decodeType;
            _pid = that.pid;
            _audioMode = that.audioMode;
            _componentTag = that.componentTag;
            _audioType = that.audioType;
            // Round-trips through the string property rather than copying the array. The new
            // buffer is therefore trimmed at the first '\0' and sized to the text. For example, a
            // 4-byte buffer holding "A" then padding becomes 2 bytes. The encoding must match the
            // one the audioName getter uses.
            _audioName = Encoding.Unicode.GetBytes(that.audioName);
            // Uses big-endian here to match the apdPresentationName getter and setter. Changing
            // one of them without the others would scramble the text.
            _apdPresentationName = Encoding.BigEndianUnicode.GetBytes(that.apdPresentationName);
            _ac4PreselectionId = that.ac4PreselectionId;
            _sourceType = that.sourceType;
            // editorialClass is protected, but access through that is allowed because that is the
            // same class.
            _editorialClass = that.editorialClass;
        }

        /// <summary>
        /// This method is called to initialize an instance of the AudioInformation class.
        /// </summary>
        /// <returns>true if succeeded; false if failed.</returns>
        public bool Initialize()
        {
            // Repeats the default constructor field by field, so a new field has to be reset in
            // both places. It always returns true.
            _multiSound = LanguageCode.Undefined;
            _decodeType = AudioEncodeType.Unknown;
            _pid = 0xFFFF;
            _audioMode = MultiSoundMode.Unknown;
            _componentTag = -1;
            _audioType = AudioType.Invalid;
            _audioName = new byte[MAX_AUDIO_NAME_LENGTH];
            _apdPresentationName = new byte[MAX_APD_PRESENTATION_NAME_LENGTH];
            _ac4PreselectionId = 0;
            _sourceType = ESSourceType.Invalid;
            _editorialClass = (uint)AudioEditorialClass.NoSa;
            return true;
        }

        /// <summary>
        /// Multi-audio language
        /// </summary>
        public LanguageCode multiSound
        {
            get
            {
                return _multiSound;
            }
            set
            {
                _multiSound = value;
            }
        }

        /// <summary>
        /// Audio decode type
        /// </summary>
        public AudioEncodeType decodeType
        {
            get
            {
                return _decodeType;
            }
            set
            {
                _decodeType = value;
            }
        }

        /// <summary>
        /// Audio PID
        /// </summary>
        public uint pid
        {
            get
            {
                return _pid;
            }
            set
            {
                _pid = value;
            }
        }

        /// <summary>
        /// PCM or BITSTREAM audio output
        /// </summary>
        public MultiSoundMode audioMode
        {
            get
            {
                return _audioMode;
            }
            set
            {
                _audioMode = value;
            }
        }

        /// <summary>
        /// component tag
        /// </summary>
        public int componentTag
        {
            get
            {
                return _componentTag;
            }
            set
            {
                _componentTag = value;
            }
        }

        /// <summary>
        /// audio type
        /// </summary>
        public AudioType audioType
        {
            get
            {
                return _audioType;
            }
            set
            {
                _audioType = value;
            }
        }

        /// <summary>
        /// audio name
        /// </summary>
        public string audioName
        {
            get
            {
                // The decoded UTF-16LE buffer may hold '\0' padding; cut the string at the first one.
                string temp = Encoding.Unicode.GetString(_audioName);
                // Without the cut, trailing padding would stay in the string, and two names that
                // differ only in padding would compare unequal in operator ==.
                int cutIndex = temp.IndexOf('\0');
                return cutIndex != -1 ? temp.Substring(0, cutIndex) : temp;
            }
            set
            {
                // Stores exactly the encoded bytes of value, 2 bytes per UTF-16 code unit, with no
                // padding and no length limit. A null value makes GetBytes throw.
                _audioName = Encoding.Unicode.GetBytes(value);
            }
        }

        /// <summary>
        /// AC-4 presentation name stored as UTF-16BE bytes, unlike audioName, which is stored as
        /// UTF-16LE.
        /// </summary>
        public string apdPresentationName
        {
            get
            {
                // The decoded UTF-16BE buffer may hold '\0' padding; cut the string at the first one.
                string temp = Encoding.BigEndianUnicode.GetString(_apdPresentationName);
                int cutIndex = temp.IndexOf('\0');
                return cutIndex != -1 ? temp.Substring(0, cutIndex) : temp;
            }
            set
            {
                _apdPresentationName = Encoding.BigEndianUnicode.GetBytes(value);
            }
        }

        /// <summary>
        /// AC-4 pre-selection id
        /// 0 is default value when no AC-4
        /// </summary>
        public byte ac4PreselectionId
        {
            get
            {
                return _ac4PreselectionId;
            }
            set
            {
                _ac4PreselectionId = value;
            }
        }

        /// <summary>
        /// ES source type (Tuner, MMI)
        /// </summary>
        public ESSourceType sourceType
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
        /// Bit flags from AudioEditorialClass. Several flags can be set at once, for example 0x3
        /// means audio description plus dialogue enhancement.
        /// </summary>
        protected uint editorialClass
        {
            get
            {
                return _editorialClass;
            }
            set
            {
                _editorialClass = value;
            }
        }

        /// <summary>
        /// Indicates if audio is description.
        /// </summary>
        /// <returns>True if audio is an audio description</returns>
        public bool IsAudioDescription()
        {
            Logger.Debug(string.Format("IsAudioDescription (_editorialClass={0},  audioType={1}) ", _editorialClass, audioType));
            // Checks the bit test first, so a set AudioDescription flag wins regardless of
            // audioType.
            if ((_editorialClass & (uint)AudioEditorialClass.AudioDescription) != 0)
            {
                return true;
            }
            // classifying only based on audioType occurs if editorial class is not in use
            else if (_editorialClass == 0 && audioType == AudioType.VisualImpaired)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Indicates if audio has dialog enhancement.
        /// </summary>
        /// <returns>True if audio has dialog enhancement</returns>
        public bool IsDialogueEnhancement()
        {
            Logger.Debug(string.Format("IsDialogueEnhancement (_editorialClass={0},  audioType={1}) ", _editorialClass, audioType));
            if ((_editorialClass & (uint)AudioEditorialClass.DialogueEnhancement) != 0)
            {
                return true;
            }
            // classifying only based on audioType occurs if editorial class is not in use
            else if (_editorialClass == 0 && audioType == AudioType.HearingImpaired)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Indicates if audio has spoken subtitles.
        /// </summary>
        /// <returns>True if audio has spoken subtitles</returns>
        public bool IsSpokenSubtitles()
        {
            Logger.Debug(string.Format("IsSpokenSubtitles (_editorialClass={0}) ", _editorialClass));
            // There is no audioType fallback for this flag, so only the editorial class bit can
            // make it true.
            if ((_editorialClass & (uint)AudioEditorialClass.SpokenSubtitles) != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Comparison operator.
        /// </summary>
        /// <param name="lhs">Left hand side object to be compared</param>
        /// <param name="rhs">Right hand side object to be compared</param>
        /// <returns>true if object is same</returns>
        public static bool operator ==(AudioInformation lhs, AudioInformation rhs)
        {
            if (ReferenceEquals(lhs, rhs))
            {
                return true;
            }
            if (lhs is null || rhs is null)
            {
                return false;
            }
            // audioType is not part of this comparison, so two objects that differ only in
            // audioType are equal. Names are compared as the trimmed strings, not as raw bytes.
            if (lhs.multiSound == rhs.multiSound &&
                lhs.decodeType == rhs.decodeType &&
                lhs.pid == rhs.pid &&
                lhs.audioMode == rhs.audioMode &&
                lhs.componentTag == rhs.componentTag &&
                lhs.audioName == rhs.audioName &&
                lhs.apdPresentationName == rhs.apdPresentationName &&
                lhs.ac4PreselectionId == rhs.ac4PreselectionId &&
                lhs.sourceType == rhs.sourceType &&
                lhs.editorialClass == rhs.editorialClass)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Incomparison operator.
        /// </summary>
        /// <param name="lhs">Left hand side object to be compared</param>
        /// <param name="rhs">Right hand side object to be compared</param>
        /// <returns>true if object is not same</returns>
        public static bool operator !=(AudioInformation lhs, AudioInformation rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Returns a copy built by the copy constructor, typed as object.
        /// </summary>
        public object Clone()
        {
            return new AudioInformation(this);
        }

        /// <summary>
        /// Delegates to operator ==, so it shares the same set of compared fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is AudioInformation))
            {
                return false;
            }
            AudioInformation rhs = obj as AudioInformation;
            return this == rhs;
        }

        /// <summary>Method to get HashCode</summary>
        public override int GetHashCode()
        {
            // Combines a subset of the fields that operator == compares, so equal instances hash
            // alike when used as dictionary or set keys.
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + _pid.GetHashCode();
                hash = hash * 31 + _componentTag.GetHashCode();
                hash = hash * 31 + audioName.GetHashCode();
                hash = hash * 31 + apdPresentationName.GetHashCode();
                hash = hash * 31 + _ac4PreselectionId.GetHashCode();
                hash = hash * 31 + _editorialClass.GetHashCode();
                return hash;
            }
        }


        /// <summary>
        /// Values are single bits so they can be combined and tested with &amp;. A new class needs
        /// the next unused power of two.
        /// </summary>
        private enum AudioEditorialClass
        {
            NoSa = 0x0,
            AudioDescription = 0x1,
            DialogueEnhancement = 0x2,
            SpokenSubtitles = 0x4
        }
    }
}
