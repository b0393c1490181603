/*
 * Keeps a list of TV-to-Luxo device component IDs in step with a configuration key that holds a
 * JSON array. The constructor, and each later change of the key, parse the key into
 * currentLuxoDeviceList and copy it into the shared SourceData.LuxoDeviceList. On a change, the
 * control is then loaded again; its list, CompSourceLuxoLayerList, reads that shared list. Run
 * starts watching the key and OnExit stops it.
 */
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Vconf = Tizen.TV.System.Vconf;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// CompSourceLuxoLayer
    /// </summary>
    public class CompSourceLuxoLayer : Component
    {
        public static readonly string CLASS_ID = "s/source.luxolayer";
        private CompSourceLuxoLayerList layerList = null;
        /// <summary>
        /// Device IDs parsed from the key. The list is rebuilt from scratch on each read and shared
        /// only as a copy.
        /// </summary>
        private List<string> currentLuxoDeviceList = new List<string>();

        /// <summary>
        /// CompSourceLuxoLayer
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="instanceId"></param>
        public CompSourceLuxoLayer(Component parent, string instanceId) : base(parent, CompSourceLuxoLayer.CLASS_ID, instanceId)
        {
            Elements = new Element[] { new CompSourceLuxoLayerElement(this) };
            CurrentElement = Elements[0];
            m_control = new ComponentControl(this, layerList = new CompSourceLuxoLayerList());

            // Parsing must come before publishing, because UpdateLuxoDeviceList copies whatever
            // currentLuxoDeviceList holds at that moment.
            GetLuxoVconfData();
            UpdateLuxoDeviceList();
        }

        /// <summary>
        /// Alloc
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSourceLuxoLayer(parent, instanceId);
        }

        /// <summary>
        /// Run
        /// </summary>
        /// <param name="syncCount"></param>
        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // The watch starts on Run, not in the constructor. Before that, the device list comes
            // only from the constructor's read.
            Vconf.NotifyKeyChanged(Globals.VCONF_KEY_TV_TO_LUXO_INSTANCEID_LIST, new Vconf.VconfCallBack(OnLuxoVconfCallback), global::System.IntPtr.Zero);
        }

        public override void OnExit()
        {
            Vconf.IgnoreKeyChanged(Globals.VCONF_KEY_TV_TO_LUXO_INSTANCEID_LIST, OnLuxoVconfCallback);
            base.OnExit();
        }

        private void OnLuxoVconfCallback(global::System.IntPtr node, global::System.IntPtr userData)
        {
            FSLogger.DebugC("");

            GetLuxoVconfData();
            UpdateLuxoDeviceList();
            // Load runs only after the shared list has been replaced, so the child list sees the
            // new devices.
            m_control.Load();
        }

        private void UpdateLuxoDeviceList()
        {
            // The old list object is emptied before a copy replaces it, so code still holding the
            // old reference also sees it empty.
            SourceData.GetInstance().LuxoDeviceList.Clear();
            SourceData.GetInstance().LuxoDeviceList = currentLuxoDeviceList.ToList();
        }

        private void GetLuxoVconfData()
        {
            currentLuxoDeviceList.Clear();
            // A null or empty string leaves the list empty; otherwise the string is read as an
            // array of objects with an instanceid field.
            string json = Vconf.GetString(Globals.VCONF_KEY_TV_TO_LUXO_INSTANCEID_LIST);
            if (!string.IsNullOrEmpty(json))
            {
                List<Dictionary<string, string>> list = JsonMap.Deserialize<List<Dictionary<string, string>>>(json);
                if (list != null)
                {
                    foreach (var item in list)
                    {
                        _ = item.TryGetValue("instanceid", out string instanceid);
                        // Example: an entry {"instanceid": "a1"} gives
                        // ComponentID(CLASS_ID_EXTERNAL_TV_TO_LUXO, "a1"). Entries are added in
                        // array order, with duplicates kept here; CompSourceLuxoLayerList removes
                        // them.
                        var id = ComponentID(Globals.CLASS_ID_EXTERNAL_TV_TO_LUXO, instanceid);
                        currentLuxoDeviceList.Add(id);
                        FSLogger.InfoC("Add Device for LUXO - %s1", id);
                    }
                }
            }
        }
    }
}
