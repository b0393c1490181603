/*
 * Reports quick-setting component selections to a context-aware service, gated by a system feature
 * flag that every public method except the constructor checks first. Init obtains and initializes
 * the service, UpdateList supplies the ordered list of component class IDs, and MarkSelectedToCAF
 * looks up the component's index in that list and writes the group, ID and index as JSON. A
 * selection can only be sent after UpdateList has provided a list containing its ID.
 * FinalizeService shuts the service down.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.ContextAware;

namespace Tizen.Tv.App.CoBA.Components.Setting
{
    public sealed class CompSettingContextAwareManager : Singleton<CompSettingContextAwareManager>
    {
        static IContextAwareAPI ContextAware;

        readonly string QuickSetting_CAFGroup = "QuickSetting";

        public CompSettingContextAwareManager()
        {

        }
        public void Init()
        {
            FSLogger.DebugC("Init");
            if (!isCAFEnabled)
                return;
            ContextAware = ContextAwareAPI.GetInstance();
            ContextAware?.IntializeService();

        }

        /// <summary>
        /// Static, so every instance shares it; a component's position is its index here, so
        /// ["a","b","c"] with ClassID "b" gives pos 1.
        /// </summary>
        static List<string> classIdList = new List<string>();

        public void MarkSelectedToCAF(Component comp)
        {
            if (!isCAFEnabled)
                return;
            if (comp == null)
                return;
            var jsObject = new SelectedMenuItem
            {
                group = QuickSetting_CAFGroup,
                id = comp.ClassID,
                pos = GetPos(comp.ClassID)
            };

            // An ID missing from the list yields -1, and nothing is sent.
            if (jsObject.pos == -1)
            {
                FSLogger.Debug("Wrong posistion");
                return;
            }


            // IncludeFields is required because SelectedMenuItem exposes public fields, which
            // System.Text.Json skips by default, so the output would otherwise be "{}".
            string jsonStrring = JsonSerializer.Serialize(jsObject, new JsonSerializerOptions { IncludeFields = true });
            ContextAware?.WriteSelectedItem(jsonStrring);


        }

        int GetPos(string id)
        {
            if (classIdList == null)
                return -1;
            return classIdList.IndexOf(id);
        }
        /// <summary>
        /// Read once when the type is initialized, so later changes to the setting are not seen.
        /// </summary>
        static bool isCAFEnabled = Tizen.TV.System.Config.system_info.GetCustomBoolean("com.quavilor/featureconf/contextaware.service_enable");
        public void FinalizeService()
        {
            FSLogger.Debug("FinalizeService");
            if (!isCAFEnabled)
                return;
            ContextAware?.FinalizeService();
        }

        public void UpdateList(List<string> compList)
        {

            FSLogger.DebugC("UpdateList");
            if (!isCAFEnabled)
                return;
            classIdList = compList;
        }

        public class SelectedMenuItem
        {
            public string group;
            public string id;
            public int pos;
        }


    }
}
