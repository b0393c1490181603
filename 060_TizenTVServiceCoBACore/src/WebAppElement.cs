/*
 * Builds and refreshes the UI JSON for a launcher element tied to one web app store id. Unless the
 * parent is a not-found handler component, the constructor queues a mid-priority event that
 * registers the element for web app changes and app sync, then starts syncing. Update rebuilds
 * UIJson from its own content, overlaying lock state, the progress fields kept in private fields,
 * the HbbTV flag and preview values. OnProgress and OnWASIconUpdated change that state and queue a
 * parent UpdateAll, and the finalizer unregisters both listeners when UIJson is non-empty.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class WebAppElement : Element, IChangedWebAppListener, IAppSync
    {

        /// <summary>
        /// Shape of UIJson; these defaults apply only when a property is absent from the JSON being
        /// read, so default_focus starts true and select_loading_time starts at 20.
        /// </summary>
        private class ElementData
        {
            public string stored_id { get; set; } = null;
            public string title { get; set; } = null;
            public string focused_icon { get; set; } = null;
            public string unfocused_icon { get; set; } = null;
            public string type { get; set; } = null;
            public bool fixed_position { get; set; } = false;
            public bool default_focus { get; set; } = true;
            public int select_loading_time { get; set; } = 20;
            /// <summary>
            /// Kept as the string "true" or "false"; Update overwrites it every time from
            /// IsHbbTV(storeId), whatever the JSON held.
            /// </summary>
            public string is_hbbtv { get; set; } = "false";
            /// <summary>
            /// Starts as a fresh instance so Update can assign into extension when the JSON has no
            /// extension object.
            /// </summary>
            public ElementExtensionData extension { get; set; } = new ElementExtensionData();
        }

        private class ElementExtensionData
        {
            public bool is_lock { get; set; } = false;
            public bool dim { get; set; } = false;
            public int percent { get; set; } = 0;
            public string progress_image { get; set; } = "";
        }

        private ElementData elementData;
        private string storeId;

        /// <summary>
        /// Last values passed to OnProgress; Update copies them into extension on each rebuild, so
        /// they replace whatever UIJson held.
        /// </summary>
        private bool dim = false;
        private int percent = 0;
        private string progress_image = "";

        public WebAppElement(Entity component, string json, string storedId) : base(component, json)
        {
            storeId = storedId;
            // A CompWebApp parent that reports the not-found handler gets no listeners; any other
            // parent gives null here, which is not true, so registration goes ahead.
            if((component as CompWebApp)?.IsNotFoundEntityHandlerComponent() == true)
            {
                return;
            }
            // Registration runs later on the event queue at Mid priority, so Parent.InstanceID is
            // read when the event runs, not during construction.
            FSEventManager.Send<FSEventManager.Object>(_ => {
                WebAppCommon.GetInstance().RegisterListenerByStoreId(Parent.InstanceID, this);
                AppSyncManager.GetInstance().RegisterAppSyncListener(storeId, this);
                AppSyncManager.GetInstance().SyncStart();
            }, null, FSEventManager.Priority.Mid);
        }

        ~WebAppElement()
        {
            // An empty UIJson skips unregistering; the check is on UIJson, not on whether the
            // constructor registered.
            if (string.IsNullOrEmpty(UIJson)) {
                return;
            }
            WebAppCommon.GetInstance().UnregisterListenerByStoreId(Parent.InstanceID, this);
            AppSyncManager.GetInstance().UnregisterAppSyncListener(storeId, this);
        }

        public override void Update()
        {
            using (new CheckTime("CT:Update:" + Parent.ID))
            {
                FSLogger.DebugC("UIJson: %s1", UIJson);

                try
                {
                    if (!string.IsNullOrEmpty(UIJson))
                    {
                        // Only this path uses the string-to-boolean converter; OnWASIconUpdated
                        // deserializes the same JSON without it.
                        var option = new global::System.Text.Json.JsonSerializerOptions
                        {
                            Converters =
                            {
                                new FSJson.StringToBooleanConverter()
                            }
                        };
                        elementData = JsonMap.Deserialize<ElementData>(UIJson, option);
                        // Lock status is looked up by the stored_id read from the JSON, while the
                        // HbbTV check below uses the storeId field.
                        elementData.extension.is_lock = WebAppCommon.GetInstance().LockStatus(elementData.stored_id);
                        elementData.extension.dim = dim;
                        elementData.extension.percent = percent;
                        elementData.extension.progress_image = progress_image;
                        elementData.type = "WebAppLauncher";
                        elementData.is_hbbtv = (WebAppCommon.GetInstance().IsHbbTV(storeId) == true) ?
                          "true" : "false";
                        string fixed_position = "";
                        string focus = "";
                        string unfocus = "";
                        // The locals start as empty strings, so whatever Get leaves in them is
                        // what ends up in the element.
                        PreviewManager manager = new PreviewManager();
                        manager.Get(storeId, "fixed_position", ref fixed_position);
                        manager.Get(storeId, "focused_icon", ref focus);
                        manager.Get(storeId, "unfocused_icon", ref unfocus);

                        // Only the exact string "true" sets the flag; "True" or "" gives false,
                        // and the value from the JSON is always replaced.
                        if(string.Equals(fixed_position, "true"))
                        {
                            elementData.fixed_position = true;
                        }
                        else
                        {
                            elementData.fixed_position = false;
                        }
                        // Preview icons replace the JSON icons unconditionally, even when empty.
                        elementData.focused_icon = focus;
                        elementData.unfocused_icon = unfocus;
                    }
                    else
                    {
                        FSLogger.DebugC("UIJson is null");
                        // Fallback element with default values and the parent ID as title;
                        // serializing it below makes UIJson non-empty for later calls.
                        elementData = new ElementData();
                        elementData.title = Parent.ID;
                    }

                    // Writing back means the next Update, or OnWASIconUpdated, starts from this
                    // merged result.
                    UIJson = JsonMap.Serialize(elementData);
                    FSLogger.DebugC("===> UIJson:%s1", UIJson);
                }
                catch (global::System.Exception e)
                {
                    // On failure UIJson keeps its earlier value, though elementData may already
                    // hold part of the new data.
                    FSLogger.Exception(e);
                }
            }

        }
        /// <summary>
        /// These three listener callbacks do nothing here.
        /// </summary>
        public void OnChangedUSBApp(string storedId, bool isExist) { }
        public void OnChangedLockApp(string storedId, bool islocked) { }
        public void OnChangedSetupPreview(string storeId) { }

        /// <summary>
        /// Stores the values for the next Update and queues a parent UpdateAll; for example dim
        /// true with percent 40 shows up as extension.dim true and percent 40 after that rebuild.
        /// </summary>
        public void OnProgress(bool dim, int percent, string progress_image)
        {
            FSLogger.DebugC("Parent.InstanceID:%s1 / dim:%s2 / percent:%d1 / progress_img:%s3",
                percent, Parent?.InstanceID, (dim) ? "T" : "F", progress_image);
            this.dim = dim;
            this.percent = percent;
            this.progress_image = progress_image;
            OnDataChange();
        }

        public void OnInstallcomplete()
        {
            FSLogger.DebugC("InstallComplete : %s1", storeId);
        }

        public void OnWASIconUpdated()
        {
            FSLogger.DebugC("WAS Icon Update (%s1)", storeId);
            try
            {
                FSLogger.DebugC("UIJson:%s1", UIJson);

                if(string.IsNullOrEmpty(UIJson))
                {
                    FSLogger.ErrorC("UIJson is null");
                    return;
                }

                string newTitle;
                string newFocusImg;
                string newUnfocusImg;
                string newSelectLoading;
                // Returns the current title and icon paths for the app through the out parameters;
                // the select-loading value is not used below.
                FSWebApp.AddToHome(storeId, out newTitle, out newFocusImg, out newUnfocusImg, out newSelectLoading);

                FSLogger.DebugC("iconPathFocus:%s1", newFocusImg);
                FSLogger.DebugC("iconPathUnFocus:%s1", newUnfocusImg);

                elementData = JsonMap.Deserialize<ElementData>(UIJson);

                // A mismatch is only logged; stored_id is then set to storeId regardless.
                if (elementData.stored_id != storeId) {
                    FSLogger.ErrorC("stored_id is different.");
                }

                elementData.stored_id = storeId;
                // An empty new value keeps the old one: newTitle "" leaves the title unchanged,
                // while a non-empty path replaces the icon.
                elementData.title = (newTitle != "") ? newTitle : elementData.title;
                elementData.unfocused_icon = (newUnfocusImg != "") ? newUnfocusImg : elementData.unfocused_icon;
                elementData.focused_icon = (newFocusImg != "") ? newFocusImg : elementData.focused_icon;

                UIJson = JsonMap.Serialize(elementData);
                FSLogger.DebugC("elementData.focused_icon:%s1", elementData.focused_icon);
                FSLogger.DebugC("elementData.unfocused_icon:%s1", elementData.unfocused_icon);

                PreviewManager manager = new PreviewManager();
                // Saved to the preview store so the preview reads in the next Update return these
                // icons instead of the old ones.
                manager.Set(elementData.stored_id, "title", elementData.title);
                manager.Set(elementData.stored_id, "focused_icon", elementData.focused_icon);
                manager.Set(elementData.stored_id, "unfocused_icon", elementData.unfocused_icon);

                FSEventManager.Send<FSEventManager.Object>(obj =>
                {
                    if (Parent is Component component)
                    {
                        // Visibility is only ever switched on here, when a focused icon exists; it
                        // is never switched off.
                        if (!string.IsNullOrEmpty(elementData.focused_icon))
                        {
                            component.Visible = true;
                        }
                        component.UpdateAll();
                    }
                }, null, FSEventManager.Priority.Mid);
            }
            catch (global::System.Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Defers the parent refresh to the event queue at Mid priority rather than running it
        /// inside the caller.
        /// </summary>
        private void OnDataChange()
        {
            FSLogger.DebugC("OnDataChange");
            FSEventManager.Send<FSEventManager.Object>(obj =>
            {
                (Parent as Component)?.UpdateAll();
            }, null, FSEventManager.Priority.Mid);
        }

        /// <summary>
        /// Before Update or OnWASIconUpdated has run, elementData is null and the title comes from
        /// the shared preview store instead.
        /// </summary>
        public string WebAppTitle()
        {
            if (elementData == null)
            {
                string tmpValue = "";
                PreviewManager.GetInstance().Get(storeId, "title", ref tmpValue);
                return tmpValue;
            }
            return elementData?.title;
        }
    }
}
