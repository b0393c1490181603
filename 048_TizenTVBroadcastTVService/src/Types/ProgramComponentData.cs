/*
 * Holds four slots of Component lists. The setter copies list references into the existing
 * four-slot array, while Clone builds a deep copy by cloning each Component.
 */
using System.Linq;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.Types
{
    /// <summary>
    /// Program's Component Data
    /// </summary>
    public class ProgramComponentData
    {
	public enum Tag
	{
	    STLItem,
	    Component
	}

	public global::System.Collections.Generic.List<Component> [] comp {
	    get{ return _comp; }
	    set{
		if(_comp == null)
		{
		    _comp = new global::System.Collections.Generic.List<Component>[4];
		}

	    	// An array longer than four throws, and a shorter one leaves the later slots
	    	// unchanged. The lists themselves are shared with the caller, not copied.
	    	value.CopyTo(_comp, 0);
	    }
	}

    // deep copy
    public object Clone()
    {
        var ret = new ProgramComponentData();
        for(int i=0; i<4; i++)
        {
            // Null slots stay null in the clone, and non-null slots get new lists of cloned
            // Components.
            if(comp[i] != null)
                ret.comp[i] = this.comp[i].Select(item => (Component)item.Clone()).ToList();
        }
        return ret;
    }

	[Tag((Tag)Tag.Component)]
	global::System.Collections.Generic.List<Component> [] _comp = new global::System.Collections.Generic.List<Component>[4]; 
    }
}
