/*
 * Tree node pairing an Entity with its UID, status and depth, linked upward to a parent and
 * downward to children.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    
    internal class ImplEntity
    {
        public ImplEntity Parent;
        public List<ImplEntity> Children;
        public Entity entity;
        public int UID;
        public EntityStatus Status;
        public int Depth;

        public bool IsAncestorOf(ImplEntity impl)
        {
            // Only strictly deeper nodes are walked, so a node is never its own ancestor; the loop
            // follows Parent links to the root.
            if (impl != null && impl.Depth > this.Depth)
            {
                for (ImplEntity temp = impl.Parent;
                temp != null; temp = temp.Parent)
                {
                    if (temp == this)
                        return true;
                }
            }
            return false;
        }
    }
}
