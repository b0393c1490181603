namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        /// <summary>The group at an index; null for an index out of the list.</summary>
        private Group GetGroup(int groupIndex)
        {
            return IsGroupIndexValid(groupIndex) ? groupList[groupIndex] : null;
        }

        /// <summary>The item at a group and item index; null when either is out of the list.</summary>
        private Item GetItem(int groupIndex, int itemIndex)
        {
            return GetGroup(groupIndex)?.GetItem(itemIndex);
        }
    }
}
