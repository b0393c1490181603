/*
 * Builds the home screen's sources component and picks its child layers from a maintenance mode
 * key, device capabilities and configuration. The constructor creates one element for the title
 * and a control over the CompSourceList cache, then starts watching the maintenance mode key.
 * OnExit stops the watch and Run starts it again, and maintenanceModeNotifying records which state
 * holds, so the watch is added or removed once. When the key changes, the callback calls
 * ReloadChild, and the next GetItems gives either the short list or the full one. The element
 * reads its title from the system layer JSON for the configured tile set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.System;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// CompSource
    /// </summary>
    public class CompSource : Component
    {
        /// <summary>
        /// Class identifier passed to the base constructor; the same string is used as the log
        /// prefix in CompSourceList.
        /// </summary>
        public static readonly string CLASS_ID = "s/source";
        /// <summary>
        /// Child ID placed after the source layer, under the same AoT and maintenance-mode-support
        /// condition as the connect layer.
        /// </summary>
        private static readonly string SMARTTHINGS_CARD_LAYER_ID = "s/connect.layer.smartthings.cards";
        /// <summary>
        /// Key whose changes are watched; CompSourceList reads the same key through a literal
        /// string, so the two must be changed together.
        /// </summary>
        private string maintenanceModeVconf = "db/menu/maintenance_mode";
        /// <summary>
        /// True while the change callback is registered. OnExit and Run check it, so each one acts
        /// only when the other state holds.
        /// </summary>
        private bool maintenanceModeNotifying;

        /// <summary>
        /// CompSource
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="instanceId"></param>
        public CompSource(Component parent, string instanceId)
            : base(parent, CompSource.CLASS_ID, instanceId)
        {
            using var _ = new CheckTime("CompSource Constructor - Ver.2");

            // A single element, made current at once, so Title can cast it and read its title
            // field.
            Elements = new Element[] { new CompSourceElement(this) };
            CurrentElement = Elements[0];
            this.PriorityLoad = true;
            // The control gets its ordered child IDs from CompSourceList.GetItems.
            m_control = new ComponentControl(this, new CompSourceList());
            // Watches the maintenance mode key so the child layers can be rebuilt when it changes.
            // OnExit removes this watch.
            Vconf.NotifyKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback, IntPtr.Zero);
            // Set only after registration, so the first Run finds it true and does not register a
            // second time.
            maintenanceModeNotifying = true;
        }

        ~CompSource()
        {
            FSLogger.DebugC("CompSource Destructor");
            Vconf.IgnoreKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback);
        }

        public override void OnExit()
        {
            // Unregisters only when registered, so a second OnExit without a Run in between does
            // nothing here.
            if (maintenanceModeNotifying)
            {
                Vconf.IgnoreKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback);
                maintenanceModeNotifying = false;
            }
            base.OnExit();
        }

        public override void Run(int syncCount = 0)
        {
            base.Run(syncCount);
            // After an OnExit has cleared the flag, this restores the watch; on the first Run the
            // constructor has already registered, so this is skipped.
            if (!maintenanceModeNotifying)
            {
                Vconf.NotifyKeyChanged(maintenanceModeVconf, MaintenanceModeChangedCallback, IntPtr.Zero);
                maintenanceModeNotifying = true;
            }
        }

        /// <summary>
        /// Copies the native key node to read the key name and integer value for the log only. It
        /// then calls ReloadChild whatever the new value is.
        /// </summary>
        private void MaintenanceModeChangedCallback(IntPtr node, IntPtr userData)
        {
            VconfKeyNode keyNode = Marshal.PtrToStructure<VconfKeyNode>(node);
            string strKey = Marshal.PtrToStringAnsi(keyNode.keyname);
            int value = keyNode.intValue;
            FSLogger.InfoC("MaintenanceModeVconf Changed :: Key: %s1, Value: %d1", value, strKey);
            ReloadChild();
        }

        /// <summary>
        /// Alloc
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompSource(parent, instanceId);
        }

        /// <summary>
        /// WantToFocus
        /// </summary>
        /// <param name="priority"></param>
        public override bool WantToFocus(ref int priority)
        {
            FSLogger.DebugC("set priority : 1");
            // Always asks for focus and reports priority 1 through the ref parameter.
            priority = 1;
            return true;
        }

        /// <summary>
        /// OnFocused
        /// </summary>
        /// <param name="element"></param>
        public override void OnFocused(Element element)
        {
            base.OnFocused(element);
        }

        /// <summary>
        /// OnSelected
        /// </summary>
        /// <param name="element"></param>
        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
        }

        /// <summary>
        /// ContentInfo
        /// </summary>
        /// <returns></returns>
        public override string ContentInfo()
        {
            return "Connected Devices";
        }

        /// <summary>
        /// ContentType
        /// </summary>
        /// <returns></returns>
        public override string ContentType()
        {
            return "source";
        }

        private string CurrentSourceComponentID()
        {
            try
            {
                CurrentSourceInfo.GetCurrentSource(out var sourceID, out var statusOut);
                SourceType sourceType = SourceManager.GetInstance().SourceType(sourceID);
                string sourceComponentID = CompSourceCommon.GenerateComponentID(sourceType, sourceID);
                FSLogger.InfoC("  current sourceID : %s1", sourceComponentID);
                return sourceComponentID;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception: %s1", e.Message);
                return Component.ComponentID(Globals.CLASS_ID_TV, "TV");
            }
        }

        private Component SourceComponent(string sourceComponentID)
        {
            Component sourceComponent = null;
            try
            {
                var sourceLayer = m_control.listComponent.Where(comp => comp.ID == CompSourceLayer.CLASS_ID).FirstOrDefault() as CompSourceLayer;
                sourceComponent = sourceLayer?.Child(sourceComponentID);
            }
            catch (Exception e)
            {
                FSLogger.InfoC("Exception : %s1", e.Message);
            }

            return sourceComponent;
        }

        /// <summary>
        /// Title
        /// </summary>
        /// <returns></returns>
        public string Title()
        {
            // Null when the current element is not a CompSourceElement, or before Update has set
            // title.
            return (CurrentElement as CompSourceElement)?.title;
        }

        /// <summary>
        /// Gives the ordered child IDs for the control created in the constructor; the result
        /// depends on the runtime key, configuration and system properties at the moment of the
        /// call.
        /// </summary>
        private class CompSourceList : ComponentCache
        {
            public override bool GetItems(out string[] items)
            {
                Vconf.GetInt("db/menu/maintenance_mode", out int maintenanceModeValue);
                List<string> listItem;
                // With the key at 1, the list holds only CompSourceLayer.CLASS_ID, and every check
                // below is skipped.
                if (maintenanceModeValue == 1)
                {
                    List<string> alternativeList = new List<string>();
                    alternativeList.Add(CompSourceLayer.CLASS_ID);
                    items = alternativeList.ToArray();
                    return true;
                }

                listItem = new List<string>();
                // maintenanceModeSupport is a configured capability. It is separate from the
                // runtime key value read above.
                FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.IS_SUPPORT_MAINTENANCE_MODE, out bool maintenanceModeSupport);

                // The connect layer and the SmartThings cards layer appear only when neither AoT
                // nor maintenance-mode support is present. The connect layer comes before the
                // source layer and the cards come after it.
                if (!CompSourceCommon.IsSupportAoT && !maintenanceModeSupport)
                {
                    listItem.Add(CompSourceConnectLayer.CLASS_ID);
                }

                listItem.Add(CompSourceLayer.CLASS_ID);

                if (!CompSourceCommon.IsSupportAoT && !maintenanceModeSupport)
                {
                    listItem.Add(SMARTTHINGS_CARD_LAYER_ID);
                }

                // When this property is set, the Luxo layer sits between the source layer (or
                // cards) and the default layer.
                if (FSSystemProperty.IsTVtoLuxo)
                {
                    listItem.Add(CompSourceLuxoLayer.CLASS_ID);
                }

                // Example: without AoT, without maintenance-mode support and without TV-to-Luxo,
                // the list is connect layer, source layer, s/connect.layer.smartthings.cards,
                // default layer. With AoT support it shrinks to source layer, default layer.
                listItem.Add(CompSourceDefaultLayer.CLASS_ID);

                items = listItem.ToArray();
                foreach (var item in items)
                {
                    FSLogger.InfoC("  [s/source] child : %s1", item);
                }

                return true;
            }
        }
    }

    /// <summary>
    /// The single element of CompSource; it keeps the title text taken from its UI JSON for
    /// CompSource.Title.
    /// </summary>
    class CompSourceElement : Element
    {
        public string title;
        private static readonly string DefaultTile = "Sources";

        public CompSourceElement(Entity parent) : base(parent)
        {
        }

        public override void Update()
        {
            // The configured tile set ID chooses which system layer JSON is loaded.
            FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.TILESET_SET, out int id);
            UIJson = ResourceSource.SystemLayer(id);
            // Recomputed on each Update, so the title follows the current tile set.
            title = CompSourceCommon.ExtractTitle(DefaultTile, UIJson, DefaultTile);
        }
    }
}
