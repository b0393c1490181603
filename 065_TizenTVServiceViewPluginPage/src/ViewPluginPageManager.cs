/*
 * Singleton that creates and drives view plugin page instances from the class-ID registry `vvm`,
 * which the loading code fills. `Create` reads the tile entity's UIJson, takes `type` as the class
 * ID, and gets a plugin from `Instance`, which looks up the factory delegate under a lock on
 * `vvm.hashs` and calls it outside that lock. `Create` then registers the plugin's preset and
 * calls the plugin's own `Create`. Update, Show, Hide, Destroy and SetFocus forward to the plugin
 * inside `CheckTime` scopes, and the destructor detaches the package event handler.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Tizen.TV.Service.CoBA;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.FLUX;
using Tizen.TV.NUI;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public sealed partial class ViewPluginPageManager : Tizen.TV.Service.CoBA.Common.Singleton<ViewPluginPageManager>
    {
        /// <summary>
        /// Shared class-ID registry; `LoadDll` merges into it, and `Instance` and `Verification`
        /// read it.
        /// </summary>
        private ViewPluginPageVersionManager vvm = new ViewPluginPageVersionManager();
        /// <summary>
        /// Persisted copy of the registry; it is written from `vvm` after loading and after each
        /// install.
        /// </summary>
        private ViewPluginPageManagerCache vpCache = new ViewPluginPageManagerCache();
        private global::System.Collections.Generic.List<string>? vpBlockList = null;
        /// <summary>
        /// Preset names already registered, so each one is registered only once.
        /// </summary>
        private global::System.Collections.Generic.HashSet<string> registeredPreset = new global::System.Collections.Generic.HashSet<string>();
        /// <summary>
        /// Null until the session bus is ready in `Init`; it holds the delegate that the destructor
        /// detaches.
        /// </summary>
        private EventHandler<Tizen.Applications.PackageManagerEventArgs>? packageEventHandler = null;
        /// <summary>
        /// Returns null when `classId` is empty, unknown or mapped to a null delegate. The lock
        /// covers only the lookup; the factory runs with `instanceId` outside it, and any exception
        /// it throws is logged and null is returned.
        /// </summary>
        public ViewPluginPageBase? Instance(string classId, string instanceId)
        {
            using (new CheckTime("ClassID:" + classId + $", InstanceID:{instanceId}"))
            {
                ViewPluginPageBase? i = null;

                if (string.IsNullOrEmpty(classId))
                {
                    FSLogger.DebugC("ClassID is Null");
                    return null;
                }
                try
                {
                    DelegateFork? fork = null;
                    lock (vvm.hashs)
                    {
                        if (!vvm.hashs.ContainsKey(classId))
                        {
                            FSLogger.DebugC("Can't find the key Extension class:%s1, CNT:%d1", vvm.hashs.Count, classId);
                            return null;
                        }
                        fork = vvm.Data(classId);

                        if (fork == null)
                        {
                            FSLogger.DebugC("Can't find the key Component class ");
                            return null;
                        }
                    }
                    i = fork(instanceId);
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Exception(e);
                }
                return i;
            }
        }

        /// <summary>
        /// Centers the view on its parent and positions it by its own center.
        /// </summary>
        private FluxView CreateView()
        {
            FluxView view = new FluxView();
            view.ParentOrigin = Tizen.NUI.ParentOrigin.Center;
            view.PivotPoint = Tizen.NUI.PivotPoint.Center;
            view.PositionUsesPivotPoint = true;
            return view;
        }

        /// <summary>
        /// True only when `classId` is non-empty and present in the registry.
        /// </summary>
        public bool Verification(string classId)
        {
            if (string.IsNullOrEmpty(classId))
            {
                FSLogger.DebugC("Can't find the key, classId is null");
                return false;
            }

            using (new CheckTime("Verify ViewPlugin"))
            {
                try
                {
                    lock (vvm.hashs)
                    {
                        if (!vvm.hashs.ContainsKey(classId))
                        {
                            FSLogger.DebugC("Can't find the key Extension class:%s1, CNT:%d1", vvm.hashs.Count, classId);
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Exception(e);
                }
                return false;
            }
        }

        /// <summary>
        /// Returns null for a null tile, a missing UIJson or an unknown `type`; a missing `type`
        /// gives a null class ID, which `Instance` rejects. Malformed UIJson makes the deserializer
        /// throw, and nothing here catches it. The preset is registered before the plugin's
        /// `Create` runs.
        /// </summary>
        [return: MaybeNull]
        public ViewPluginPageBase Create(FluxView parentView, Tile rootTile)
        {
            if (rootTile == null)
            {
                FSLogger.Exception(new global::System.Exception("Tile should not be null!"));
                return null;
            }

            using (new CheckTime("Create"))
            {
                Entity entity = rootTile.ViewPluginEntity;
                FSLogger.DebugC("ClassID: %s1" + " ID: %s2" + " InstanceID: %s3" + " UIJson: %s4",
                entity.ClassID, entity.ID, entity.InstanceID, entity.CurrentElement?.UIJson);

                if (entity.CurrentElement?.UIJson != null)
                {
                    UIData? uiData = global::System.Text.Json.JsonSerializer.Deserialize<UIData>(entity.CurrentElement.UIJson);
                    ViewPluginPageBase? ViewPlugin = ViewPluginPageManager.GetInstance().Instance(uiData?.type,entity.InstanceID);
                    if (ViewPlugin != null)
                    {
                        FSLogger.DebugC("ViewPlugin != null");

                        UnitSize prev = parentView.UnitSize;
                        
                        /* Register preset of package if it hasn't been registered before */
                        CheckPresetRegistered(ViewPlugin);

                        ViewPlugin.Create(parentView, rootTile);

                        return ViewPlugin;
                    }
                    else
                    {
                        FSLogger.ErrorC("Viewplugin is null");
                        return null;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Returns false only when `curr` is null; otherwise it forwards the tile and returns true.
        /// </summary>
        public bool Update(ViewPluginPageBase? curr, Tile tile)
        {
            using (new CheckTime("Update " + curr?.ClassID + " / " + curr?.InstanceID))
            {
                if (curr != null)
                {
                    curr.Update(tile);
                    return true;
                }
                return false;
            }
        }

        public void Destroy(ViewPluginPageBase plugin)
        {
            using (new CheckTime("Destroy " + plugin.ClassID + " / " + plugin.InstanceID))
            {
                plugin.Destroy();
            }
        }

        public void Show(ViewPluginPageBase plugin, bool withAnimation = true)
        {
            using (new CheckTime($"Show {plugin.ClassID} / {plugin.InstanceID} withAnimation {withAnimation}"))
            {
                plugin.Show(withAnimation);
            }
        }

        public void Hide(ViewPluginPageBase plugin)
        {
            using (new CheckTime("Hide " + plugin.ClassID + " / " + plugin.InstanceID))
            {
                plugin.Hide();
            }
        }

        /// <summary>
        /// "default" focuses the plugin; "none" and "selected" both unfocus it, passing false and
        /// true as the first argument. Any other value is logged and ignored.
        /// </summary>
        public void SetFocus(ViewPluginPageBase plugin, string focusedVpObj, bool notifyEvent = true)
        {
            if (plugin == null)
            {
                FSLogger.ErrorC("Viewplugin is null");
                return;
            }

            using (new CheckTime($"plugin : {plugin.ClassID}@{plugin.InstanceID} SetFocus : {focusedVpObj}"))
            {
                switch (focusedVpObj)
                {
                    case "default":
                        plugin.OnFocused(notifyEvent);
                        break;
                    case "none":
                        plugin.OnUnfocused(false, notifyEvent);
                        break;
                    case "selected":
                        plugin.OnUnfocused(true, notifyEvent);
                        break;
                    default:
                        FSLogger.ErrorC("Please Check the focusedVpObj.");
                        break;
                }
            }
        }

        /// <summary>
        /// Detaches the handler that `Init` stored, using the same delegate instance.
        /// </summary>
        ~ViewPluginPageManager()
        {
            Tizen.Applications.PackageManager.InstallProgressChanged -= packageEventHandler;
            Tizen.Applications.PackageManager.UpdateProgressChanged -= packageEventHandler;
            packageEventHandler = null;
        }
    }
}
