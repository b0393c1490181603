/*
 * Builds the portrait channel-list screen on the MainCHListPortrait base and exposes its category,
 * favorite and channel lists and its edit, antenna and sort buttons through IChannelListLayout.
 * The constructor binds these to named children, sets up list templates, the PIG video canvas and
 * TTS callbacks. Callers then switch between SetNoChannelsView and SetChannelsView, rebuild the
 * antenna row with SetAntennaLayout, and drive the PIG preview with ShowPIG and HidePIG. ShowPIG
 * subscribes to the shown ChannelItemData so name or title changes redraw the preview, and HidePIG
 * drops that subscription. The floating Create methods record each new component's Name per view
 * type so the Get methods can find it again by name.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Broadcast.TVWindowControl;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.NUI.VideoWindowControl;
using Tizen.TV.Prism.CHANNEL;
using Tizen.TV.App.ChannelList.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Tizen.TV.App.ChannelList.ChannelList
{
    public class PortraitChannelListLayout : MainCHListPortrait, IChannelListLayout
    {
        /// <summary>
        /// These properties are bound in the constructor to named children of the base layout; only
        /// AntennaLayout, AntennaButton and SortButton are reassigned later, by SetAntennaLayout.
        /// </summary>
        public RootLayout RootLayout { get; }
        public Layout CategoryFrame { get; }
        public TextBox CategoryHeader { get; }
        public ListBase CategoryList { get; }
        public Layout FavoriteFrame { get; }
        public TextBox FavoriteHeader { get; }
        public ListBase FavoriteList { get; }
        public ListBase ChannelList { get; }
        public ButtonBasicText EditButton { get; }
        public Layout AntennaLayout { get; private set; }
        public ButtonDropDown AntennaButton { get; private set; }
        public ButtonBasicIcon SortButton { get; private set; }
        /// <summary>
        /// Created on demand by CreateNoChannelView and disposed by SetChannelsView or CallDispose;
        /// IsNoChannelLayout treats non-null as the panel being present.
        /// </summary>
        private Component_L_Frame_681B901D noChannelView = null;
        /// <summary>
        /// Created once in the constructor and shared by every PIG layout: ShowPIG attaches it as
        /// the media component's main content, HidePIG detaches it, and only CallDispose disposes
        /// it.
        /// </summary>
        private VideoCanvasView videoCanvasView = null;
        /// <summary>
        /// Recorded and logged by SetAntennaLayout; the layout chosen there follows the variant
        /// argument.
        /// </summary>
        private AntennaLayoutVariant currentAntennaLayoutVariant = AntennaLayoutVariant.AntennaAndSort;
        /// <summary>
        /// Current PIG preview layout, replaced by SetPIGVariant when the lock variant changes.
        /// </summary>
        private IPIGInfoLayout pigLayout = null;
        /// <summary>
        /// The variant pigLayout was built for; it starts as Unlocked, but the first build still
        /// happens because pigLayout is null then.
        /// </summary>
        private LockVariant currentVariant = LockVariant.Unlocked;
        /// <summary>
        /// The one item whose PropertyChanged is subscribed; ShowPIG swaps it and HidePIG clears
        /// it.
        /// </summary>
        private ChannelItemData channelData = null;
        private LayoutManager layoutManager = null;
        /// <summary>
        /// Map each view type to the Name of the component last created for it, so it can be found
        /// again under a parent with FindChildByName.
        /// </summary>
        private Dictionary<CLViewType, string> floatingTextBoxClassName = new Dictionary<CLViewType, string>();
        private Dictionary<CLViewType, string> floatingCheckBoxClassName = new Dictionary<CLViewType, string>(); //Channel, Program
        /// <summary>
        /// Keyed by view type plus the circle flag, so square and circle shadows of the same view
        /// type keep separate names.
        /// </summary>
        private Dictionary<Tuple<CLViewType, bool>, string> floatingShadowClassName = new Dictionary<Tuple<CLViewType, bool>, string>(); //view type, circle or not

        public PortraitChannelListLayout(Layer layer, LayoutManager layoutManager)
            : base(layer)
        {
            Logger.Performance("[BEGIN] PortraitChannelListLayout");
            Logger.Debug($"layer={layer}");

            // The hint set to "1" here is set back to "0" in CallDispose, so the two calls must
            // stay paired.
            Window.Instance.AddAuxiliaryHint("wm.tvs.win.use.tvs", "1");

            RootLayout = mMainCHListPortrait;

            CategoryFrame = _componentL_Frame_B827080E;
            CategoryHeader = _componentC_TextBoxSingleLine_01_FC7E6EC5;
            CategoryList = _componentP_ListV_01_72399775;
            // The selector picks a single-line or double-line tile template per category item.
            CategoryList.ItemTemplate = new CategoryDataTemplateSelector()
            {
                SingleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_A7CEACA6"] as Tizen.NUI.Binding.DataTemplate,
                DoubleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileDoubleLine_04_71721FFF"] as Tizen.NUI.Binding.DataTemplate
            };

            FavoriteFrame = _componentL_Frame_3C291645;
            FavoriteHeader = _componentC_TextBoxSingleLine_01_12E51667;
            FavoriteList = _componentP_ListV_01_0FEBCB63;
            // Both selector entries use the same resource, so every favorite tile renders with the
            // single-line template.
            FavoriteList.ItemTemplate = new CategoryDataTemplateSelector()
            {
                SingleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_035C0836"] as Tizen.NUI.Binding.DataTemplate,
                DoubleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_035C0836"] as Tizen.NUI.Binding.DataTemplate
            };

            ChannelList = Layout_10._componentP_ListV_01_AB6B26F1;
            ChannelList.PageScrollRecycleEnabled = true;

            // Initial binding only; SetAntennaLayout replaces AntennaLayout with whichever antenna
            // row it builds, or null.
            AntennaLayout = Layout_8;

            EditButton = _componentC_ButtonBasicText_01_E5626FF4;
            Layout_6.Hide();

            this.layoutManager = layoutManager;

            Logger.Performance("[BEGIN] Create PIG");
            // The window-control player is cast to IVideoWindowControl and handed to the canvas
            // once; each later PIG layout reuses this canvas.
            TVWindowControlAPI tvPlayer = new TVWindowControlAPI();
            videoCanvasView = new VideoCanvasView();
            Logger.Performance("SetPlayer");
            videoCanvasView.SetPlayer((IVideoWindowControl)tvPlayer);
            Logger.Performance("[END] Create PIG");

            // Callbacks are keyed by component name; the last three names match the tile templates
            // given to the category and favorite lists above, and the first two use the
            // channel-item callback.
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_AABFBE5C", TTSLogic.ChannelItemTTSCallback);
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileDoubleLine_02_769373F3", TTSLogic.ChannelItemTTSCallback);
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_A7CEACA6", TTSLogic.CategoryItemTTSCallback);
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileDoubleLine_04_71721FFF", TTSLogic.CategoryItemTTSCallback);
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_035C0836", TTSLogic.CategoryItemTTSCallback);

            Logger.Debug($"RootLayout={RootLayout}");
            Logger.Debug($"CategoryList={CategoryList}");
            Logger.Debug($"FavoriteList={FavoriteList}");
            Logger.Debug($"ChannelList={ChannelList}");
            Logger.Debug($"EditButton={EditButton}");
            Logger.Performance("[END] PortraitChannelListLayout");
        }

        public void CallDispose()
        {
            Logger.Debug("");
            // HidePIG runs first so the media component drops its reference to the canvas and the
            // data subscription ends before the canvas is disposed.
            HidePIG();
            pigLayout = null;
            if(videoCanvasView != null)
            {
                videoCanvasView.Dispose();
                videoCanvasView = null;
            }
            if(noChannelView != null)
            {
                noChannelView.Dispose();
                noChannelView = null;
            }
            // Resets the window hint set in the constructor before the base layout is disposed.
            Window.Instance.AddAuxiliaryHint("wm.tvs.win.use.tvs", "0");
            base.Dispose();
        }

        /// <summary>
        /// Shows or hides the whole root layout; no other state changes.
        /// </summary>
        public void SetVisibility(bool visible)
        {
            Logger.Debug($"visible={visible}");
            if (!visible)
            {
                RootLayout.Hide();
            }
            else
            {
                RootLayout.Show();
            }
        }

        /// <summary>
        /// Builds the panel only once; later calls reuse the existing one until SetChannelsView or
        /// CallDispose disposes it.
        /// </summary>
        private void CreateNoChannelView()
        {
            Logger.Debug("");
            if(noChannelView == null)
            {
                noChannelView = new Component_L_Frame_681B901D();

                // When the TVSUtil tunerless check returns true, ImageBox_3 is hidden and a
                // replacement image box is added under the same parent.
                if(TVSUtil.IsTaiwanTunerlessProduct())
                {
                    Logger.Debug("tunerless");
                    noChannelView.ImageBox_3.Hide();

                    var imageBox = new Component_C_ImageBox_01_EABD8BCD();
                    noChannelView.ImageBox_3.GetParent().Add(imageBox);
                }
            }
        }

        /// <summary>
        /// Removes the channel list from the root layout's children and places the no-channel panel
        /// into the list frame instead.
        /// </summary>
        public void SetNoChannelsView()
        {
            Logger.Debug("-- start");
            RootLayout.Children.Remove(ChannelList);
            CreateNoChannelView();
            _mainList2L_Frame_D2CB315D.Add(noChannelView);
            Logger.Debug("-- end");
        }

        /// <summary>
        /// Does nothing unless the panel exists; otherwise it puts the channel list back into the
        /// list frame and disposes the panel, after which IsNoChannelLayout returns false.
        /// </summary>
        public void SetChannelsView()
        {
            Logger.Debug("-- start");
            if(noChannelView != null)
            {
                Logger.Debug("removing");
                RootLayout.Children.Remove(noChannelView);
                _mainList2L_Frame_D2CB315D.Add(ChannelList);

                Logger.Debug("disposing noChannelView");
                noChannelView.Dispose();
                noChannelView = null;
            }
            Logger.Debug("-- end");
        }

        /// <summary>
        /// Get No Channel Layout UI Data Structure.
        /// </summary>
        /// <returns>Return the NoChannelLayout Structure.</returns>
        public NoChannelLayout GetNoChannelLayout()
        {
            Logger.Debug("");
            // Ensures the panel exists so the returned text box and buttons are live components;
            // attaching the panel to the screen is left to SetNoChannelsView.
            CreateNoChannelView();

            NoChannelLayout noChannelLayout = new NoChannelLayout
            {
                TextBox = noChannelView._componentC_TextBoxMultiLine_01_8486CCC4,
                ScanButton = noChannelView._componentC_ButtonBasicText_01_C92E41BC,
                CancelButton = noChannelView._componentC_ButtonBasicText_01_AAE0D5F0
            };
            // Each call returns a new NoChannelLayout and registers its callbacks again.
            noChannelLayout.AddCallbacks();
            return noChannelLayout;
        }

        /// <summary>
        /// Get NoChannel Layout display status.
        /// </summary>
        /// <return>Is No channel layout display or not.</return>
        public bool IsNoChannelLayout()
        {
            Logger.Debug($"noChannelView !=? null -> {noChannelView != null} ");
            return (noChannelView != null);
        }

        /// <summary>
        /// Returns the option-list component for the variant together with the TTS text for its
        /// first entry.
        /// </summary>
        public (ListOption, string) GetListOption(ListOptionVariant variant, ComponentBase parent)
        {
            ListOption listOption = null;
            switch (variant)
            {
                case ListOptionVariant.Antenna:
                case ListOptionVariant.Genre:
                    listOption = new Component_P_ListOption_02_D89ADECE();
                    // Antenna and genre option lists are placed at unit position (2, 0); sort option lists
                    // keep their default position.
                    listOption.UnitPosition = new UnitPosition(2, 0);
                    break;
               case ListOptionVariant.Sort:
                    listOption = new Component_P_ListOption_02_2CB4FB58();
                    break;
                default:
                    Logger.Error($"Not valid variant={variant}");
                    break;
            }
            // Adjusts the option list's position relative to the parent component after any preset
            // unit position is applied.
            Utils.UpdateListOptionPosition(parent, listOption);
            return (listOption, TTSLogic.GetFirstEntryTTS(variant));
        }

        public void SetAntennaLayout(AntennaLayoutVariant variant)
        {
            Logger.Debug($"variant={variant} AntennaLayout={AntennaLayout}");

            // The antenna row is built inside this frame, which sits in the
            // _componentL_FlexV_E73FA9B7 container.
            Layout parent = _componentL_Frame_CD78111B;

            if (currentAntennaLayoutVariant != variant)
            {
                Logger.Debug($"Changing from {currentAntennaLayoutVariant} to {variant}");
                currentAntennaLayoutVariant = variant;
            }

            switch (variant)
            {
                case AntennaLayoutVariant.AntennaAndSort:
                    // GetChildOrCreate reuses a child of this type already in the frame or creates
                    // one, so repeated calls keep a single row.
                    var AntennaAndSort = Utils.GetChildOrCreate<Component_L_Frame_3E6472E8Ex>(parent);
                    AntennaLayout = AntennaAndSort;
                    AntennaButton = AntennaAndSort._componentC_ButtonDropdown_01_05B26D1A;
                    SortButton = AntennaAndSort._componentC_ButtonBasicIcon_01_BF5C0245;
                    // TTS callbacks are registered by the button names of the chosen row; the
                    // antenna-only row has no sort button, so SortButton is null.
                    TTSManager.Instance.AddTTSCallback("_componentC_ButtonDropdown_01_05B26D1A", TTSLogic.AntennaButtonCallback);
                    TTSManager.Instance.AddTTSCallback("_componentC_ButtonBasicIcon_01_BF5C0245", TTSLogic.SortButtonCallback);
                    break;
                case AntennaLayoutVariant.AntennaOnly:
                    var AntennaOnly = Utils.GetChildOrCreate<Component_L_Frame_A9260F27Ex>(parent);
                    AntennaLayout = AntennaOnly;
                    AntennaButton = AntennaOnly._componentC_ButtonDropdown_01_108D1107;
                    SortButton = null;
                    TTSManager.Instance.AddTTSCallback("_componentC_ButtonDropdown_01_108D1107", TTSLogic.AntennaButtonCallback);
                    break;
                // With no antenna row, the buttons are cleared and the whole frame is removed from
                // the flex container so it takes no space.
                case AntennaLayoutVariant.None:
                default:
                    AntennaButton = null;
                    SortButton = null;
                    AntennaLayout = null;
                    _componentL_FlexV_E73FA9B7.Remove(_componentL_Frame_CD78111B);
                    break;
            }
            // Recomputes the flex container so adding, replacing or removing the frame takes
            // effect.
            _componentL_FlexV_E73FA9B7.UpdateLayout();

            // Any antenna button that was bound starts with empty text.
            if (AntennaButton != null)
            {
                AntennaButton.Text = "";
            }
        }

        private void SetPIGVariant(LockVariant variant, string title)
        {
            // Rebuilding is skipped only when the lock variant is unchanged and a layout already
            // exists, so the first call always builds one even for LockVariant.Unlocked.
            if (currentVariant == variant && pigLayout != null)
                return;

            // Hides the old layout first so the canvas is detached from its media component before
            // a new layout is built.
            if(pigLayout != null)
            {
                HidePIG();
            }

            Logger.Debug($"create PIG, pigLayout={pigLayout}");
            // Unlocked and any unlisted value get the program layout; Locked and Insecure share
            // the locked layout and differ only in the icon set below.
            switch (variant)
            {
                case LockVariant.Unlocked:
                default:
                    pigLayout = new PIGInfoPortraitProgramLayout();
                    break;
                case LockVariant.Locked:
                case LockVariant.Insecure:
                    pigLayout = new PIGInfoPortraitLockedLayout();
                    break;
            }
            // The new preview layout is placed inside the _layout11L_FlexH_1B7462C7 container.
            pigLayout.SetLayout(_layout11L_FlexH_1B7462C7);

            // Only layouts that expose a lock icon get one; Unlocked leaves the icon as it is.
            if (pigLayout.LockIcon != null)
            {
                switch (variant)
                {
                    case LockVariant.Locked:
                        pigLayout.LockIcon.ResourceUrl = CLResourceUtility.GetCommonIcons(CLResourceUtility.Resources.IconLock);
                        break;
                    case LockVariant.Insecure:
                        pigLayout.LockIcon.ResourceUrl = CLResourceUtility.GetCommonIcons(CLResourceUtility.Resources.IconInsecureChannel);
                        break;
                    case LockVariant.Unlocked:
                        break;
                }
            }

            // The media component is made unfocusable and its child named ThumbnailImage, if
            // found, is hidden.
            var mediaComponent = pigLayout.MediaComponent;
            if(mediaComponent != null)
            {
                mediaComponent.Focusable = false;
                var thumbnail = mediaComponent.FindChildByName("ThumbnailImage");
                thumbnail?.Hide();
            }

            Logger.Debug($"variant change: {currentVariant} -> {variant}");
            // Recorded last, so the early return above only fires for a layout that was fully
            // built.
            currentVariant = variant;
        }

        public void ShowPIG(LockVariant variant, ChannelItemData data)
        {
            // Null data hides the preview and ends any subscription instead of showing an empty
            // one.
            if(data == null)
            {
                Logger.Debug("data null");
                HidePIG();
                return;
            }

            Logger.Info($"chNum:{data.ChannelNumber}, chName:{data.ChannelName}, progName:{data.Title}");
            SetPIGVariant(variant, data.Title);

            // Subscribes only when the item changes, so ShowPIG can be called repeatedly for the
            // same item without stacking handlers.
            if (channelData != data)
            {
                if (channelData != null)
                {
                    channelData.PropertyChanged -= ChannelItemPropertyChanged;
                }
                channelData = data;
                channelData.PropertyChanged += ChannelItemPropertyChanged;
            }

            var mediaComponent = pigLayout.MediaComponent;
            // The canvas is attached only when no main content is set, so repeated ShowPIG calls
            // do not restart the video content; HidePIG clears it so the next show attaches again.
            if (mediaComponent != null && mediaComponent.MainContentView == null)
            {
                mediaComponent.MainContentView = videoCanvasView;
                mediaComponent.ShowMainContent();
                Logger.Debug("ShowMainContent");
            }

            pigLayout.GetLayout().Show();

            // Sends EnableMouseDataSpy with false each time the preview is shown.
            EventManager.Instance.SendEvent(Event.EnableMouseDataSpy, false);
        }

        /// <summary>
        /// Shows the channel number as floating text on the tile through the layout manager;
        /// HideDefaultIcon passes false and null for the same tile to remove it.
        /// </summary>
        private void CreateDefaultIcon(Tizen.TV.FLUX.Component.Component tile, string channelNumber)
        {
            Logger.Debug($"Adding floatingTextArea {channelNumber}");
            layoutManager.SetFloatingChannelNumber(CLViewType.MainLayoutCategory /* Reuse setting of Favorites */, tile, true, channelNumber);
        }

        private void HideDefaultIcon(Tizen.TV.FLUX.Component.Component tile)
        {
            Logger.Debug("");
            layoutManager.SetFloatingChannelNumber(CLViewType.MainLayoutCategory /* Reuse setting of Favorites */, tile, false, null);
        }

        /// <summary>
        /// Every step checks for null, so this can be called when no preview or data exists, as
        /// CallDispose and SetPIGVariant do.
        /// </summary>
        public void HidePIG()
        {
            Logger.Debug("");
            if(pigLayout != null)
            {
                var mediaComponent = pigLayout.MediaComponent;
                if(mediaComponent != null)
                {
                    mediaComponent.HideMainContent();
                    Logger.Debug("HideMainContent");
                    mediaComponent.MainContentView = null;
                }

                pigLayout.GetLayout().Hide();
            }

            // Without this unsubscribe, a later name or title change would call ShowPIG again and
            // reopen the hidden preview.
            if (channelData != null)
            {
                channelData.PropertyChanged -= ChannelItemPropertyChanged;
                channelData = null;
            }
        }

        /// <summary>
        /// Only ChannelName or Title changes redraw; ShowPIG reruns with the current variant, so
        /// SetPIGVariant returns early and only the data and visibility steps repeat.
        /// </summary>
        private void ChannelItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Logger.Debug($"e={e.PropertyName}");

            if (e.PropertyName == "ChannelName"
             || e.PropertyName == "Title")
            {
                //for PIG
                ShowPIG(currentVariant, channelData);
            }
        }

        /// <summary>
        /// Only MainLayoutChannel yields a component, anchored at the parent's centre-left; any
        /// other type logs a fatal message and returns null without recording a name.
        /// </summary>
        public Layout CreateFloatingTextBox(CLViewType clViewType, ComponentBase parent)
        {
            Logger.Debug($"clViewType={clViewType}");

            Layout item = null;
            switch (clViewType)
            {
                case CLViewType.MainLayoutChannel:
                    item = new Component_L_FlexV_F7CD76B1()
                    {
                        PivotPoint = PivotPoint.CenterLeft,
                        ParentOrigin = ParentOrigin.CenterLeft,
                        PositionUsesPivotPoint = true,
                        UnitPosition = new UnitPosition(0, 0)
                    };
                    break;
                default:
                    break;
            }
            
            if (item == null)
            {
                Logger.Fatal($"Fail to create Layout of type {clViewType}");
                return null;
            }

            // Each create overwrites the stored name for that view type, so lookups find the
            // latest component's name.
            floatingTextBoxClassName[clViewType] = item.Name;
            return item;
        }

        /// <summary>
        /// Returns null both when no text box was created for the type and when the parent has no
        /// Layout child with the recorded name.
        /// </summary>
        public Layout GetFloatingTextBox(CLViewType clViewType, ComponentBase parent)
        {
            if (floatingTextBoxClassName.TryGetValue(clViewType, out string className))
            {
                Logger.Debug("className=" + className);
                if (parent.FindChildByName(className) is Layout layout)
                {
                    return layout;
                }
            }

            Logger.Debug($"Fail to get name of type {clViewType}");
            return null;
        }

        /// <summary>
        /// PIGLayout and MainLayoutChannel each get their own centred frame; other types record
        /// nothing and return null.
        /// </summary>
        public Layout CreateFloatingCheckBox(CLViewType clViewType)
        {
            Logger.Debug($"clViewType={clViewType}");
            Layout item = null;

            switch (clViewType)
            {
                case CLViewType.PIGLayout:
                {
                    item = new Component_L_Frame_8A55F4C3()
                    {
                        PivotPoint = PivotPoint.Center,
                        ParentOrigin = ParentOrigin.Center,
                        PositionUsesPivotPoint = true,
                        UnitPosition = new UnitPosition(0, 0)
                    };
                    break;
                }
                case CLViewType.MainLayoutChannel:
                {
                    item = new Component_L_Frame_9089F112()
                    {
                        PivotPoint = PivotPoint.Center,
                        ParentOrigin = ParentOrigin.Center,
                        PositionUsesPivotPoint = true,
                        UnitPosition = new UnitPosition(0, 0)
                    };
                    break;
                }
                default:
                    break;
            }
            
            if (item != null)
            {
                floatingCheckBoxClassName[clViewType] = item.Name;
                return item;
            }

            Logger.Fatal($"Fail to create Layout of type {clViewType}");
            return null;
        }

        /// <summary>
        /// Returns the Name recorded by CreateFloatingCheckBox, or null if nothing was created for
        /// the type.
        /// </summary>
        public string GetFloatingCheckBoxClassName(CLViewType clViewType)
        {
            if (floatingCheckBoxClassName.ContainsKey(clViewType))
                return floatingCheckBoxClassName[clViewType];

            Logger.Fatal($"Fail to get name of type {clViewType}");
            return null;
        }

        /// <summary>
        /// For MainLayoutChannel the circle flag chooses between two centred shadow components;
        /// other types return null.
        /// </summary>
        public Layout CreateFloatingShadow(CLViewType clViewType, bool circle)
        {
            Logger.Debug($"clViewType={clViewType}");

            Layout item = null;
            switch (clViewType)
            {
            case CLViewType.MainLayoutChannel:
                {
                    if (!circle)
                    {
                        item = new Component_L_FlexV_5DB8B83AEx()
                        {
                            PivotPoint = PivotPoint.Center,
                            ParentOrigin = ParentOrigin.Center,
                            PositionUsesPivotPoint = true,
                            UnitPosition = new UnitPosition(0, 0)
                        };
                    }
                    else
                    {
                        item = new Component_L_FlexV_7A50C45EEx()
                        {
                            PivotPoint = PivotPoint.Center,
                            ParentOrigin = ParentOrigin.Center,
                            PositionUsesPivotPoint = true,
                            UnitPosition = new UnitPosition(0, 0)
                        };
                    }
                    break;
                }
                default:
                    break;
            }

            // Tuple compares by value, so GetFloatingShadowClassName finds this entry with a new
            // tuple; for example, (MainLayoutChannel, true) maps to the name of the circle shadow
            // built above.
            var data = new Tuple<CLViewType, bool>(clViewType, circle);

            if (item != null)
            {
                floatingShadowClassName[data] = item.Name;
                return item;
            }

            Logger.Fatal($"Fail to create Layout of type {data}");
            return null;
        }

        /// <summary>
        /// Looks up the name recorded by CreateFloatingShadow for the same view type and circle
        /// flag, or returns null.
        /// </summary>
        public string GetFloatingShadowClassName(CLViewType clViewType, bool circle)
        {
            var data = new Tuple<CLViewType, bool>(clViewType, circle);
            if (floatingShadowClassName.ContainsKey(data))
                return floatingShadowClassName[data];

            Logger.Fatal($"Fail to get name of type {data}");
            return null;
        }
    }
}
