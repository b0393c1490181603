/*
 * Holds one program component as a mutable record: a tag byte, a type byte, multi-sound and
 * quality integers, a text, and a stored text length. Each backing field carries a Tag attribute
 * with the matching nested enum value. The constructor zeroes every number and sets the text to
 * empty, and Clone copies each field into a new instance.
 */
using Tizen.TV.Broadcast.TVService.API;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.Types
{
    public class Component
    {

	public enum Tag
	{
	    ComponentTag,
	    ComponentType,
	    MultiSound,
	    Quality,
	    ComponentText,
	    ComponentTextLength,
	}


	[Tag((Tag)Tag.ComponentTag)] 
	byte _componentTag; 
	public byte componentTag{
	    get
	    { 
		return _componentTag; 
	    }
	    set
	    { 
		_componentTag = value; 
	    }
	}

	[Tag((Tag)Tag.ComponentType)] 
	byte _componentType; 
	public byte componentType{
	    get
	    { 
		return _componentType; 
	    }
	    set
	    { 
		_componentType = value; 
	    }
	}

	[Tag((Tag)Tag.MultiSound)] 
	int _multiSound; 
	public int multiSound{
	    get
	    { 
		return _multiSound; 
	    }
	    set
	    { 
		_multiSound = value; 
	    }
	}

	[Tag((Tag)Tag.Quality)] 
	int _quality; 
	public int quality{
	    get
	    { 
		return _quality; 
	    }
	    set
	    { 
		_quality = value; 
	    }
	}

	[Tag((Tag)Tag.ComponentText)] 
	string _componentText; 
	public string componentText{
	    get
	    { 
		return _componentText; 
	    }
	    set
	    { 
		_componentText = value; 
	    }
	}

	/// <summary>
	/// The stored length is set on its own and is not derived from componentText, so callers must
	/// keep the two consistent themselves.
	/// </summary>
	[Tag((Tag)Tag.ComponentTextLength)] 
	uint _componentTextLen; 
	public uint componentTextLen{
	    get
	    { 
		return _componentTextLen; 
	    }
	    set
	    { 
		_componentTextLen = value; 
	    }
	}

	/// <summary>
	/// The text starts as an empty string rather than null, so a fresh instance can have its
	/// componentText read without a null check.
	/// </summary>
	public Component()
	{
	    componentTag = 0;
	    componentType = 0;
	    multiSound = 0;
	    quality = 0;
	    componentText = string.Empty;
	    componentTextLen = 0;
	}

	/// <summary>
	/// Returns object, so callers cast the result. All fields but the text are value types and
	/// strings are immutable, so sharing the text reference leaves the copy independent of the
	/// source.
	/// </summary>
	public object Clone()
	{
	    var component = new Component();
	    component.componentTag = componentTag;
	    component.componentType = componentType;
	    component.multiSound = multiSound;
	    component.quality = quality;
	    component.componentText = componentText;
	    component.componentTextLen = componentTextLen;
	    return component;
	}
    }
}
