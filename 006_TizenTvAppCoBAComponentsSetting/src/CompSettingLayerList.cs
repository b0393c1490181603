/*
 * Supplies the class IDs of the settings layer's children and reports them to the list manager and
 * the context-aware manager. In maintenance mode, when db/menu/maintenance_mode reads 1, the list
 * is just CompSettingMore, and it is stored as the default list. Otherwise the list manager's
 * current list is used. If that list is empty, the method falls back to the component list from
 * the factory-made creator, which then becomes the default list. A false return with null items
 * means there was no creator or no entries.
 */
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Common;

using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingLayerList : ComponentCache
    {
        public override bool GetItems(out string[] items)
        {
            int nMaintenanceMode;
            Vconf.GetInt("db/menu/maintenance_mode", out nMaintenanceMode);
            if (nMaintenanceMode == 1)
            {
                List<string> maintenanceModeItems = new List<string>();
                maintenanceModeItems.Add(CompSettingMore.CLASS_ID);
                items = maintenanceModeItems.ToArray();
                Singleton<CompSettingListManager>.GetInstance().SetDefaultList(new List<string>(items));
                Singleton<CompSettingContextAwareManager>.GetInstance().UpdateList(new List<string>(items));

                return true;
            }

            List<string> info = Singleton<CompSettingListManager>.GetInstance().GetCurrentList();
            LayerListFactory factory = new LayerListFactory();
            LayerListCreator layerListCreator = factory.LayerListCreatorInstance();
            // Returns false with null items, and neither manager is updated.
            if (layerListCreator == null)
            {
                items = null;
                return false;
            }

            bool isDefault = false;
            // Example: an empty current list falls through to the creator's list, and isDefault
            // makes that list the stored default.
            if (info == null || info.Count == 0)
            {
                info = layerListCreator.ComponentList();
                isDefault = true;
            }

            if (info == null)
            {
                items = null;
                return false;
            }

            if (info.Count <= 0)
            {
                items = null;
                return false;
            }

            items = new string[info.Count];
            for (int i = 0; i < info.Count; i++)
            {
                items[i] = info[i];
            }

            if (isDefault)
            {
                Singleton<CompSettingListManager>.GetInstance().SetDefaultList(info);
            }
            // The context-aware manager gets the final list on every successful path, whether it
            // came from the current list or the default list.
            Singleton<CompSettingContextAwareManager>.GetInstance().UpdateList(info);
            return true;
        }
    }
}
