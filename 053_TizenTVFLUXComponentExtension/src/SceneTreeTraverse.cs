using System;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// Depth-first search of a view subtree for a view ID.
    /// </summary>
    class SceneTreeTraverse
    {
        /// <summary>
        /// Traverse to Find View
        /// </summary>
        /// <param name="view">View to be searched from here</param>
        /// <param name="ID">ID to search</param>
        /// <returns>True: Found, False: Could not found</returns>
        internal static bool TraverseToFindID(View view, UInt32 ID)
        {
            // A null root ends the search with false instead of throwing.
            if(view == null)
            {
                return false;
            }

            // The start view itself is checked first, so passing the target view returns true at
            // once.
            if(view.ID == ID)
            {
                FluxExLogger.DebugP("[%d1] Find %d2, %s1", ID, view.ID, 9999999, 9999999, 9999999, view.GetType()?.Name);
                return true;
            }

            // Children are visited in index order and the search stops at the first match; the
            // recursion depth equals the tree depth.
            for(uint i = 0; i < view.ChildCount; i++)
            {
                View childView = view.GetChildAt(i);

                if(childView != null)
                {
                    if(TraverseToFindID(childView, ID)) return true;
                }
            }
            return false;

        }
    }
}
