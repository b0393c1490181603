using Tizen.TV.UIFW.UIConfig;
using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using System.Text.Json;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;

namespace Tizen.TV.Service.ViewPlugin
{
    public sealed partial class ViewPluginManager : Singleton<ViewPluginManager>
    {
        /**
         * @brief This function is internal function,
         * which should not be called by external component.
         * External component should use Create() instead.
         * This function instantiate ViewPlugin and return it.
         * @param[in] parent parent ViewPlugin passed to the plugin factory.
         * @param[in] classId ViewPlugin class name that external component want to get it.
         * @param[in] instanceId ViewPlugin instance name that external component want to get it.
         * @return ViewPlugin that instance is not created yet.
         * For using it, external component should call Create() for creating and mapping it in TreeMap.
         *
         */
        public ViewPluginBase Instance(ViewPluginBase parent, string classId, string instanceId)
        {
            // Times the whole lookup and factory call; the label is built even when classId is
            // empty.
            using (new CheckTime("ClassID:" + classId + ", InstanceID:" + instanceId))
            {
                ViewPluginBase newInstance = null;

                if (string.IsNullOrEmpty(classId))
                {
                    FSLogger.DebugC("ClassID is Null");
                    return null;
                }

                try
                {
                    DelegateFork viewFunc = null;
                    // Locks on the dictionary object itself, while LoadDll locks on the manager,
                    // so reads here are not serialised against merges under this lock.
                    lock (this.vvm.hashs)
                    {
                        if (!this.vvm.hashs.ContainsKey(classId))
                        {
                            FSLogger.DebugC("Can't find the key Extension class: %s, CNT: %d", classId, this.vvm.hashs.Count);
                            return null;
                        }

                        viewFunc = vvm.Data(classId);
                        if (viewFunc == null)
                        {
                            FSLogger.DebugC("Can't find the key Component class ");
                            return null;
                        }
                    }
                    // The factory is called outside the lock so that plugin construction cannot
                    // hold up other lookups. An exception it throws is logged, and null is
                    // returned.
                    newInstance = viewFunc(parent, instanceId);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                return newInstance;
            }
        }

        /// <summary>
        /// Returns 1 when either size is 0, so an unsized view is left unscaled rather than hitting
        /// a division by zero. Example: 540 and 1080 give 0.5.
        /// </summary>
        private float GetScale(float firstSize, float sceondSize)
        {
            if (firstSize == 0 || sceondSize == 0)
            {
                return 1.0f;
            }
            return firstSize / sceondSize;
        }

        private View CreateView(View pView, string json)
        {
            View view = new View();
            view.ParentOrigin = ParentOrigin.Center;
            view.PivotPoint = PivotPoint.Center;
            view.PositionUsesPivotPoint = true;
            using (JsonMap map = new JsonMap())
            {
                map.Parse(json);

                // A logic object takes the parent's full size and ignores any "position" value.
                // Other objects are placed from relative fractions of the parent.
                if (map.CheckValueStr(map.GetNode("isLogicObject"), "true"))
                {
                    FSLogger.DebugC("isLogicObject true");
                    view.Size2D = pView.Size2D;
                }
                else
                {
                    FSLogger.DebugC("isLogicObject false");
                    ParsePosition(pView, view, map.GetValueStr(map.GetNode("position")));
                }
            }
            return view;
        }

        private FluxView CreateView()
        {
            FluxView view = new FluxView();
            view.ParentOrigin = ParentOrigin.Center;
            view.PivotPoint = PivotPoint.Center;
            view.PositionUsesPivotPoint = true;
            return view;
        }

        /**
         * @brief This function is external used function,
         * which is called to check that ViewPlugin which has classId exists or not.
         * @param[in] classId name of ViewPlugin that external component want to check.
         * @return true when name of ViewPlugin exists, false when foo does not exist.
         *
         */
        public bool Verification(string classId)
        {
            // Null or empty class IDs are rejected before any lock or timing is taken.
            if (string.IsNullOrEmpty(classId))
            {
                FSLogger.DebugC("Can't find the key, classId is null");
                return false;
            }

            using (new CheckTime("Verify ViewPlugin"))
            {
                try
                {
                    lock (this.vvm.hashs)
                    {
                        if (!this.vvm.hashs.ContainsKey(classId))
                        {
                            FSLogger.DebugC("Can't find the key Extension class: %s, CNT: %d", classId, this.vvm.hashs.Count);
                            return false;
                        }
                        return true;
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                return false;
            }
        }

        // Only called from flux core
        /**
         * @brief This function is external function,
         * which should not be called by external component.
         * This function instantiate ViewPlugin and create with Entity. (Using from FluxCore)
         * @param[in] parent parent ViewPlugin which gets the new ViewPlugin as child.
         * @param[in] entity FLUX_Core entity.
         * @param[in] parentView View for mapping ViewPlugin Instance.
         * @return ViewPlugin that instance is not created yet.
         *
         */
        public ViewPluginBase Create(ViewPluginBase parent, Entity entity, FluxView parentView, int parentHeight = 0, bool portraitMode = false)
        {
            // FluxView overload: the plugin builds into parentView itself, and parentView is
            // scaled afterwards.
            if (entity == null)
            {
                FSLogger.Exception(new Exception("Entity should not be null!"));
                return null;
            }

            using (new CheckTime("Create"))
            {
                FSLogger.DebugC("ClassID: %s ID: %s InstanceID: %s", entity.ClassID, entity.ID, entity.InstanceID);
                if (entity.CurrentElement?.UIJson != null)
                {
#pragma warning disable IL2026
                    // Only the "type" field of the UI JSON is read, and it selects the plugin
                    // class. A missing type reaches Instance as null, and Instance returns null.
                    UIData map = JsonSerializer.Deserialize<UIData>(entity.CurrentElement.UIJson);
#pragma warning restore IL2026
                    ViewPluginBase viewPlugin = ViewPluginManager.GetInstance().Instance(parent, map?.type, entity.InstanceID);
                    if (viewPlugin != null)
                    {
                        FSLogger.DebugC("ViewPlugin != null");
                        // This is the size before Create runs. The resize below compares it with
                        // the size after Create.
                        UnitSize parentViewSize = parentView.UnitSize;
                        CheckPresetRegistered(viewPlugin);

                        // When the parent has no size yet, it is given the caller's height with
                        // width 0, so the plugin can lay out against that height.
                        if (parentHeight != 0 && (parentViewSize.Width == 0 || parentViewSize.Height == 0)) {
                            parentView.UnitSize = new UnitSize(0, parentHeight);
                        }

                        viewPlugin.ParentHeight = parentHeight;
                        viewPlugin.PortraitMode = portraitMode;

                        viewPlugin.Create(parentView, entity);

                        if (parent != null)
                        {
                            parent.Child.Add(viewPlugin);
                        }

                        //Vp Resize
                        if (parentViewSize.Width == 0 || parentViewSize.Height == 0)
                        {
                            FSLogger.DebugC("parentViewSize = %dX%d", parentView.UnitSizeWidth, parentView.UnitSizeHeight);
                        }
                        else
                        {
                            // Scale is the height before Create divided by the height after it.
                            // Example: 540 before and 1080 after gives 0.5, applied to both X and
                            // Y.
                            float scale = GetScale(parentViewSize.Height, parentView.UnitSizeHeight); //Height 치수만 비교하므로, 별도 고려는 하지 않는다.
                            FSLogger.DebugC("ViewPlugin Resize scale : %f!!!", scale);
                            parentView.Scale = new Vector3(1 * scale, 1 * scale, 1);
                        }
                        return viewPlugin;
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
        /// View overload: the plugin builds into a new child view whose size comes from the UI
        /// JSON. That child is attached to parentView last.
        /// </summary>
        public ViewPluginBase Create(ViewPluginBase parent, Entity entity, View parentView)
        {
            if (entity == null)
            {
                FSLogger.Exception(new Exception("Entity should not be null!"));
                return null;
            }

            using (new CheckTime("Create"))
            {
                FSLogger.DebugC("ClassID: %s ID: %s InstanceID: %s", entity.ClassID, entity.ID, entity.InstanceID);
                if (entity.CurrentElement?.UIJson != null)
                {
                    string viewPluginType;
                    using (JsonMap map = new JsonMap())
                    {
                        map.Parse(entity.CurrentElement.UIJson);
                        viewPluginType = map.GetValueStr(map.GetNode("type"));
                    }
                    ViewPluginBase viewPlugin = ViewPluginManager.GetInstance().Instance(parent, viewPluginType, entity.InstanceID);
                    if (viewPlugin != null)
                    {
                        FSLogger.DebugC("ViewPlugin != null");
                        View pluginView = CreateView(parentView, entity.CurrentElement.UIJson);
                        viewPlugin.Create(pluginView, entity);

                        if (parent != null)
                        {
                            parent.Child.Add(viewPlugin);
                        }

                        //Vp Resize
                        if (parentView.Size.Width == 0 || parentView.Size.Height == 0)
                        {
                            FSLogger.DebugC("parentViewSize == myViewSize");
                            parentView.Size2D = pluginView.Size2D;
                        }
                        else
                        {
                            float scale = GetScale(parentView.Size.Height, pluginView.Size.Height); //Height 치수만 비교하므로, 별도 고려는 하지 않는다.
                            FSLogger.DebugC("ViewPlugin Resize scale : %f!!!", scale);
                            pluginView.Scale = new Vector3(1 * scale, 1 * scale, 1);
                        }

                        // The view is attached only after sizing and scaling, so it is never added
                        // with an unscaled size.
                        parentView.Add(pluginView);
                        return viewPlugin;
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

        /**
         * @brief This function is internal function, which should not be called by external component.
         * This function update View in Viewplugin.
         * @param[in] root Un-used in Tizen7.5
         * @param[in] curr Viewplugin that external component want to update
         * @param[in] entity FLUX_Core entity which want to update.
         * @return If curr is null return false, ot return true.
         *
         */
        public bool Update(ViewPluginBase root, ViewPluginBase curr, Entity entity, bool portraitMode = false)
        {
            // Portrait mode is set even when the entity has no UI JSON; only the plugin's Update
            // call is skipped in that case.
            using (new CheckTime("Update " + curr?.ClassID + " / " + curr?.InstanceID))
            {
                if (curr != null)
                {
                    curr.PortraitMode = portraitMode;
                    if (entity?.CurrentElement?.UIJson != null)
                    {
                        curr.Update(entity);
                    }
                    return true;
                }
                return false;
            }
        }

        /**
         * @brief This function is internal function, which should not be called by external component.
         * This function destroy sub-tree of ViewPlugin.
         * @param[in] plugin ViewPlugin that want to destroy.
         */
        public void Destroy(ViewPluginBase plugin)
        {
            // Children are destroyed before their parent. Plugin.Child is not cleared here, and a
            // null plugin throws.
            using (new CheckTime("Destroy " + plugin.ClassID + " / " + plugin.InstanceID))
            {
                foreach (var item in plugin.Child)
                {
                    ViewPluginManager.GetInstance().Destroy(item);
                }
                plugin.Destroy();
            }
        }

        /**
         * @brief This function is internal function, which should not be called by external component.
         * This function is called to change Viewplugin's view to visible.
         * @param[in] plugin ViewPlugin that want to change.
         */
        public void Show(ViewPluginBase plugin)
        {
            // Children are shown before their parent, the same order as in Hide and Destroy.
            using (new CheckTime("Show " + plugin.ClassID + " / " + plugin.InstanceID))
            {
                foreach (var item in plugin.Child)
                {
                    ViewPluginManager.GetInstance().Show(item);
                }
                plugin.Show();
            }
        }

        /**
         * @brief This function is internal function, which should not be called by external component.
         * This function is called to change Viewplugin's view to invisible.
         * @param[in] plugin ViewPlugin that want to change.
         */
        public void Hide(ViewPluginBase plugin)
        {
            using (new CheckTime("Hide " + plugin.ClassID + " / " + plugin.InstanceID))
            {
                foreach (var item in plugin.Child)
                {
                    ViewPluginManager.GetInstance().Hide(item);
                }
                plugin.Hide();
            }
        }

        /**
         * @brief This function is internal function, which should not be called by external component.
         * This function is called to set focus and focus changed event command.
         * @param[in] plugin ViewPlugin that want to set.
         * @param[in] focusedVpObj focused vp object string (default, selected, none)
         * @param[in] notifyEvent focuse event enabled
         */
        public void SetFocus(ViewPluginBase plugin, string focusedVpObj, bool notifyEvent = true)
        {
            if (plugin == null)
            {
                FSLogger.ErrorC("Viewplugin is null");
                return;
            }
            using (new CheckTime("plugin : " + plugin.ClassID + "@" + plugin.InstanceID + " SetFocus : " + focusedVpObj))
            {
                // "none" and "selected" both unfocus the plugin; the flag passed to OnUnfocused
                // tells them apart. Any other string, including null, is only logged.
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

        /**
         * @brief This function is internal function, which should not be called by external component.
         * This function is called to set hover event.
         * @param[in] plugin ViewPlugin that want to set.
         * @param[in] source source view which receives hover event
         * @param[in] e event parameter
         */
        public void SetHover(ViewPluginBase plugin, object source, View.HoverEventArgs e)
        {
            if (plugin == null)
            {
                FSLogger.ErrorC("Viewplugin is null");
                return;
            }
            using (new CheckTime("plugin : " + plugin.ClassID + "@" + plugin.InstanceID + " SetHover"))
            {
                plugin.OnHovered(source, e);
            }
        }

        /**
         * @brief This function is internal function, which should not be called by external component.
         * This function is called to set select and select changed event command.
         * @param[in] plugin ViewPlugin that want to set.
         */
        public void OnSelected(ViewPluginBase plugin)
        {
            if (plugin == null)
            {
                FSLogger.ErrorC("Viewplugin is null");
                return;
            }
            FSLogger.DebugC("SelectViewplugin");
            plugin.OnSelected();
        }

        /**
         * @brief This function is internal function, which should not be called by external component.
         * @param[in] plugin ViewPlugin that want to get.
         */
        public ViewPluginBase GetFocus(ViewPluginBase plugin)
        {
            FSLogger.DebugC("GetViewPluginFocus");
            if (plugin == null)
            {
                FSLogger.ErrorC("Plugin Null check");
                return null;
            }

            ViewPluginBase p = plugin;

            // Follows FocusedChild down to the deepest plugin that has no focused child, and
            // returns it only if it is itself focused. A FocusedChild that is not in Child stops
            // the walk with null.
            while (true)
            {
                if (p.FocusedChild == null)
                {
                    return p.Focused ? p : null;
                }

                if (!p.Child.Contains(p.FocusedChild))
                {
                    return null;
                }
                p = p.FocusedChild;
            }
        }

        private void ParsePosition(View parent, View child, string posStr)
        {
            float x = 0, y = 0, w = 0, h = 0;

            // No position means the child fills the parent: it sits at 0,0 with fractions 1 and 1.
            if (string.IsNullOrWhiteSpace(posStr))
            {
                x = y = 0;
                w = h = 1;
            }
            else
            {
                // The string gives x,y,w,h as fractions of the parent size. Fields that come
                // before a parse failure keep their parsed value, and later ones stay 0. With
                // fewer than 4 parts the index throws, and the error is logged.
                string[] pos = posStr.Split(',');
                try
                {
                    x = float.Parse(pos[0], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    y = float.Parse(pos[1], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    w = float.Parse(pos[2], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    h = float.Parse(pos[3], global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }

            FSLogger.DebugC("pw=%f, ph=%f", parent.SizeWidth, parent.SizeHeight);
            FSLogger.DebugC("x=%f, y=%f, w=%f, h=%f", x, y, w, h);
            // Example: a parent of 1920x1080 with "0.5,0,0.25,1" gives position 960,0 and size
            // 480x1080. The results are truncated to int.
            child.Position2D = new Position2D((int)(parent.SizeWidth * x), (int)(parent.SizeHeight * y));
            child.Size2D = new Size2D((int)(parent.SizeWidth * w), (int)(parent.SizeHeight * h));
        }

        /// <summary>
        /// Only the plugin type is read from the UI JSON; all other fields are ignored.
        /// </summary>
        class UIData
        {
            public string type { get; set; }
        }
    }//ViewPluginManager
} //namespace Tizen.TV.Service.ViewPlugin
