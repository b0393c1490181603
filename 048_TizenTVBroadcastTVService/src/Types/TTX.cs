/*
 * Holds one TTX entry as six mutable fields: language, type, PID, magazine, page and component
 * tag. The constructor sets Unknown language, Invalid type and a PID taken from Value.Invalid. ==
 * compares all six fields by value. != and Equals are built on ==, and GetHashCode mixes the same
 * six fields, so equal instances hash alike.
 */
using System;
using Tizen.TV.Broadcast.TVService.API;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.Types
{
	public class TTX
	{
		public enum Tag
		{
		    Language,
			Type,
			PID,
			MagazineNumber,
			PageNumber,
			ComponentTag
		} 
	    [Tag ((Tag)Tag.Language)] 
	    LanguageCode _language ;
	    public LanguageCode language
	    {
	        get { return _language ;  }
	        set { _language  = value; }
	    }

	    [Tag ((Tag)Tag.Type)]
		TTXType _type ;
	    public TTXType type
	    {
	        get { return _type ;  }
	        set { _type  = value; }
	    }

		[Tag ((Tag)Tag.PID)]
		ushort _pid ;
	    public ushort pid
	    {
	        get { return _pid ;  }
	        set { _pid  = value; }
	    }
	    
	    [Tag ((Tag)Tag.MagazineNumber)] 
	    byte _magazine ;
	    public byte magazine
	    {
	        get { return _magazine ;  }
	        set { _magazine  = value; }
	    }
	
	    [Tag ((Tag)Tag.PageNumber)] 
	    byte _page ;
	    public byte page
	    {
	        get { return _page ;  }
	        set { _page  = value; }
	    }
	
	    [Tag ((Tag)Tag.ComponentTag)] 
	    byte _componentTag ;
	    public byte componentTag
	    {
	        get { return _componentTag ;  }
	        set { _componentTag  = value; }
	    }

	    public TTX()
	    {
	        language = LanguageCode.Unknown;
	        type = TTXType.Invalid;
	        // Convert.ToUInt16 is range-checked and throws OverflowException for values outside 0
	        // to 65535.
	        pid = Convert.ToUInt16(Value.Invalid);
	        magazine = 0;
	        page = 0;
	        componentTag = 0;
	    }

    	/// <summary>
    	/// Compares all six fields by value. Two null operands compare equal; a single null
    	/// operand compares unequal.
    	/// </summary>
    	public static bool operator == (TTX lhs, TTX rhs)
    	{
    	    // When either operand is null, the result is true only if both are null.
    	    // ReferenceEquals avoids calling this operator recursively.
    	    if (ReferenceEquals(lhs, null) || ReferenceEquals(rhs, null))
    	        return ReferenceEquals(lhs, rhs);
    	    return (lhs.language == rhs.language &&
	            lhs.type == rhs.type &&
	            lhs.pid == rhs.pid &&
	            lhs.magazine == rhs.magazine &&
	            lhs.page == rhs.page &&
	            lhs.componentTag == rhs.componentTag);
    	}

	    public static bool operator != (TTX lhs, TTX rhs)
	    {
	        return !(lhs == rhs);
	    }

	    public override bool Equals(object obj)
	    {
	    	// Null and objects of other types give false without reaching ==.
	    	if(obj is TTX)
	        {
	            return (this == (TTX)obj);
	        }
	        else
	            return false;
	    }

		/// <summary>
		/// Reads the backing fields directly. These hold the same values as the properties, so the
		/// hash stays consistent with ==.
		/// </summary>
		public override int GetHashCode()
		{
		    unchecked
		    {
		        int hash = 17;
		        hash = hash * 31 + _language.GetHashCode();
		        hash = hash * 31 + _type.GetHashCode();
		        hash = hash * 31 + _pid.GetHashCode();
		        hash = hash * 31 + _magazine.GetHashCode();
		        hash = hash * 31 + _page.GetHashCode();
		        hash = hash * 31 + _componentTag.GetHashCode();
		        return hash;
		    }
		}
	}
}
