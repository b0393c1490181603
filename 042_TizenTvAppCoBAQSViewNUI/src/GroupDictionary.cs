/*
 * Keeps one ItemInfo record per entityId, holding a group index, an item index and a TileButton,
 * in a dictionary reached through the lazily created Instance. OnCreate must register an id before
 * the OnSet methods can change it, because they do nothing for unknown ids. The OnGet methods
 * return 0 or null for unknown ids, so those results cannot be told apart from values that were
 * actually stored.
 */
using System.Collections.Generic;
using Tizen.NUI.Components;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// Record for one entity; GroupDictionary stores the reference itself, so the setters change
    /// the same object that OnGetItemInfo hands out.
    /// </summary>
    internal class ItemInfo
    {
        public string entityId = "";
        /// <summary>
        /// gropuIndex is filled in by OnCreate; itemIndex and button keep their defaults until the
        /// matching OnSet method is called.
        /// </summary>
        public int gropuIndex = 0;
        public int itemIndex = 0;

        /********************************************/
        // Component reference
        /********************************************/
        public TileButton button = null;
    }

    internal class GroupDictionary
    {
        /// <summary>
        /// Created on the first read of Instance and shared by every caller after that.
        /// </summary>
        private static GroupDictionary instance = null;

        // Dictionary <settingKey, ItemInfo>
        private Dictionary<string, ItemInfo> GroupDirectionary = new Dictionary<string, ItemInfo>();

        /**
         * set Item
         *
         * @param entityId the entityId
         * @param groupIndex gropup index
         */
        public void OnCreate(string entityId, int groupIndex)
        {
            if (GroupDirectionary != null)
            {
                // The first registration wins: calling OnCreate again with a registered id is
                // ignored and keeps the old group index, so use OnSetGroupIndex to change it.
                if (!GroupDirectionary.ContainsKey(entityId))
                {
                    var itemInfo = new ItemInfo();
                    itemInfo.entityId = entityId;
                    itemInfo.gropuIndex = groupIndex;
                    GroupDirectionary.Add(entityId, itemInfo);
                }
            }
        }

        public void OnRemove(string key)
        {
            // Removing a key that is not present does nothing.
            if (GroupDirectionary.ContainsKey(key))
            {
                GroupDirectionary.Remove(key);
            }
        }

        public bool Contains(string key)
        {
            if (GroupDirectionary.ContainsKey(key))
            {
                return true;
            }
            return false;
        }

        public void OnSetGroupIndex(string entityId, int gropuIndex)
        {
            // For an id that OnCreate has not registered, this is a silent no-op, and the same
            // holds for OnSetItemIndex and OnSetTileButton.
            var itemInfo = OnGetItemInfo(entityId);
            if (itemInfo != null)
            {
                itemInfo.gropuIndex = gropuIndex;
            }
        }

        public void OnSetItemIndex(string entityId, int itemIndex)
        {
            var itemInfo = OnGetItemInfo(entityId);
            if (itemInfo != null)
            {
                itemInfo.itemIndex = itemIndex;
            }
        }

        public void OnSetTileButton(string entityId, TileButton button)
        {
            var itemInfo = OnGetItemInfo(entityId);
            if (itemInfo != null)
            {
                itemInfo.button = button;
            }
        }

        public ItemInfo OnGetItemInfo(string entityId)
        {
            // Returns the stored reference, or null when the dictionary is empty or has no such
            // id.
            if (GroupDirectionary.Count > 0)
            {
                if (GroupDirectionary.ContainsKey(entityId))
                    return GroupDirectionary[entityId];
                else
                {
                    return null;
                }
            }
            return null;
        }

        public int OnGetGroupIndex(string entityId)
        {
            // Returns 0 for an unknown id, the same as for an item in group 0; use Contains to
            // tell the two apart.
            var item = OnGetItemInfo(entityId);
            if (item != null)
            {
                return item.gropuIndex;
            }
            return 0;
        }

        public int OnGetItemIndex(string entityId)
        {
            var item = OnGetItemInfo(entityId);
            if (item != null)
            {
                return item.itemIndex;
            }
            return 0;
        }

        public TileButton OnGetTileButton(string entityId)
        {
            // Returns null both for an unknown id and for a registered item that has no button set
            // yet.
            var item = OnGetItemInfo(entityId);
            if (item != null)
            {
                return item.button;
            }
            return null;
        }

        //Singleton
        static public GroupDictionary Instance
        {
            get
            {
                // Lazy creation: the first read of Instance builds the object.
                if (instance == null)
                {
                    instance = new GroupDictionary();
                }
                return instance;
            }
        }
    }
}
