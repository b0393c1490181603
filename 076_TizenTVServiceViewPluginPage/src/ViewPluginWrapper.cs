/*
 * Hosts a view plugin inside a tile, created through the shared ViewPluginManager singleton, and
 * passes the tile's hover, focus, selection, visibility and scroll signals on to it. BindData is
 * the entry point: it compares the new tile's class ID, instance ID and type with the previous
 * binding, destroys and recreates the plugin when the type changes, and otherwise updates it in
 * place through UpdateViewPlugin. UpdateViewPlugin sizes the tile from the plugin's unfocused unit
 * size, reads a button label from the element's UI extension JSON, decides focusability and stores
 * the plugin on the tile model. CurrentState.ViewPluginTileCount goes up on each successful
 * creation and down on each destruction, so creations and destructions must stay paired.
 */
using Newtonsoft.Json.Linq;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.ViewPlugin.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using NUI = Tizen.NUI;
using Tizen.TV.FLUX.Component.Extension;
using static Tizen.TV.FLUX.Component.StateUtility;


namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Tile wrapper that owns at most one root view plugin at a time, held in rootViewPlugin.
    /// </summary>
    class ViewPluginWrapper : TileViewWrapper, IBannerItem
    {
        protected Tizen.TV.Service.ViewPlugin.ViewPluginManager vpManager = null;
        protected ViewPluginBase rootViewPlugin = null;
        protected string btnText = null;
        protected string title = null;
        protected string subtitle = null;
        /// <summary>
        /// Starts true and is reset to true on every bind with a non-empty type; a newly created
        /// plugin receives this value in UpdateViewPlugin.
        /// </summary>
        private bool currentDummyResource = true;
        /// <summary>
        /// tileID, instanceID and type record the previous binding so BindData can tell whether the
        /// tile now shows a different plugin.
        /// </summary>
        private string tileID = null;
        private string instanceID = null;
        private string type = null;
        /// <summary>
        /// Starts at 0, so the first SetScaleState call applies its scales unless the attribute's
        /// focused scale is itself 0.
        /// </summary>
        private float focusedScale = 0;
        /// <summary>
        /// Cached from the most recent UpdateViewPlugin that had a plugin, and reused by ShowBG as
        /// the placeholder size.
        /// </summary>
        private UnitSize unfocusedSize = null;
        /// <summary>
        /// When false, hover events are not forwarded to the plugin, but base hover handling still
        /// runs.
        /// </summary>
        private bool bVPTileHovable = true;

        /// <summary>
        /// The background is made transparent and the hover handler subscribed here; Dispose
        /// unsubscribes it.
        /// </summary>
        public ViewPluginWrapper(TileViewAttribute attribute) : base(attribute)
        {
            UpdateBGColor(false);
            vpManager = Singleton<ViewPluginManager>.GetInstance();

            HoverEvent += OnHovered;
        }
        /// <summary>
        /// Only touch point 0 is read, and only for logging. The method returns false after base
        /// handling in every case, so the hover is reported as not consumed.
        /// </summary>
        public override bool OnHovered(object source, View.HoverEventArgs e)
        {
            PointStateType stateType = e.Hover.GetState(0);
            FSLogger.InfoC("stateType : %s1", stateType.ToString());

            if (bVPTileHovable)
            {
                if (rootViewPlugin != null)
                {
                    vpManager?.SetHover(rootViewPlugin, source, e);
                }
            }

            base.OnHovered(source, e);
            return false;
        }
        /// <summary>
        /// Handlers are detached at once, but with usingEvent the counter decrement, Destroy and
        /// clearing of the field wait for the callback sent through FSEventManager. BindData uses
        /// the immediate path so it can create the replacement plugin in the same call.
        /// </summary>
        private void DestroyRootViewPlugin(bool usingEvent = false)
        {
            if (rootViewPlugin != null)
            {
                
                rootViewPlugin.SizeChanged -= OnRootViewPluginSizeChanged;
                rootViewPlugin.DoActionEvent -= DoAction;

                if (usingEvent == true)
                {
                    FSEventManager.Send<FSEventManager.Object>((FSEventManager.Object obj) =>
                    {
                        // The callback runs later, so it does nothing if the field has already
                        // been cleared by then.
                        if (rootViewPlugin != null)
                        {
                            Tizen.TV.Service.ViewPlugin.Page.CurrentState.ViewPluginTileCount--;                           
                            vpManager.Destroy(rootViewPlugin);
                            rootViewPlugin = null;
                        }
                    });
                }
                else
                {
                    Tizen.TV.Service.ViewPlugin.Page.CurrentState.ViewPluginTileCount--;                   
                    vpManager.Destroy(rootViewPlugin);
                    rootViewPlugin = null;
                }
            }

        }
        /// <summary>
        /// Only changes whether OnHovered forwards hovers; nothing is re-sent to the plugin.
        /// </summary>
        public void SetVPTileHovable(bool bHovable)
        {
            FSLogger.InfoC("");
            bVPTileHovable = bHovable;
        }

        /// <summary>
        /// Only explicit disposal tears down the plugin, and it does so through the deferred path.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
                return;

            HoverEvent -= OnHovered;

            if (type == DisposeTypes.Explicit)
            {
                FSLogger.DebugC("Destroy");
                DestroyRootViewPlugin(true);
            }

            base.Dispose(type);
        }

        public override void DisposeItem()
        {
            DestroyRootViewPlugin(true);
            base.DisposeItem();
        }

        /// <summary>
        /// Skipped in NList mode. With noScale true, the focused and selected scales are both 1 and
        /// the default focus and select motions are turned off. Only the focused scale is compared,
        /// so a call with an unchanged focused scale leaves the selected scale and motion flags
        /// untouched.
        /// </summary>
        private void SetScaleState(bool noScale)
        {
            if (!NListMode)
            {
                float newFocusedScale = noScale ? (float)1 : Attribute.FocusedScale;
                float newSelectedScale = noScale ? (float)1 : Attribute.SelectedScale;

                if (focusedScale == newFocusedScale)
                {
                    return;
                }

                focusedScale = newFocusedScale;
                UpdateStateProperty(StateUtility.Normal, "Scale", new Vector3(1, 1, 1));
                UpdateStateProperty(StateUtility.Focused, "Scale", new Vector3(focusedScale, focusedScale, 1));
                UpdateStateProperty(StateUtility.Selected, "Scale", new Vector3(newSelectedScale, newSelectedScale, 1));
                DefaultFocusMotionEnabled = !noScale;
                DefaultSelectMotionEnabled = !noScale;
            }
        }

        /// <summary>
        /// With no entity it returns before creating anything and leaves the scale state as it was.
        /// If Create returns null, scaling falls back to the attribute scales because NoScale
        /// defaults to false.
        /// </summary>
        private void CreateViewPlugin(TileViewModel tile)
        {
            if (tile.Tile.ViewPluginEntity == null)
            {
                FSLogger.ErrorC("Entity is null = %s1", tile.Tile.ID);
                return;
            }

            // Collapses the tile to 0x0 until the plugin reports its size, so an earlier tile's
            // size does not linger.
            UpdateUnitSize(0, 0);

            // The wrapper is passed as the parent, together with the view height and the current
            // portrait mode.
            rootViewPlugin = vpManager.Create(null, tile.Tile.ViewPluginEntity, this, Attribute.ViewHeight, Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode);
            if (rootViewPlugin != null)
            {
                
                rootViewPlugin.SizeChanged += OnRootViewPluginSizeChanged;
                rootViewPlugin.DoActionEvent += DoAction;
                rootViewPlugin.ViewPluginEvent += OnRootViewPluginEvent;

                // Incremented only when creation succeeded, matching the decrement in
                // DestroyRootViewPlugin.
                Tizen.TV.Service.ViewPlugin.Page.CurrentState.ViewPluginTileCount++;
            }
            else
            {
                FSLogger.ErrorC("RootViewPlugin is null !!!");
            }

            SetScaleState(rootViewPlugin?.NoScale ?? false);
            RoundCornerEnabled = false;
        }

        /// <summary>
        /// Rebuilds only plugins that ask for it through UpdateByRotation, using the current
        /// portrait mode. The tile takes the plugin's new unfocused size only when both dimensions
        /// are non-zero; otherwise it keeps its old size.
        /// </summary>
        public override void OnRelayout(TileViewModel tile)
        {
            if (rootViewPlugin != null && rootViewPlugin.UpdateByRotation && tile?.Tile?.ViewPluginEntity != null)
            {
                vpManager.Update(rootViewPlugin, rootViewPlugin, tile.Tile.ViewPluginEntity, Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode);

                UnitSize newUnitSize = rootViewPlugin.UnfocusedUnitSize();
                if (newUnitSize != null && newUnitSize.Width != 0 && newUnitSize.Height != 0)
                {
                    FSLogger.DebugC("Unitsize = %d1, %d2", newUnitSize.Width, newUnitSize.Height);
                    UpdateUnitSize(newUnitSize.Width, newUnitSize.Height);
                    SizeChanged();
                }
            }

            base.OnRelayout(tile);
        }

        /// <summary>
        /// No null check: a plugin must already exist when this is called.
        /// </summary>
        public void UpdateAttribute(string attribute)
        {
            rootViewPlugin.UpdateAttribute(attribute);
        }
        private void OnRootViewPluginSizeChanged(object sender, EventArgs e)
        {
            SizeChanged();
        }

        /// <summary>
        /// Relays the plugin's data to the wrapper's own ViewPluginEvent.
        /// </summary>
        private void OnRootViewPluginEvent(ViewPluginBase viewPlugin, string sendData)
        {
            ViewPluginEvent(sendData);
        }

        /// <summary>
        /// Like UpdateAttribute, this requires an existing plugin.
        /// </summary>
        public void UpdateViewPlugin(JObject obj)
        {
            rootViewPlugin.Update(obj);
        }

        /// <summary>
        /// Either creates the plugin or updates the existing one, then recomputes size, labels, the
        /// system-menu flag and focusability from the tile model. It does nothing once the view is
        /// disposed.
        /// </summary>
        private void UpdateViewPlugin(TileViewModel tile)
        {
            if (Disposed == true)
            {
                return;
            }

            if (rootViewPlugin == null)
            {
                CreateViewPlugin(tile);
                // A fresh plugin is sent the current dummy flag here because UpdateDummyResource
                // only sends a value when it changes.
                rootViewPlugin?.UpdateDummyResource(currentDummyResource);
            }
            else
            {
                // When the tile's height differs from the attribute's view height, the plugin's
                // ParentHeight is updated before the same Update call that the other branch makes.
                if (UnitSize.Height != Attribute.ViewHeight)
                {
                    FSLogger.InfoC("ViewHeight = %d1, ParentHeight = %d2", UnitSize.Height, Attribute.ViewHeight);
                    rootViewPlugin.ParentHeight = Attribute.ViewHeight;
                    vpManager.Update(rootViewPlugin, rootViewPlugin, tile.Tile.ViewPluginEntity, Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode);
                }
                else
                {
                    vpManager.Update(rootViewPlugin, rootViewPlugin, tile.Tile.ViewPluginEntity, Tizen.TV.Service.ViewPlugin.Page.CurrentState.PortraitMode);
                }
            }

            SetScaleState(rootViewPlugin?.NoScale ?? false);

            TileType = tile.Type;
            title = tile.CurrentElement?.Title;
            subtitle = tile.CurrentElement?.Subtitle;

            if (tile?.CurrentElement?.UiExtensionObject != null) //Mapping Extension Object
            {
                JsonMap uiExtensions = new JsonMap();

                if (uiExtensions.Parse(tile.CurrentElement.UiExtensionObject))
                {
                    // btnText is overwritten only when GetValueInt on the btn_text node gives a
                    // positive value; otherwise the previous label stays.
                    if (uiExtensions.GetValueInt(uiExtensions.GetNode("btn_text")) > 0)
                    {
                        btnText = uiExtensions.GetValueStr(uiExtensions.GetNode("btn_text"));
                    }
                }

                uiExtensions.Dispose();
            }

            // Stores the plugin on the model, or null if creation failed; GetMenuWidth reads it
            // from there.
            tile.ViewPlugObj = rootViewPlugin;

            if (rootViewPlugin != null)
            {
                /* unfocusedUnitsize */
                unfocusedSize = rootViewPlugin.UnfocusedUnitSize();
                // A zero dimension is treated as unknown, and the tile collapses to 0x0.
                if (unfocusedSize != null && unfocusedSize.Width != 0 && unfocusedSize.Height != 0)
                {
                    UpdateUnitSize(unfocusedSize.Width, unfocusedSize.Height);
                    SizeChanged();
                }
                else
                {
                    FSLogger.ErrorC("unfocusedSize is null !!!");
                    UpdateUnitSize(0, 0);
                }
            }

            // The loop breaks after its first item, so only the first menu entry's Visible
            // decides. For example, a hidden entry followed by a visible one leaves the flag
            // false.
            systemMenuExist = false;
            // check System menu exist
            if (tile.Type == "SettingPreview" || tile.Type == "SourcePreview")
            {
                List<MenuItemData> menuData = tile.CurrentElement?.MenuData;
                if (menuData != null && menuData.Count > 0)
                {
                    foreach (MenuItemData item in menuData)
                    {
                        if (item.Visible == true)
                        {
                            systemMenuExist = true;
                        }
                        break;
                    }
                }
            }
            // The indicator is refreshed only for a focused tile or under touch input.
            if (Focused || bIsCurrInputTouch)
            {
                UpdateIndicator();
            }

            // In NList mode the tile is never focusable. Otherwise it follows the plugin, and it
            // is not focusable when there is no plugin. The result is copied to the element's
            // TileFocusable.
            if (NListMode)
            {
                Focusable = false;
            }
            else
            {
                Focusable = rootViewPlugin?.Focusable ?? false;
            }

            if (tile.CurrentElement != null)
            {
                tile.CurrentElement.TileFocusable = Focusable;
            }

            UpdateBGColor(false);
        }

        /// <summary>
        /// Without a plugin this returns true, whereas UpdateViewPlugin sets Focusable to false in
        /// the same case.
        /// </summary>
        public override bool GetFocusable()
        {
            if (rootViewPlugin != null)
            {
                return rootViewPlugin.Focusable;
            }

            return true;
        }

        /// <summary>
        /// Skips UpdateLayout when the size has not changed.
        /// </summary>
        private void UpdateUnitSize(int width, int height)
        {
            if (UnitSize.Width == width && UnitSize.Height == height)
                return;

            UnitSize = new UnitSize(width, height);
            UpdateLayout();
        }

        /// <summary>
        /// showBG is not consulted; the background is set to transparent on every call.
        /// </summary>
        private void UpdateBGColor(bool showBG)
        {
            BackgroundColor = Tizen.NUI.Color.Transparent;
        }

        /// <summary>
        /// Placeholder sizing used when a tile has no type. An empty ID or no cached size gives a
        /// 16:9 box with integer division; for example, ViewHeight 270 gives 16*270/9 = 480 wide.
        /// </summary>
        private void ShowBG(TileViewModel tile)
        {
            UpdateBGColor(true);

            if (string.IsNullOrEmpty(tile.Tile.ID))
            {
                UpdateUnitSize(16 * Attribute.ViewHeight / 9, Attribute.ViewHeight);
            }
            else if (unfocusedSize != null)
            {
                UpdateUnitSize(unfocusedSize.Width, unfocusedSize.Height);
            }
            else
            {
                UpdateUnitSize(16 * Attribute.ViewHeight / 9, Attribute.ViewHeight);
            }
        }

        /// <summary>
        /// Reads the focused and unfocused icon names from the entity's UI JSON and passes them to
        /// ResourceManager.GetLocalPath; the returned paths are discarded.
        /// </summary>
        internal void CheckResource(TileViewModel tile)
        {
            if (rootViewPlugin != null && tile?.Tile?.ViewPluginEntity != null)
            {
                Entity entity = tile.Tile.ViewPluginEntity;
                if (entity?.CurrentElement?.UIJson != null)
                {
                    JsonMap map = new JsonMap();
                    map.Parse(entity.CurrentElement.UIJson);
                    string focuseIcon = map.GetValueStr(map.GetNode("focused_icon"));
                    string unfocuseIcon = map.GetValueStr(map.GetNode("unfocused_icon"));

                    ResourceManager.GetInstance().GetLocalPath(entity, focuseIcon, unfocuseIcon, out string _, out string _);
                    map.Dispose();
                }
            }
        }
        public void ScrollEvent(string scrollEvent)
        {
            if (rootViewPlugin != null)
            {
                // Only the two video-preview types, as recorded at the last bind, receive
                // {"scrollEvent":"true"} as an attribute update.
                if (!string.IsNullOrWhiteSpace(scrollEvent) && (type == "HomeVideoPreview" || type == "HomeVideoRecentPreview"))
                {
                    JsonMapPair mapPair = new JsonMapPair();
                    mapPair.Add("scrollEvent", "true");
                    rootViewPlugin.UpdateAttribute(mapPair.ToJsonString());
                    mapPair.Dispose();
                }
            }
        }

        public override void BindData(TileViewModel tile)
        {
            using (new CheckTime("CT:BindData"))
            {
                systemMenuExist = false;

                base.BindData(tile);
                // Computed before tileID, instanceID and type are overwritten, so it compares
                // against the previous binding.
                bool bNewViewPlugin = (tileID != tile.Tile.ClassID || instanceID != tile.Tile.InstanceID || type != tile.Type); //Used for determining whether or not to actually set the Viewplugin to focus.

                FSLogger.InfoC("[%s1][%s2][%s3][%s4]", tile.Tile.ClassID, tile.Tile.InstanceID, tile.Tile.ID, tile.Type);

                tvm = tile;

                // On projectors, the two preview types are dimmed to 0.65 opacity while in the
                // normal-pressed state.
                if (FSSystemProperty.IsProjector && (tvm?.Type == "SettingPreview" || tvm?.Type == "SourcePreview"))
                {
                    State?.ChangeStatePropertyValue(NormalPressed, "Opacity", 0.65f);
                    State?.ChangeStatePropertyValue(Normal, "Opacity", 1f);
                }



                tileID = tile.Tile.ClassID;
                instanceID = tile.Tile.InstanceID;






                // An empty type shows only a placeholder and returns before type is stored. Any
                // existing plugin is kept.
                if (string.IsNullOrEmpty(tile.Type))
                {
                    ShowBG(tile);
                    SizeChanged();
                    return;
                }

                currentDummyResource = true;

                // On a type change the focus line is hidden and the old plugin is destroyed
                // immediately, so the new one can be created right away.
                bool bNewType = type != tile.Type;
                if (bNewType == true)
                {
                    FSLogger.InfoC("Viewplugin Type is changed from %s1 to %s2! Focused: %s3", type, tile.Type, Focused ? "T" : "F");

                    if (rootViewPlugin != null)
                    {
                        rootViewPlugin.FocusLineVisible = false;
                    }

                    DestroyRootViewPlugin(false);
                    UpdateViewPlugin(tile);
                }
                else
                {
                    /* Removes focus from the viewplugin tile. */
                    if (Focused && bNewViewPlugin && rootViewPlugin != null)
                    {
                        FSLogger.InfoC("UnFocus to ViewPlugin %s1", title);
                        vpManager.SetFocus(rootViewPlugin, "none", true);
                    }

                    // Same type: the existing plugin is updated in place.
                    UpdateViewPlugin(tile);
                }

                // Recorded only after the update, so UpdateViewPlugin and ScrollEvent see the
                // previous type until this point.
                type = tile.Type;

                FSLogger.InfoC("Focused : [%s1], newViewPlugin [%s2]", Focused ? "true" : "false", bNewViewPlugin ? "true" : "false");

                /* Give focus to the viewplugin tile. */
                if (Focused && bNewViewPlugin && rootViewPlugin != null)
                {
                    // This pairs with the earlier "none" call: a focused tile whose binding
                    // changed ends up with its plugin in the "default" focus state.
                    FSLogger.InfoC("Focus to ViewPlugin %s1", title);
                    vpManager.SetFocus(rootViewPlugin, "default", true);
                }
            }
        }

        /// <summary>
        /// Returns a child named "button" only when a non-blank label was parsed and that child is
        /// a ButtonBase; otherwise it returns null.
        /// </summary>
        public View GetButton()
        {
            if (!string.IsNullOrWhiteSpace(btnText))
            {
                ButtonBase button = FindChildByName("button") as ButtonBase;
                if (button != null)
                {
                    return button;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true only when a plugin exists and has been given the selection.
        /// </summary>
        public override bool OnSelected(TileViewModel tile)
        {
            base.OnSelected(tile);

            if (rootViewPlugin != null)
            {
                vpManager.OnSelected(rootViewPlugin);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Class IDs containing "topbanner" are always forced to real resources. The plugin is told
        /// only when the value changes.
        /// </summary>
        public override void UpdateDummyResource(bool dummyResource)
        {
            if (!string.IsNullOrWhiteSpace(tileID) && tileID.Contains("topbanner"))
            {
                dummyResource = false;
            }

            if (currentDummyResource != dummyResource)
            {
                FSLogger.DebugC("[%s2] Use DummyResource [%s1]", dummyResource ? "T" : "F", title);
                currentDummyResource = dummyResource;

                rootViewPlugin?.UpdateDummyResource(currentDummyResource);
            }
        }

        /// <summary>
        /// The same flag is passed as both arguments of VisibilityChanged.
        /// </summary>
        public override void EntirelyVisibilityChanged(bool visiblity)
        {
            FSLogger.DebugC("%d1 %s1 %s2", ID, visiblity ? "T" : "F", title);
            rootViewPlugin?.VisibilityChanged(visiblity, visiblity);

            base.EntirelyVisibilityChanged(visiblity);
        }

        /// <summary>
        /// Static helper that reads the width from the plugin stored on the model. It returns 0
        /// when there is no plugin or no size.
        /// </summary>
        public static int GetMenuWidth(TileViewModel tile)
        {
            ViewPluginBase plugin = tile.ViewPlugObj as ViewPluginBase;
            if (plugin != null)
            {
                UnitSize unitSize = plugin.UnfocusedUnitSize();
                if (unitSize != null)
                {
                    FSLogger.DebugC("GetmenuWidth : %d1", unitSize.Width);
                    return unitSize.Width;
                }
            }

            return 0;
        }

        /// <summary>
        /// The plugin is set to "selected" when the tile loses focus through selection, and to
        /// "none" otherwise. Exceptions are logged so that unfocus handling still completes.
        /// </summary>
        public override void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            FSLogger.InfoC("Focused[%s1] - ID[%s2]", Focused ? "T" : "F", tvm?.Tile?.ID);
            FSLogger.DebugC(this.State?.CurrentState);
            base.OnUnfocused(tile, selected);

            if (bIsCurrInputTouch)
            {
                ShowIndicator(true);
            }

            if (rootViewPlugin != null)
            {
                try
                {
                    vpManager.SetFocus(rootViewPlugin, selected ? "selected" : "none", true);
                }
                catch (Exception ex)
                {
                    FSLogger.Error(ex);
                }
            }
            else
            {
                FSLogger.ErrorC("RootViewPlugin is null !!!");
            }
        }

        /// <summary>
        /// Base focus handling runs first, then the plugin is moved to its "default" focus state,
        /// with exceptions only logged.
        /// </summary>
        public override void OnFocused(TileViewModel tile, string tts = null)
        {
            base.OnFocused(tile, tts);
            if (rootViewPlugin != null)
            {
                try
                {
                    vpManager.SetFocus(rootViewPlugin, "default", true);
                }
                catch (Exception ex)
                {
                    FSLogger.Error(ex);
                }
            }
            else
            {
                FSLogger.ErrorC("RootViewPlugin is null !!!");
            }
        }

        /// <summary>
        /// Snake-case properties named like UI extension keys; show_menu_on_focus defaults to false
        /// and menu_width to 0.
        /// </summary>
        internal class ViewPluginWrapperExtension
        {
            public string btn_text { get; set; }
            public bool dim { get; set; }
            public bool show_menu_on_focus { get; set; } = false;
            public int menu_width { get; set; } = 0;
        }
    }
}
