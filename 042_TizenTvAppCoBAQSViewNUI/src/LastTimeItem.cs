/*
 * Remembers, for each entityId, the last UI JSON, visibility, element count and isAdd flag, in a
 * dictionary owned by the lazily created Instance. OnSet creates or overwrites a record, and OnGet
 * returns the stored object. The dictionary is assigned only inside Instance, so OnSet relies on
 * the object having come from there.
 */
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;
using View = Tizen.NUI.BaseComponents.View;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /**
     * Last Time Item Info
     */
    public class LastTimeItemInfo
    {
        public string entityId = "";  // row + ":" + column + ":" + index
        public string UiJson = "";  
        public bool Visible = false;
        public int ElementsCount = 0;
        /// <summary>
        /// When true, this flag lets OnSet store a record whose UiJson is empty.
        /// </summary>
        public bool isAdd = false;
    }

    /**
     * Last Time item
     */
    internal class LastTimeItem
    {
        private static LastTimeItem instance = null;
        /// <summary>
        /// Stays null until the Instance getter assigns it.
        /// </summary>
        private Dictionary<string, LastTimeItemInfo> LastItemDictionary = null;

        /**
         * Set last Item 
         *
         * @param entityId the entityId
         * @param uiJson the uiJson info
         * @param visible the visible info
         * @param elementsCount the Elementes count for Collection
         */
        public void OnSet(string entityId, string uiJson, bool visible, int elementsCount, bool isAdd = false)
        {
            // An empty or null uiJson is rejected unless isAdd is true. For example,
            // OnSet("0:1:2", "", true, 3) logs an error and leaves any existing record unchanged,
            // while OnSet("0:1:2", "", true, 3, true) stores an empty UiJson.
            if (!isAdd && string.IsNullOrEmpty(uiJson))
            {
                CommLogger.Error("[VISIBLE]: UIJson is null, Don't set LastItem Info!");
                return;
            }

            // An existing record is reused and its fields are overwritten, so any reference
            // obtained earlier from OnGet sees the new values.
            LastTimeItemInfo item = null;
            if (!LastItemDictionary.ContainsKey(entityId))
            {
                item = new LastTimeItemInfo();
                LastItemDictionary.Add(entityId, item);
                CommLogger.Debug("[VISIBLE]: Last Item: " + entityId);
            }
            else
            {
                item = LastItemDictionary[entityId];
            }

            if (item != null)
            {
                item.entityId = entityId;
                item.UiJson = uiJson;
                item.Visible = visible;
                item.ElementsCount = elementsCount;
                item.isAdd = isAdd;

                CommLogger.Debug("[VISIBLE]: Last Item: " + item.entityId + " ," + 
                                 item.Visible  + " , " + item.ElementsCount + ", " + item.isAdd);
            }
        }

        /**
         * Get the Item Info of entityId
         *
         * @param entityId the entityId
         * @return ItemInfo
         */
        public LastTimeItemInfo OnGet(string entityId)
        {
            // Returns the live stored object, or null when there is no record for entityId.
            if (LastItemDictionary != null && LastItemDictionary.Count > 0)
            {
                if (LastItemDictionary.ContainsKey(entityId))
                    return LastItemDictionary[entityId];
                else
                {
                    return null;
                }
            }
            return null;
        }

        /**
         * singleton instance
         *
         * @return this instance
         */
        static public LastTimeItem Instance
        {
            get
            {
                // The instance and its dictionary are created together, so any LastTimeItem
                // obtained through Instance has a usable dictionary.
                if (instance == null)
                {
                    instance = new LastTimeItem();
                    instance.LastItemDictionary = new Dictionary<string, LastTimeItemInfo>();
                }
                return instance;
            }
        }
    }
}
