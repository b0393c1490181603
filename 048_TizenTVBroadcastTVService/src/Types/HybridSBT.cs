/*
 * Describes one hybrid SBT entry through ten mutable fields: SBT type, PID, composition and
 * ancillary page IDs, magazine and page numbers, component tag, SBT mode, language and TTML
 * profile. The constructor sets non-zero defaults for the type, PID, mode and language. Equality
 * is value-based across all ten fields: Equals and != both go through ==. GetHashCode combines the
 * same fields, so equal instances hash alike. Because every field is settable, changing one while
 * an instance sits in a hashed collection changes its hash.
 */
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// This is hybrid SBT class to be used for Hybrid SBT.
    /// </summary>
    public class HybridSBT
    {
        public enum Tag
        {
            SBTType,
            PID,
            CompositionPageID,
            AncillaryPageID,
            MagazineNumber,
            PageNumber,
            ComponentTag,
            SBTMode,
            Language,
            TTMLProfile
        } 
        
        [Tag((Tag)Tag.SBTType)]
        EHybridSBTType _sbtType;
        public EHybridSBTType sbtType
        {
            get { return _sbtType;  }
            set { _sbtType = value; }
        }

        [Tag((Tag)Tag.PID)]
        ushort _pid;
        public ushort pid
        {
            get { return _pid;  }
            set { _pid = value; }
        }

        [Tag((Tag)Tag.CompositionPageID)] 
        ushort _compPageId;
 
        public ushort compPageId
        {
            get { return _compPageId;  }
            set { _compPageId = value; }
        }

        [Tag((Tag)Tag.AncillaryPageID)] 
        ushort _ancPageId;
        public ushort ancPageId
        {
            get { return _ancPageId;  }
            set { _ancPageId = value; }
        }
        
        [Tag((Tag)Tag.MagazineNumber)] 
        byte _magazine;
        public byte magazine
        {
            get { return _magazine;  }
            set { _magazine = value; }
        }

        [Tag((Tag)Tag.PageNumber)] 
        byte _page;
        public byte page
        {
            get { return _page;  }
            set { _page = value; }
        }

        [Tag((Tag)Tag.ComponentTag)] 
        byte _componentTag;
        public byte componentTag
        {
            get { return _componentTag;  }
            set { _componentTag = value; }
        }

        [Tag((Tag)Tag.SBTMode)] 
        SBTType _sbtMode;
        public SBTType sbtMode
        {
            get { return _sbtMode;  }
            set { _sbtMode = value; }
        }

        [Tag((Tag)Tag.Language)] 
        LanguageCode _language;
        public LanguageCode language
        {
            get { return _language; }
            set { _language = value; }
        }

        [Tag((Tag)Tag.TTMLProfile)] 
        byte _ttmlProfile;
        public byte TTMLProfile
        {
            get { return _ttmlProfile; }
            set { _ttmlProfile = value; }
        }

        /// <summary>
        /// Two freshly constructed instances compare equal, since every field gets the same default
        /// here.
        /// </summary>
        public HybridSBT()
        {
            sbtType = EHybridSBTType.Invalid;
            pid = 0xFFFF;
            compPageId = 0;
            ancPageId = 0;
            magazine = 0;
            page = 0;
            componentTag = 0;
            sbtMode = SBTType.MAX;
            language = LanguageCode.Unknown;
            TTMLProfile = 0;
        }

        /// <summary>
        /// Equality compares all ten fields by value, not by reference. Two null operands are
        /// equal; a single null operand is not.
        /// </summary>
        public static bool operator == (HybridSBT lhs, HybridSBT rhs)
        {
            // Covers both the same-instance case and the case where both operands are null.
            if (ReferenceEquals(lhs, rhs))
                return true;
            // ReferenceEquals is used instead of == because == on these operands would call this
            // operator again and recurse.
            if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
                return false;
            return (lhs.sbtType == rhs.sbtType &&
                lhs.pid == rhs.pid &&
                lhs.compPageId == rhs.compPageId &&
                lhs.ancPageId == rhs.ancPageId &&
                lhs.magazine == rhs.magazine &&
                lhs.page == rhs.page &&
                lhs.componentTag == rhs.componentTag &&
                lhs.sbtMode == rhs.sbtMode &&
                lhs.language == rhs.language &&
                lhs.TTMLProfile == rhs.TTMLProfile);
        }

        public static bool operator != (HybridSBT lhs, HybridSBT rhs)
        {
             // Defined as the negation of ==, so the two operators cannot disagree.
             return !(lhs == rhs);
        }

        public override bool Equals(object obj)
        {
            // The is test is false for null, so Equals(null) returns false. Subclass instances
            // pass the test and are compared on these ten fields.
            if(obj is HybridSBT)
            {
                return (this == (HybridSBT)obj);
            }
            return false;
        }

        /// <summary>
        /// The hash comes from the same fields that == compares.
        /// </summary>
        public override int GetHashCode()
        {
            // Unchecked lets the multiply-and-add chain wrap on overflow instead of throwing in a
            // checked build.
            unchecked
            {
                // Each step multiplies the running hash by 31 and adds the next field's hash. For
                // example, after the first step the hash is 17 * 31 + sbtType's hash, which is 527
                // plus that value.
                int hash = 17;
                hash = hash * 31 + sbtType.GetHashCode();
                hash = hash * 31 + pid.GetHashCode();
                hash = hash * 31 + compPageId.GetHashCode();
                hash = hash * 31 + ancPageId.GetHashCode();
                hash = hash * 31 + magazine.GetHashCode();
                hash = hash * 31 + page.GetHashCode();
                hash = hash * 31 + componentTag.GetHashCode();
                hash = hash * 31 + sbtMode.GetHashCode();
                hash = hash * 31 + language.GetHashCode();
                hash = hash * 31 + TTMLProfile.GetHashCode();
                return hash;
            }
        }
    }
}
