/*
 * Exposes the UI JSON of a CoBA element as typed tile properties and supplies the base view and
 * view-model types that tiles are shown with. TileElement reads the JSON in three ways. Text and
 * image fields reparse it into one shared JsonMap under a lock on every read. Flags and numbers
 * come from a single System.Text.Json pass into UIData, cached after the first success. The
 * extension and content_detail objects are deserialized again on every read. TileViewModel pairs a
 * Tile with its TileElement and a version snapshot, TileView gives plugin views default focus and
 * select behaviour, and TileUtils builds debug strings only when a marker file exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Newtonsoft.Json.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// Class to read attributes of CoBA json element
    /// Available type list :
    ///  receiver_ad_square
    ///  receiver_ad_solid
    ///  ad_panel
    ///  app-icon-square
    ///  media
    ///  entity_viewplugin
    ///  entity_appgrid
    ///  entity_mediagrid
    ///  entity_launcherUi_runningTvApp
    ///  entity_newscast_change_app
    ///  entity_event_info
    ///  entity_event_info_bannerview
    ///  event_entity_single_graphic
    ///  event_entity_CoBA_so
    ///  event_entity_CoBA_view_so_header
    ///  event_entity_comm_ad_general_pill
    ///  group_panel
    ///  group_panel_loader
    ///  multi_entity_panel
    ///  recap_panel
    ///  page_panel
    ///  webviewTile
    /// </summary>
    public class TileElement
    {
        /// <summary>
        /// Stays true until DeserializeUIData succeeds. After that, every flag and number getter
        /// reuses uiData, so later changes to CurrentElement.UIJson are not seen by those getters.
        /// </summary>
        private bool NeedDeserialize { get; set; } = true;
        /// <summary>
        /// Cache filled by DeserializeUIData. It stays null while deserialization has not yet
        /// succeeded, and the getters then fall back to their ?? defaults.
        /// </summary>
        private UIData uiData = null;
        /// <summary>
        /// Shared parser for the text and image getters. Each getter parses UIJson into it and then
        /// looks up its node, so the Parse and GetNode pair must not be split by another getter's
        /// Parse.
        /// </summary>
        private JsonMap jm = new JsonMap(); 

        /// <summary>
        /// Raised by the image getters with the URLs that JsonParser.GetFullLocalPath reported
        /// through its callback. It is raised only when at least one URL was reported, and once per
        /// getter call.
        /// </summary>
        internal event Action<List<string>> NotifyUnloadedURL;

        /// <summary>
        /// Reads only the "extension" and "content_detail" keys. Because they are typed object,
        /// System.Text.Json stores them as JsonElement values, whose ToString gives the JSON text
        /// that the getters below return or reparse.
        /// </summary>
        private class UIExtension
        {
            public object extension { get; set; }
            public object content_detail { get; set; }
        }

        /// <summary>
        /// Property names must match the snake_case JSON keys, because System.Text.Json compares
        /// names case-sensitively by default. A key missing from the JSON keeps its initializer
        /// value. For example, JSON without "focusable" leaves focusable true and priority 0.
        /// </summary>
        private class UIData
        {
            public string type { get; set; }
            public bool item_separator { get; set; }
            public string select_loading_mode { get; set; }
            public string expire_time { get; set; }
            public bool fixed_position { get; set; }
            public bool default_focus { get; set; }
            public string bg_color { get; set; }
            public bool keep_view { get; set; } = false;
            public int group_gap { get; set; } = -1;
            public int priority { get; set; } = 0;
            public int select_loading_time { get; set; } = 0;
            public bool hides_expired_item { get; set; } = false;
            public bool focusable { get; set; } = true;
            public bool playable { get; set; } = false;
        }

        internal Element CurrentElement { get; set; } = null;
        /// <summary>
        /// Gives the raw "extension" JSON text. It returns "" when there is no element, no UIJson
        /// or no extension key, or when deserialization throws, in which case the exception is
        /// logged. Every read deserializes UIJson again.
        /// </summary>
        public string UiExtensionObject
        {
            get
            {
                try
                {
                    if (CurrentElement?.UIJson == null)
                    {
                        return "";
                    }

                    var uiData = JsonSerializer.Deserialize<UIExtension>(CurrentElement.UIJson);
                    if (uiData?.extension == null)
                    {
                        return "";
                    }

                    return uiData.extension.ToString();
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }

                return "";
            }
        }
        /// <summary>
        /// Gives the raw "content_detail" JSON text, with the same empty-string fallbacks and
        /// per-read deserialization as UiExtensionObject.
        /// </summary>
        public string ContentDetailObject
        {
            get
            {
                try
                {
                    if (CurrentElement?.UIJson == null)
                    {
                        return "";
                    }

                    var uiData = JsonSerializer.Deserialize<UIExtension>(CurrentElement.UIJson);
                    if (uiData?.content_detail == null)
                    {
                        return "";
                    }

                    return uiData.content_detail.ToString();
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }

                return "";
            }
        }
        /// <summary>
        /// Parses the extension text into a Newtonsoft JObject. It returns null when the value is
        /// missing or when parsing fails. Parsing fails, for instance, when the extension is an
        /// array or a plain string, and JObject.Parse then throws and the exception is logged. The
        /// empty setter makes assignments such as the one in Clear do nothing.
        /// </summary>
        public JObject UiExtension
        {
            get
            {
                try
                {
                    if (CurrentElement?.UIJson == null)
                    {
                        return null;
                    }

                    var uiData = JsonSerializer.Deserialize<UIExtension>(CurrentElement.UIJson);
                    if (uiData?.extension == null)
                    {
                        return null;
                    }

                    return JObject.Parse(uiData.extension.ToString());
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }

                return null;
            }
            set {}
        }
        /// <summary>
        /// Same as UiExtension, but for "content_detail": null when missing or when the value does
        /// not parse as a JSON object.
        /// </summary>
        public JObject ContentDetail
        {
            get
            {
                try
                {
                    if (CurrentElement?.UIJson == null)
                    {
                        return null;
                    }

                    var uiData = JsonSerializer.Deserialize<UIExtension>(CurrentElement.UIJson);
                    if (uiData?.content_detail == null)
                    {
                        return null;
                    }

                    return JObject.Parse(uiData.content_detail.ToString());
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }

                return null;
            }
            set {}
        }
        /// <summary>
        /// Unlike the other text getters, Title checks the result of Parse and returns string.Empty
        /// when parsing fails, instead of reading a node from the previous parse.
        /// </summary>
        public string Title 
        {
            get 
            {
                // Holding the lock across Parse, GetNode and GetValueStr keeps another getter from
                // reparsing the shared jm between these steps.
                lock (jm) if (jm == null || CurrentElement?.UIJson == null) {
                    return string.Empty;
                } else if (true == jm.Parse(CurrentElement.UIJson)) {
                    JsonMapNode node = (JsonMapNode)jm.GetNode("title");
                    return jm.GetValueStr(node);
                } else {
					return string.Empty;
				}
            }
            set {}
        }
        /// <summary>
        /// Reads "subtitle". The result of Parse is not checked, so a failed parse leaves the
        /// lookup to whatever jm last held.
        /// </summary>
        public string Subtitle
        {
            get 
            {
                lock (jm) if (jm == null || CurrentElement?.UIJson == null) {
                    return string.Empty;
                } else {
                    jm.Parse(CurrentElement.UIJson);
                    JsonMapNode node = (JsonMapNode)jm.GetNode("subtitle");
					return jm.GetValueStr(node);
				}
            }
            set {}
        }
        /// <summary>
        /// Reads "subtitle2" with the same parse-then-lookup pattern as Subtitle.
        /// </summary>
        public string Subtitle2
        {
            get 
            {
                lock (jm) if (jm == null || CurrentElement?.UIJson == null) {
                    return string.Empty;
                } else {
                    jm.Parse(CurrentElement.UIJson);
					JsonMapNode node = (JsonMapNode)jm.GetNode("subtitle2");
					return jm.GetValueStr(node);
				}
            }
            set {}
        }
        /// <summary>
        /// Reads "description" with the same parse-then-lookup pattern as Subtitle.
        /// </summary>
        public string Description
        {
            get 
            {
                lock (jm) if (jm == null || CurrentElement?.UIJson == null) {
                    return string.Empty;
                } else {
                    jm.Parse(CurrentElement.UIJson);
					JsonMapNode node = (JsonMapNode)jm.GetNode("description");
                    return jm.GetValueStr(node);
				}
            }
            set {}
        }
        /// <summary>
        /// Reads "unfocused_icon" and resolves it to a local path. With no element or no UIJson it
        /// returns null, not an empty string. NotifyUnloadedURL is invoked while the jm lock is
        /// still held, so handlers run inside that lock.
        /// </summary>
        public string UnfocusedIcon
        {
            get 
            {
                lock (jm) if (jm == null || CurrentElement?.UIJson == null) {
                    return null;
                } else {
                    jm.Parse(CurrentElement.UIJson);
                    JsonMapNode node = (JsonMapNode)jm.GetNode("unfocused_icon");
					var list = new List<string>();
					// The callback collects each URL that GetFullLocalPath reports, so all of them
					// are sent together in one list after the call.
					var iconPath = JsonParser.GetFullLocalPath(jm.GetValueStr(node), url => list.Add(url));

					if (list.Count > 0) {
						NotifyUnloadedURL?.Invoke(list);
					}

					return iconPath;
                }
            }
            set {}
        }
        /// <summary>
        /// Same as UnfocusedIcon, but reads the "focused_icon" key.
        /// </summary>
        public string FocusedIcon
        {
            get 
            {
                lock (jm) if (jm == null || CurrentElement?.UIJson == null) {
                    return null;
                } else {
                    jm.Parse(CurrentElement.UIJson);
                    JsonMapNode node = (JsonMapNode)jm.GetNode("focused_icon");
					var list = new List<string>();
					var iconPath = JsonParser.GetFullLocalPath(jm.GetValueStr(node), url => list.Add(url));

					if (list.Count > 0) {
						NotifyUnloadedURL?.Invoke(list);
					}

					return iconPath;
                }
            }
            set {}
        }
        /// <summary>
        /// Same as UnfocusedIcon, but reads the "unfocused_bg_icon" key.
        /// </summary>
        public string UnfocusedBackground
        {
            get 
            {
                lock (jm) if (jm == null || CurrentElement?.UIJson == null) {
                    return null;
                } else {
                    jm.Parse(CurrentElement.UIJson);
                    JsonMapNode node = (JsonMapNode)jm.GetNode("unfocused_bg_icon");
					var list = new List<string>();
					var iconPath = JsonParser.GetFullLocalPath(jm.GetValueStr(node), url => list.Add(url));

					if (list.Count > 0) {
						NotifyUnloadedURL?.Invoke(list);
					}

					return iconPath;
                }
            }
            set {}
        }
        /// <summary>
        /// Same as UnfocusedIcon, but reads the "focused_bg_icon" key.
        /// </summary>
        public string FocusedBackground
        {
            get 
            {
                lock (jm) if (jm == null || CurrentElement?.UIJson == null) {
                    return null;
                } else {
                    jm.Parse(CurrentElement.UIJson);
                    JsonMapNode node = (JsonMapNode)jm.GetNode("focused_bg_icon");
					var list = new List<string>();
					var iconPath = JsonParser.GetFullLocalPath(jm.GetValueStr(node), url => list.Add(url));

					if (list.Count > 0) {
						NotifyUnloadedURL?.Invoke(list);
					}

					return iconPath;
                }
            }
            set {}
        }
        /// <summary>
        /// Same as UnfocusedIcon, but reads the "title_icon" key.
        /// </summary>
        public string TitleIcon
        {
            get 
            {
                lock (jm) if (jm == null || CurrentElement?.UIJson == null) {
                    return null;
                } else {
                    jm.Parse(CurrentElement.UIJson);
                    JsonMapNode node = (JsonMapNode)jm.GetNode("title_icon");
					var list = new List<string>();
					var iconPath = JsonParser.GetFullLocalPath(jm.GetValueStr(node), url => list.Add(url));

					if (list.Count > 0) {
						NotifyUnloadedURL?.Invoke(list);
					}

					return iconPath;
				}
            }
            set {}
        }
        /// <summary>
        /// Reads the "type" value from the cached UIData without taking the jm lock. It returns
        /// null when there is no element or when deserialization has not succeeded.
        /// </summary>
        public string Type
        {
            get 
            {
                if (jm == null || CurrentElement?.UIJson == null) {
                    return null;
                } else {
					DeserializeUIData();
					return uiData?.type;
				}
            }
            set {}
        }
        public bool ItemSeparator
        {
            get
            {
                if (jm == null || CurrentElement?.UIJson == null) {
					return false;
				} else {
					DeserializeUIData();
					return uiData?.item_separator ?? false;
				}
            }
            set {}
        }
        public bool KeepView
        {
            get
            {
                if (jm == null || CurrentElement?.UIJson == null) {
					return false;
				} else {
					DeserializeUIData();
					return uiData?.keep_view ?? false;
				}
            }
            set {}
        }
        /// <summary>
        /// Gives -1 both when the key is absent, through the UIData default, and when there is no
        /// element or deserialization failed.
        /// </summary>
        public int GroupGap
        {
            get
            {
                if (jm == null || CurrentElement?.UIJson == null) {
					return -1;
				} else {
					DeserializeUIData();
					return uiData?.group_gap ?? -1;
				}
            }
            set {}
        }
        /// <summary>
        /// An absent key yields 0 from the UIData default. Only a missing element or a failed
        /// deserialization yields -1.
        /// </summary>
        public int Priority
        {
            get
            {
                if (jm == null || CurrentElement?.UIJson == null) {
					return -1;
				} else {
					DeserializeUIData();
					return uiData?.priority ?? -1;
				}
            }
            set {}
        }
        /// <summary>
        /// As with Priority, an absent key gives 0, while no element or a failed deserialization
        /// gives -1.
        /// </summary>
        public int OnSelectLoadingTime
        {
            get
            {
                if (jm == null || CurrentElement?.UIJson == null) {
					return -1;
				} else {
					DeserializeUIData();
					return uiData?.select_loading_time ?? -1;
				}
            }
            set {}
        }
        /// <summary>
        /// True unless select_loading_mode is exactly "invisible". For example, a missing key or
        /// "visible" gives true, and "invisible" gives false. With no element the getter returns
        /// false.
        /// </summary>
        public bool OnSelectLoadingVisible
		{
			get
			{
                if (jm == null || CurrentElement?.UIJson == null) {
					return false;
				} else {
					DeserializeUIData();
					return uiData?.select_loading_mode == "invisible" ? false : true;
				}
			}
			set {}
		}
		/// <summary>
		/// Returned as the raw string from the JSON; it is not parsed here.
		/// </summary>
		public string ExpireTime
        {
            get
            {
                if (jm == null || CurrentElement?.UIJson == null) {
                    return null;
                } else {
					DeserializeUIData();
					return uiData?.expire_time;
				}
            }
            set {}
        }
        public bool HidesExpiredItem
        {
            get
            {
                if (jm == null || CurrentElement?.UIJson == null) {
					return false;
				} else {
					DeserializeUIData();
					return uiData?.hides_expired_item ?? false;
				}
            }
            set {}
        }
        public bool FixedPosition
        {
            get
            {
                if (jm == null || CurrentElement?.UIJson == null) {
					return false;
				} else {
					DeserializeUIData();
					return uiData?.fixed_position ?? false;
				}
            }
            set {}
        }
        /// <summary>
        /// An absent "focusable" key gives true through the UIData default, but no UIJson or a
        /// failed deserialization gives false.
        /// </summary>
        public bool TileFocusable
        {
            get
            {
                if (jm == null || CurrentElement?.UIJson == null) {
					return false;
				} else {
					DeserializeUIData();
					return uiData?.focusable ?? false;
				}
            }
            set {}
        }

        public bool DefaultFocus {
            get
            {
                if (jm == null || CurrentElement?.UIJson == null) {
					return false;
				} else {
					DeserializeUIData();
					return uiData?.default_focus ?? false;
				}
            }
            set {}
        }
        public bool Playable {
            get
            {
                if (jm == null || CurrentElement?.UIJson == null) {
					return false;
				} else {
					DeserializeUIData();
					return uiData?.playable ?? false;
				}
            }
            set {}
        }
        public string BgColor {
            get
            {
                if (jm == null || CurrentElement?.UIJson == null) {
					return null;
				} else {
					DeserializeUIData();
					return uiData?.bg_color;
				}
            }
            set {}
        }

        /// <summary>
        /// Set by the constructors from Element.Focusable, defaulting to true. It is separate from
        /// TileFocusable, which is read from the UI JSON.
        /// </summary>
        public bool PageFocusable { get; set; } = true;
        /// <summary>
        /// Asks the ViewPluginManager singleton to verify the cached type. That type may be null
        /// when deserialization has not succeeded.
        /// </summary>
        public bool SupportVP
        {
            get
            {
                if (jm == null || CurrentElement?.UIJson == null) {
					return false;
				} else {
					DeserializeUIData();
                    return Singleton<ViewPluginManager>.GetInstance().Verification(uiData?.type);
				}
            }
            set {}
        }
        public List<string> UnloadedUrls { get; set; }
        /// <summary>
        /// Holds the index that FindIndex returned and the element count, for example (2, 5). The
        /// constructors fall back to (1, 1) when no position is found.
        /// </summary>
        public Tuple<int, int> IndexInAllElements { get; set; }
        public List<MenuItemData> MenuData { get; set; } = null;
        public bool ShowMenuOnFocus { get; set; }
        public bool JsonLoaded { get; private set; } = false;
        private string tooltipMsg = null;
        /// <summary>
        /// Computed on first read from the extension's "tooltip_msg" using a temporary JsonMap,
        /// which is disposed right after. A non-null result is cached in tooltipMsg until Clear
        /// resets it. A null result is recomputed on every read.
        /// </summary>
        public string TooltipMsg
        {
            get
            {
                if (tooltipMsg == null)
                {
                    var uiExtensionJMap = new JsonMap();
                    uiExtensionJMap.Parse(UiExtensionObject);
                    tooltipMsg = uiExtensionJMap.GetValueStr(uiExtensionJMap.GetNode("tooltip_msg"))??null;
                    uiExtensionJMap.Dispose();
                }
                return tooltipMsg;
            }
        }
        private bool? forcedFocus = null;
        /// <summary>
        /// Read once from the extension's "current_source" boolean, with false when it is absent.
        /// The result is cached in forcedFocus, and Clear does not reset that cache.
        /// </summary>
        public bool IsForcedFocus
        {
            get
            {
                if (!forcedFocus.HasValue)
                {
                    var uiExtensionJMap = new JsonMap();
                    uiExtensionJMap.Parse(UiExtensionObject);
                    forcedFocus = uiExtensionJMap.GetValueBool(uiExtensionJMap.GetNode("current_source"))??false;
                    uiExtensionJMap.Dispose();
                }
                return forcedFocus.Value;
            }
        }

        public bool FailtoDownImage { get; set; } = false;

        /// <summary>
        /// An element of no entity element (a placeholder's): no menu, the first of one.
        /// </summary>
        public TileElement()
        {
            this.MenuData = new List<MenuItemData>();
            IndexInAllElements = Tuple.Create(1, 1);
        }

        /// <summary>
        /// Copies only the menu items whose Visible is true. It then locates the element in
        /// entityElements by == to fill IndexInAllElements. For example, if FindIndex returns 2 in
        /// a list of 5, the value is (2, 5). An empty list, a null list or a missing element is
        /// logged and leads to the (1, 1) fallback.
        /// </summary>
        public TileElement(Element element, IReadOnlyList<Element> entityElements)
        {
            this.CurrentElement = element;
            this.MenuData = new List<MenuItemData>();
			if (element?.Menu != null)
			{
				foreach(var item in element.Menu)
				{
					if (item.Visible == true)
					{
						this.MenuData.Add(new MenuItemData(item));
					}
				}
			}

			this.PageFocusable = element?.Focusable ?? true;

            if (entityElements == null || entityElements.Count == 0)
            {
                FSLogger.ErrorC("Error: The entity has no elements, but has current element! element UIJson is %s1", element?.UIJson);
            }
            else
            {
                var elementsCount = entityElements.Count;
                var index = entityElements.FindIndex(e => e == element);
                if (index != -1)
                {
                    IndexInAllElements = Tuple.Create(index, elementsCount);
                }
                else
                {
                    FSLogger.ErrorC("Error: CurrentElement of Entity is not in Elements!");
                }
            }

            // Covers both logged error branches, so IndexInAllElements is never null after
            // construction.
            if (IndexInAllElements == null)
            {
                IndexInAllElements = Tuple.Create(1, 1);
            }
        }

        /// <summary>
        /// Same as the two-argument constructor, but each visible menu item also gets the parent
        /// ID, UID, BPID and a tag. Tags count only visible items, starting from 0: menu [visible,
        /// hidden, visible] gives tags 0 and 1. Any visible item dereferences element.Parent, so
        /// Parent must be set in that case.
        /// </summary>
        public TileElement(Element element, IReadOnlyList<Element> entityElements, string UID, string BPID)
        {
            this.CurrentElement = element;
            this.MenuData = new List<MenuItemData>();

            if (element?.Menu != null)
            {
                var itemTag = 0;
                foreach (var item in element.Menu)
                {
                    if (item.Visible == true)
                    {
                        this.MenuData.Add(new MenuItemData(item, element.Parent.ID, UID, BPID, itemTag++));
                    }
                }
            }
            this.PageFocusable = element?.Focusable ?? true;

            if (entityElements == null || entityElements.Count == 0)
            {
                FSLogger.ErrorC("Error: The entity has no elements, but has current element! element UIJson is %s1", element?.UIJson);
            }
            else
            {
                var elementsCount = entityElements.Count;
                var index = entityElements.FindIndex(e => e == element);
                if (index != -1)
                {
                    IndexInAllElements = Tuple.Create(index, elementsCount);
                }
                else
                {
                    FSLogger.ErrorC("Error: CurrentElement of Entity is not in Elements!");
                }
            }

            if (IndexInAllElements == null)
            {
                IndexInAllElements = Tuple.Create(1, 1);
            }
        }

        /// <summary>
        /// Most assignments here reach empty setters and change nothing. The effective resets are
        /// MenuData, UnloadedUrls, uiData, IndexInAllElements, tooltipMsg, the event handlers and
        /// CurrentElement. Once CurrentElement is null, every UI JSON getter takes its no-element
        /// branch and returns its fallback.
        /// </summary>
        public void Clear()
        {
            MenuData?.Clear();
            MenuData = null;
            UiExtension = null;
            ContentDetail = null;
            Title = null;
            TitleIcon = null;
            BgColor = null;
            Subtitle = null;
            Subtitle2 = null;
            Description = null;
            UnfocusedIcon = null;
            FocusedIcon = null;
            UnloadedUrls?.Clear();
            UnloadedUrls = null;
            UnfocusedBackground = null;
            FocusedBackground = null;
            uiData = null;
            Type = null;
            IndexInAllElements = null;
            tooltipMsg = null;
            NotifyUnloadedURL = null;
            CurrentElement = null;

            // The shared parser is disposed only after CurrentElement is cleared. From then on,
            // the text getters return before calling Parse.
            jm?.Dispose();
        }

        /// <summary>
        /// Deserializes UIJson into UIData at most once successfully. On failure it logs the JSON
        /// and the exception and leaves NeedDeserialize true, so the next getter retries, while
        /// uiData keeps its old value, which is null on a first failure. Callers must ensure that
        /// CurrentElement and UIJson are non-null.
        /// </summary>
        private void DeserializeUIData()
        {
            if (NeedDeserialize == false)
                return;

            try
            {
                uiData = JsonSerializer.Deserialize<UIData>(CurrentElement.UIJson);
                NeedDeserialize = false;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC(CurrentElement.UIJson);
                FSLogger.Exception(e);
            }
        }
    }

    /// <summary>
    /// Plain value holder; each argument defaults to 0.
    /// </summary>
    public class TileViewAttribute
    {
        public float FocusedScale { get; set; }
        public float SelectedScale { get; set; }
        public int ViewHeight { get; set; }

        public TileViewAttribute(float focusedScale = 0f, float selectedScale = 0f, int viewHeight = 0)
        {
            FocusedScale = focusedScale;
            SelectedScale = selectedScale;
            ViewHeight = viewHeight;
        }
    }

    /// <summary>
    /// Base class for plugin tile views built on a FLUX Card. Both constructors turn off the
    /// high-contrast stroke. The Focused flag is kept by OnFocused, OnUnfocused and ResetView, and
    /// overrides are expected to call the base methods so that this flag, the audio feedback and
    /// the indicator stay consistent.
    /// </summary>
    public abstract class TileView : FLUX.Component.Card
    {
        public object TileType { get; set; }
        protected bool Focused { get; private set; } = false;
        public TileViewAttribute Attribute { get; set; }
        public TileView(string presetName = null) : base(presetName)
        {
            this.HighContrastStrokeEnabled = false;
        }

        public TileView(string presetName, bool isUIPlateSharing) : base(presetName, isUIPlateSharing)
        {
            this.HighContrastStrokeEnabled = false;
        }

        /// <summary>
        /// plugin must use this function to setup the component
        ///
        /// </summary>
        /// <param name="child"></param>
        public void SetChild(Component child)
        {
            this.Add(child);
        }


        /// <summary>
        /// use to refresh the data of view.
        /// plugin must implements this function to set the UI data of view
        ///
        /// </summary>
        /// <param name="data"> UI data of list item</param>
        public virtual void BindData(TileViewModel data)
        {
            //Default Do nothing
        }

        public virtual void EntirelyVisibilityChanged(bool isEntirely)
        {
            //Default do nothing
        }

        /// <summary>
        /// use to clear the view
        /// plugin must implements this function to restore to the default UI.
        /// </summary>
        public virtual void UnbindData()
        {
            // Restores unit scale, then runs the unfocus path with a null tile, so HideIndicator
            // is called with withAni false.
            base.Scale = new Vector3(1, 1, 1);
            OnUnfocused(null);
        }
        public virtual void ShowInfoIconAnimation()
        {
            //Default do nothing
        }

        protected virtual void ShowIndicator(bool withAni)
        {
            // Default do nothing
        }

        protected virtual void HideIndicator(bool withAni)
        {
            // Default do nothing
        }

        /// <summary>
        /// system use to configure the tile come form where.
        /// plugin can save the bridge or connect to any signal to receive events,
        /// for want to know the event come form where
        ///
        /// use bridge.OnBubbled() can receive the event which source come form this view.
        /// default do not attach to bridge
        /// note: when UnbindData, plugin must unsubscribe any signal registed here for recveive event.
        /// </summary>
        /// <param name="bridge">the channel to reveive event</param>
        public virtual void AttachToBridge(BindableBridge bridge)
        {
            //Default do nothing
        }

        /// <summary>
        /// Clears TileType before disposing this view.
        /// </summary>
        public virtual void DisposeItem()
        {
            TileType = null;
            this.Dispose();
        }

        /// <summary>
        /// plugin can do the position or size action to the view in this function
        /// note: it may call multi times
        /// </summary>
        /// <param name="tile"></param>
        public virtual void OnRelayout(TileViewModel tile)
        {
            // Default do nothing
        }

        /// <summary>
        /// default is play Select audio and highlight the background color
        /// OverWrite must call base.OnSelected()
        /// </summary>
        /// <param name="tile">the context of selected view</param>
        /// <returns>return true means event happens on this view</returns>
        public virtual bool OnSelected(TileViewModel tile)
        {
            // Plays the Select audio pattern asynchronously. Returning true reports that the event
            // was handled by this view.
            Singleton<AudioFeedback>.GetInstance().PlayAsync(AudioFeedback.Pattern.Select);
            return true;
        }

        /// <summary>
        /// plugin can play an announcement when focused
        /// but the default has been is play navlation music
        /// the pops up should show when into focus
        /// over write must call base.OnFocused()
        /// </summary>
        /// <param name="tile">the context of selected view</param>
        /// <param name="tts"> the announcement of the view to be play</param>
        public virtual void OnFocused(TileViewModel tile, string tts = null)
        {
            // Marks the view focused, plays the navigation sound and passes tts to TtsPlayer,
            // which may be null. The indicator is shown only when the remote-key input device
            // check passes, and it is animated only when a tile is given.
            Focused = true;
            Singleton<AudioFeedback>.GetInstance().PlayAsync(AudioFeedback.Pattern.MoveNavigation);

            TtsPlayer.Play(tts, TtsPlayer.ContentPosition.Total);
            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                ShowIndicator(tile != null);
            }
        }

        /// <summary>
        /// plugin should hide the mask or hide the attribute here
        /// OverWrite must call base.OnUnfocused()
        /// </summary>
        public virtual void OnUnfocused(TileViewModel tile, bool selected = false)
        {
            // Clears Focused and hides the indicator, animating only when a tile is given.
            Focused = false;
            HideIndicator(tile != null);
        }

        /// <summary>
        /// return the View to show as a Popup
        ///
        /// </summary>
        /// <returns>the view will to show, default return this</returns>
        public virtual Component GetRemindView()
        {
            return this;
        }

        /// <summary>
        /// system call this function to restore View
        ///
        /// </summary>
        public virtual void ResetView()
        {
            // Resets Focused and Selected directly, without calling OnUnfocused, so HideIndicator
            // does not run. It then drops focus and refreshes the layout.
            Focused = false;
            base.Selected = false;
            this.KillFocus();
            this.UpdateLayout();
        }

        /// <summary>
        /// Returns the first string that is neither null nor empty, or null if there is none or no
        /// arguments are given. For example, (null, "", "a", "b") gives "a". A whitespace-only
        /// string counts as non-empty.
        /// </summary>
        static protected string FirstNonEmpty(params string[] str)
        {
            foreach (string s in str)
            {
                if (s != null && s != string.Empty)
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first non-null size, or null when every argument is null or none is given.
        /// </summary>
        static protected Size2D FirstNonEmpty(params Size2D[] size)
        {
            foreach (Size2D s in size)
            {
                if (s != null)
                {
                    return s;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Wraps a Tile for the view layer, keeping its TileElement, its type and a version snapshot
    /// for change detection.
    /// </summary>
    public class TileViewModel
    {
        /// <summary>
        /// Captured once in the constructor. If the Tile's Version changes later, this model keeps
        /// the old value, so HasSameVersion against a model built afterwards for the same Tile
        /// returns false.
        /// </summary>
        private long tileVersion;
        public TileElement CurrentElement { get; }
        public Tile Tile { get; private set; }
        /// <summary>
        /// Tile的类型
        ///  receiver_ad_square
        ///  receiver_ad_solid
        ///  ad_panel
        ///  app-icon-square
        ///  media
        ///  entity_viewplugin
        ///  entity_appgrid
        ///  entity_mediagrid
        ///  entity_launcherUi_runningTvApp
        ///  entity_newscast_change_app
        ///  entity_event_info
        ///  entity_event_info_bannerview
        ///  event_entity_single_graphic
        ///  event_entity_CoBA_so
        ///  event_entity_CoBA_view_so_header
        ///  event_entity_comm_ad_general_pill
        ///  group_panel
        ///  group_panel_loader
        ///  multi_entity_panel
        ///  recap_panel
        ///  page_panel
        ///  webviewTile
        /// </summary>
        public string Type { get; protected set; }
        public object TileViewType { get; set; } = null;
        public object ViewPlugObj { get; set; } = null;
        public bool StateFocused { get; set; } = false;
        /// <summary>
        /// A null tile is accepted: the version becomes 0, and Type and CurrentElement stay null.
        /// </summary>
        public TileViewModel(Tile tile)
        {
            this.Tile = tile;
            this.tileVersion = tile?.Version ?? 0;
            this.Type = tile?.CurrentElement?.Type;
            this.CurrentElement = tile?.CurrentElement;
        }

        public override string ToString()
        {
            // Gives the tile ID, or "null" when there is no tile. The Describe helpers use this to
            // print lists.
            return this.Tile?.ID ?? "null";
        }


        /// <summary>
        /// judge the tile is same by reference
        /// </summary>
        /// <param name="that">another</param>
        /// <returns>true means same</returns>
        public virtual bool SameTile(TileViewModel that)
        {
            // Compares the wrapped tiles with ==. The argument must not be null, because that.Tile
            // is dereferenced.
            return this.Tile == that.Tile;
        }

        /// <summary>
        /// judge the tile is same by reference and the version of tile is save
        /// </summary>
        /// <param name="that">another</param>
        /// <returns>true means same</returns>
        public virtual bool HasSameVersion(TileViewModel that)
        {
            // True only when the same Tile is wrapped and both models captured the same version.
            return this.Tile == that.Tile && this.tileVersion == that.tileVersion;
        }

        public bool HasMenuItem()
        {
            // A null element or null MenuData, as left by Clear, makes the lifted comparison
            // false.
            return CurrentElement?.MenuData?.Count > 0;
        }

        /// <summary>
        /// Returns a one-item list holding the wrapped Tile, which may be null.
        /// </summary>
        public virtual List<Tile> GetTiles()
        {
            return new List<Tile>() { Tile };
        }
    }

    /// <summary>
    /// Builds list descriptions for logging. Every method returns null unless debug mode is on, so
    /// callers must accept a null string.
    /// </summary>
    public static class TileUtils
    {
        /// <summary>
        /// Checks once whether a fixed marker file exists and caches the answer in debugging.
        /// Creating or removing the file later has no effect for the rest of the process.
        /// </summary>
        private static bool ForDebug
        {
            get
            {
                if (debugging == null)
                {
                    if (global::System.IO.File.Exists("/home/owner/share/filelog"))
                    {
                        debugging = true;
                    }
                    else
                    {
                        debugging = false;
                    }
                }

                return (bool)debugging;
            }
        }
        private static bool? debugging = null;

        public static string Describe(this IReadOnlyList<IReadOnlyList<TileViewModel>> list)
        {
            // Joins the per-row descriptions with "/". For example, rows [t1, t2] and [t3] give
            // "[t1|t2]/[t3]".
            return ForDebug ? string.Join("/", list.Select(sublist => sublist.Describe())) : null;
        }

        public static string Describe(this List<TileViewModel> list, int from, int count)
        {
            // Describes only the window from..from+count-1. For example, from 1 and count 2 over
            // [a, b, c, d] give "... |b|c| ...". GetRange throws when the range falls outside the
            // list.
            return ForDebug ? "... |" + string.Join("|", list.GetRange(from, count).Select(t => t?.ToString())) + "| ..." : null;
        }

        public static string Describe(this IReadOnlyList<TileViewModel> list)
        {
            // Null entries print as empty segments, for example "[a||c]".
            return ForDebug ? "[" + string.Join("|", list.Select(t => t?.ToString())) + "]" : null;
        }

        public static string Describe(this IReadOnlyList<Tile> list)
        {
            // Prints tile IDs rather than view models; a null tile gives an empty segment.
            return ForDebug ? "[" + string.Join("|", list.Select(t => t?.ID)) + "]" : null;
        }
    }
}
