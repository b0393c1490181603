using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>The TV type before and after a change.</summary>
    public class TVTypeUpdatedEventArgs : EventArgs
    {
        public Globals.TVType typeBeforeChange;
        public Globals.TVType typeAfterChange;
    }

    /// <summary>
    /// The kind of broadcast TV tile the set shows (analog, digital or TV Plus: Globals.TVType's *Type kinds), None
    /// until it is set; a change calls the handlers added.
    /// </summary>
    public class TVTypeManager : Singleton<TVTypeManager>
    {
        private Globals.TVType tvType = Globals.TVType.None;
        private event Action<TVTypeUpdatedEventArgs> typeUpdated;

        public Globals.TVType TVType
        {
            get
            {
                return tvType;
            }
            set
            {
                if (tvType == value)
                {
                    return;
                }
                var args = new TVTypeUpdatedEventArgs { typeBeforeChange = tvType, typeAfterChange = value };
                tvType = value;
                typeUpdated?.Invoke(args);
            }
        }

        public void AddTypeUpdatedChangedEventHandler(Action<TVTypeUpdatedEventArgs> handler)
        {
            typeUpdated += handler;
        }
    }
}
