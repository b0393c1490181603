/*
 * Builds the channel manager screen on top of the base screen's generated components. The
 * constructor maps those components to the properties the rest of the app uses and sets the list
 * item templates. It also creates the video canvas (PIG) with its TV window player and registers
 * text-to-speech callbacks keyed by component names. The no-channel layout is only built and added
 * to ChannelListLayout on first access. Factory methods build floating text boxes, check boxes,
 * shadows and list option popups per view type. The factories record each new layout's Name so the
 * matching Get methods can find it later, which means a Create call must come before its Get, or
 * the Get returns null.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.App.ChannelList.Common;
using CHM = Tizen.TV.Prism.CH_Manager;
using FLUX = Tizen.TV.FLUX;
using FLUXComponent = Tizen.TV.FLUX.Component;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    public class MainChannelManagerLayout : CHM::MainCHManager, IChannelManagerLayout
    {
        public FLUXComponent.RootLayout RootLayout { get; }
        public FLUXComponent.Header MainHeader { get; }
        public FLUXComponent.TextBox CategoryHeader { get; }
        public FLUXComponent.TextBox FavoriteHeader { get; }

        public FLUXComponent.Layout PIGInfoAreaLayout { get; }
        public FLUXComponent.Layout ProgramInfoAreaLayout { get; }

        public FLUXComponent.ListBase CategoryList { get; }
        public FLUXComponent.ListBase FavoriteList { get; }

        public FLUXComponent.Layout ChannelListLayout { get; }

        /// <summary>
        /// Built on first read and added into ChannelListLayout, which the constructor has already
        /// set by then. NoChannelTextBox is assigned in the same step, so it stays null until this
        /// property has been read once.
        /// </summary>
        public FLUXComponent.Layout NoChannelLayout {
            get {
                if (noChannelLayout == null) {
                    CHM.Text_Guide_L_FlexV_B1CA3F69 noChannel = new();
                    noChannelLayout = noChannel;
                    NoChannelTextBox = noChannel._componentC_TextBoxMultiLine_01_1BFD3849;
                    ChannelListLayout.Add(noChannelLayout);
                }
                return noChannelLayout;
            }
        }
        /// <summary>
        /// Stays null until NoChannelLayout is first read; after that every read returns this same
        /// instance.
        /// </summary>
        private FLUXComponent.Layout noChannelLayout = null;

        public FLUXComponent.TextBox NoChannelTextBox { get; private set; }

        public FLUXComponent.ListBase ChannelList { get; }

        public FLUXComponent.TextBox ProgramDescription { get; }
        public FLUXComponent.TextBox ProgramTitle { get; }

        public FLUXComponent.TextBox selectedTextBox { get; }
        public FLUXComponent.TextTileSingleLine selectAllCheckBox { get; }

        public List<FLUXComponent.ButtonBasicText> ButtonList { get; }

        // PIG
        public FLUX.VideoCanvasView PIG { get; }

        /// <summary>
        /// Each map holds the Name of the layout most recently created for a key. Creating again
        /// for the same key overwrites the entry, so lookups find the newest layout's name.
        /// </summary>
        private Dictionary<CLViewType, string> floatingTextBoxClassName = new();
        private Dictionary<CLViewType, string> floatingCheckBoxClassName = new();
        /// <summary>
        /// The key is the view type plus the circle flag, because each pair yields a different
        /// layout class.
        /// </summary>
        private Dictionary<Tuple<CLViewType, bool>, string> floatingShadowClassName = new();

        public MainChannelManagerLayout(Layer layer) : base(layer, FLUXComponent.LayoutTypes.Frame, true)
        {
            // The base constructor has finished building all generated components before this body
            // runs, so the log marks the end of that step.
            Logger.Performance("[END] MainCHManager");

            RootLayout = mMainCHManager;
            MainHeader = _componentC_Header_01_BF9AC778;
            CategoryHeader = _componentC_TextBoxSingleLine_01_E3A989EA;
            FavoriteHeader = _componentC_TextBoxSingleLine_01_BEC2417E;

            PIGInfoAreaLayout = _layout121L_FlexV_D61126C2;
            ProgramInfoAreaLayout = _layout1222L_FlexH_AB0BBF00;

            CategoryList = _componentP_ListV_01_3CE6F455;
            var categoryList = CategoryList;
            // The selector picks the single-line or double-line template for each item. The
            // resource keys here match component names that get TTS callbacks further down.
            categoryList.ItemTemplate = new CategoryDataTemplateSelector
            {
                SingleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_F08F8499"] as DataTemplate,
                DoubleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileDoubleLine_04_EA5969AB"] as DataTemplate
            };

            FavoriteList = _componentP_ListV_01_EE220D77;
            var favoriteList = FavoriteList;
            // Both keys point to the same single-line resource, so favorite items render alike
            // whichever template the selector picks.
            favoriteList.ItemTemplate = new CategoryDataTemplateSelector()
            {
                SingleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_1C60552A"] as DataTemplate,
                DoubleLineDataTemplate = XamlResources["DataTemplate_componentC_TextTileSingleLine_02_1C60552A"] as DataTemplate
            };

            ProgramTitle = _componentC_TextBoxSingleLine_01_AAA39C3F;

            ChannelList = ListV_1;
            ChannelList.PageScrollRecycleEnabled = true;

            var videoWindow = new Tizen.TV.Broadcast.TVWindowControl.TVWindowControlAPI();

            PIG = new();
            // The PIG is created here with its own TVWindowControlAPI player and is disposed in
            // CallDispose before this layout.
            PIG.SetPlayer(videoWindow);
            
            // TTS CallBack
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_79F2E89E", TTSLogic.ChannelItemTTSCallback);
            // Callbacks are keyed by component name strings. Three names share
            // CategoryItemTTSCallback: those used by the category and favorite list templates
            // above. The channel item name gets its own callback.
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileDoubleLine_04_EA5969AB", TTSLogic.CategoryItemTTSCallback);
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_F08F8499", TTSLogic.CategoryItemTTSCallback);
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_1C60552A", TTSLogic.CategoryItemTTSCallback);

            ProgramDescription = _componentC_TextBoxMultiLine_01_D5AC46AC;

            selectedTextBox = _componentC_TextBoxSingleLine_01_783B55DF;
            selectAllCheckBox = _componentC_TextTileSingleLine_02_289F1C89;

            ChannelListLayout = _listL_FlexH_10ADB8A5;

            ButtonList = new List<FLUXComponent.ButtonBasicText>()
            {
                _componentC_ButtonBasicText_01_CD4863F8,
                _componentC_ButtonBasicText_01_CF5254BA,
                _componentC_ButtonBasicText_01_73278741,
                _componentC_ButtonBasicText_01_77D40B75,
                _componentC_ButtonBasicText_01_510834BD,
                _componentC_ButtonBasicText_01_6AA87111,
                _componentC_ButtonBasicText_01_6A1083DC,
            };

            // Keyed by the tile's run-time Name rather than a literal string.
            TTSManager.Instance.AddTTSCallback(selectAllCheckBox.Name, TTSLogic.SelectAllTTSCallback);

            Logger.Debug($"RootLayout={RootLayout}");
            Logger.Debug($"CategoryList={CategoryList}");
            Logger.Debug($"FavoriteList={FavoriteList}");
            Logger.Debug($"ChannelList={ChannelList}");
            Logger.Debug($"SelectAll={selectAllCheckBox}");
            // Runs after every property is assigned, so the layout pass sees the final component
            // setup.
            this.UpdateLayout();

        }
        public void CallDispose()
        {
            Logger.Debug("");
            if (PIG != null)
            {
                PIG.Dispose();
            }
            Dispose();
        }

        /// <summary>
        /// Hiding hides the PIG before the root layout to stop its sound. Showing only shows
        /// RootLayout and leaves the PIG as it is.
        /// </summary>
        public void SetVisibility(bool visible)
        {
            Logger.Debug($"visible={visible}");
            if (!visible)
            {
                // To prevent sound leak, hide PIG.
                PIG.Hide();
                // And hide layout too.
                RootLayout.Hide();
            }
            else
            {
                RootLayout.Show();
            }

        }

        /// <summary>
        /// Returns the popup together with the first-entry TTS text for the variant. Genre and Sort
        /// take the list option out of a newly built floating frame. ChannelType and Favorite build
        /// the component directly at UnitPosition (50, 0). For an unknown variant an error is
        /// logged, and the null option is still passed to Utils.UpdateListOptionPosition and
        /// returned. The parent is used only for that positioning call.
        /// </summary>
        public (FLUXComponent.ListOption, string) GetListOption(ListOptionVariant variant, FLUXComponent.ComponentBase parent)
        {
            FLUXComponent.ListOption listOption = null;
            switch (variant)
            {
                case ListOptionVariant.Genre:
                    var floating1 = new CHM.floating1_L_Frame_A0CB0EA5();
                    // Only the Genre frame runs a layout pass before its list option is taken.
                    floating1.UpdateLayout();
                    listOption = floating1._componentP_ListOption_02_40F1F36F;
                    break;
                case ListOptionVariant.Sort:
                    var floating2 = new CHM.floating2_L_Frame_5E939BB1();
                    listOption = floating2._componentP_ListOption_02_DF81BEDD;
                    break;
                case ListOptionVariant.ChannelType:
                    listOption = new CHM.Component_P_ListOption_02_DD1388CD()
                    {
                        UnitPosition = new FLUX.UnitPosition(50, 0)
                    };
                    break;
                case ListOptionVariant.Favorite:
                    listOption = new CHM.Component_P_ListOption_02_18EA2DD6()
                    {
                        UnitPosition = new FLUX.UnitPosition(50, 0)
                    };
                    break;
                default:
                    Logger.Error($"Not valid variant={variant}");
                    break;
            }
            Utils.UpdateListOptionPosition(parent, listOption);
            return (listOption, ChannelManagerApp.GetFirstEntryTTS(variant));
        }

        /// <summary>
        /// Handles MainLayoutChannel, AddChannelsPopupCategory and AddChannelsPopupChannel. Any
        /// other view type logs a fatal message, returns null and leaves the name map unchanged.
        /// </summary>
        public FLUXComponent.Layout CreateFloatingTextBox(CLViewType clViewType, FLUXComponent.ComponentBase parent)
        {
            Logger.Debug($"clViewType={clViewType}");

            FLUXComponent.Layout retValue = null;
            switch (clViewType)
            {
                case CLViewType.MainLayoutChannel:
                    retValue = new CHM.Component_L_FlexV_AD0E762D()
                    {
                        PivotPoint = PivotPoint.CenterLeft,
                        ParentOrigin = ParentOrigin.CenterLeft,
                        PositionUsesPivotPoint = true,
                        UnitPosition = new(0, 0),
                    };
                    break;
                case CLViewType.AddChannelsPopupCategory:
                    retValue = new CHM.Component_L_FlexV_9526086A()
                    {
                        PivotPoint = PivotPoint.CenterLeft,
                        ParentOrigin = ParentOrigin.CenterLeft,
                        PositionUsesPivotPoint = true,
                        UnitPosition = new(-8, 0),
                    };
                    break;
                case CLViewType.AddChannelsPopupChannel:
                    retValue = new CHM.Component_L_FlexV_125C6369()
                    {
                        PivotPoint = PivotPoint.Center,
                        ParentOrigin = ParentOrigin.Center,
                        PositionUsesPivotPoint = true,
                        UnitPosition = new(0, 0)
                    };
                    break;
            }

            if (retValue == null)
            {
                Logger.Fatal($"Fail to create Layout of type {clViewType}");
                return null;
            }
            // The layout is not attached to any parent here. The caller must add it under the
            // parent it later passes to GetFloatingTextBox, because that lookup searches by this
            // recorded name.
            floatingTextBoxClassName[clViewType] = retValue.Name;
            return retValue;
        }

        /// <summary>
        /// Looks up the recorded name and searches the parent's children with FindChildByName. It
        /// returns null when no layout of this type was created, when no child with that name
        /// exists under the parent, or when the match is not a Layout. Failures are logged at debug
        /// level only.
        /// </summary>
        public FLUXComponent.Layout GetFloatingTextBox(CLViewType clViewType, FLUXComponent.ComponentBase parent)
        {
            if (floatingTextBoxClassName.TryGetValue(clViewType, out string className))
            {
                Logger.Debug("className=" + className);
                var retValue = parent.FindChildByName(className) as FLUXComponent.Layout;
                if (retValue != null)
                {
                    return retValue;
                }
            }
            Logger.Debug($"Fail to get name of type {clViewType}");
            return null;
        }

        /// <summary>
        /// Only MainLayoutCategory and MainLayoutChannel are supported. The category variant is a
        /// Frame and the channel variant a FlexV, both centered on their parent.
        /// </summary>
        public FLUXComponent.Layout CreateFloatingCheckBox(CLViewType clViewType)
        {
            Logger.Debug($"clViewType={clViewType}");

            FLUXComponent.Layout retValue = null;
            switch (clViewType)
            {
                case CLViewType.MainLayoutCategory:
                    retValue = new CHM.Component_L_Frame_445C483F()
                    {
                        PivotPoint = PivotPoint.Center,
                        ParentOrigin = ParentOrigin.Center,
                        PositionUsesPivotPoint = true,
                        UnitPosition = new(0, 0)
                    };
                    break;
                case CLViewType.MainLayoutChannel:
                    retValue = new CHM.Component_L_FlexV_84E634D2()
                    {
                        PivotPoint = PivotPoint.Center,
                        ParentOrigin = ParentOrigin.Center,
                        PositionUsesPivotPoint = true,
                        UnitPosition = new(0, 0)
                    };
                    break;
            }

            if (retValue != null)
            {
                floatingCheckBoxClassName[clViewType] = retValue.Name;
                return retValue;
            }
            else
            {
                Logger.Fatal($"Fail to create Layout of type {clViewType}");
                return null;
            }
        }

        /// <summary>
        /// Returns only the recorded name, not the layout. It returns null with a fatal log if
        /// CreateFloatingCheckBox has not run for this view type.
        /// </summary>
        public string GetFloatingCheckBoxClassName(CLViewType clViewType)
        {
            if (floatingCheckBoxClassName.ContainsKey(clViewType))
            {
                return floatingCheckBoxClassName[clViewType];
            }
            else
            {
                Logger.Fatal($"Fail to get name of type {clViewType}");
                return null;
            }
        }

        /// <summary>
        /// Two view types times the circle flag give four layout classes. For example,
        /// (AddChannelsPopupChannel, false) builds Component_L_FlexV_A5CBF74CEx. Any other view
        /// type returns null whatever the flag.
        /// </summary>
        public FLUXComponent.Layout CreateFloatingShadow(CLViewType clViewType, bool circle)
        {
            Logger.Debug($"clViewType={clViewType}");

            FLUXComponent.Layout retValue = null;
            switch (clViewType)
            {
                case CLViewType.MainLayoutChannel:
                    if (circle)
                    {
                        retValue = new CHM.Component_L_FlexV_8EBD847FEx()
                        {
                            PivotPoint = PivotPoint.Center,
                            ParentOrigin = ParentOrigin.Center,
                            PositionUsesPivotPoint = true,
                            UnitPosition = new FLUX.UnitPosition(0, 0)
                        };
                    }
                    else
                    {
                        retValue = new CHM.Component_L_FlexV_F7C67959Ex()
                        {
                            PivotPoint = PivotPoint.Center,
                            ParentOrigin = ParentOrigin.Center,
                            PositionUsesPivotPoint = true,
                            UnitPosition = new FLUX.UnitPosition(0, 0)
                        };
                    }
                    break;
                case CLViewType.AddChannelsPopupChannel:
                    if (circle)
                    {
                        retValue = new CHM.Component_L_FlexV_F4248759Ex()
                        {
                            PivotPoint = PivotPoint.Center,
                            ParentOrigin = ParentOrigin.Center,
                            PositionUsesPivotPoint = true,
                            UnitPosition = new FLUX.UnitPosition(0, 0)
                        };
                    }
                    else
                    {
                        retValue = new CHM.Component_L_FlexV_A5CBF74CEx()
                        {
                            PivotPoint = PivotPoint.Center,
                            ParentOrigin = ParentOrigin.Center,
                            PositionUsesPivotPoint = true,
                            UnitPosition = new FLUX.UnitPosition(0, 0)
                        };
                    }
                    break;
            }

            // The key is built before the null check so the failure log shows both the view type
            // and the flag.
            var key = Tuple.Create(clViewType, circle);
            if (retValue != null)
            {
                floatingShadowClassName[key] = retValue.Name;
                return retValue;
            }
            else
            {
                Logger.Fatal($"Fail to create Layout of type {key}");
                return null;
            }
        }

        public string GetFloatingShadowClassName(CLViewType clViewType, bool circle)
        {
            // Tuple equality compares values, so a freshly created key matches the one stored by
            // CreateFloatingShadow.
            var key = Tuple.Create(clViewType, circle);
            if (floatingShadowClassName.ContainsKey(key))
            {
                return floatingShadowClassName[key];
            }
            else
            {
                Logger.Fatal($"Fail to get name of type {key}");
                return null;
            }
        }
    }
}
