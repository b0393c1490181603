using System.Collections.Generic;

namespace Tizen.TV.NUI
{
    /// <summary>A group of selections; a derived group decides what a selection does to the others.</summary>
    public class SelectionGroup
    {
        protected List<Selection> itemGroup = new List<Selection>();

        /// <summary>The place of a selection in the group, -1 if not in it.</summary>
        public int GetIndex(Selection selection)
        {
            return itemGroup.IndexOf(selection);
        }

        protected void AddSelection(Selection selection)
        {
            itemGroup.Add(selection);
        }

        protected void RemoveSelection(Selection selection)
        {
            itemGroup.Remove(selection);
        }

        /// <summary>Called when a selection of the group is selected.</summary>
        protected virtual void SelectionHandler(Selection selection)
        {
        }
    }
}
