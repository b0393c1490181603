/*
 * Wraps the generated main channel list view and exposes its category, favorite and channel lists,
 * edit button and antenna controls as properties through IChannelListLayout. The constructor maps
 * generated child components onto these properties, gives the two category-style lists item
 * template selectors and registers TTS callbacks by component name. The channel area inside
 * Layout_3 holds either the channel list or a no-channel view that is created on demand and
 * disposed when channels return. Floating text box, check box and shadow layouts are built per
 * view type, and their names are kept in dictionaries so later lookups can find the instances
 * under a parent by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.Applications;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.Prism.CHANNEL;
namespace Tizen.TV.App.ChannelList.ChannelList
{
    using Logger = Tizen.TV.App.ChannelList.Logger;

    public class MainChannelListLayout : MainCHList, IChannelListLayout
    {
        public RootLayout RootLayout { get; }
        public Layout CategoryFrame { get; }
        public TextBox CategoryHeader { get; }
        public ListBase CategoryList { get; }
        public Layout FavoriteFrame { get; }
        public TextBox FavoriteHeader { get; }
        public ListBase FavoriteList { get; }

        public ListBase ChannelList { get; }
        public ButtonBasicText EditButton { get; }

        /// <summary>
        /// Null while the channel list is shown. CreateNoChannelView builds it once;
        /// SetChannelsView and CallDispose dispose it and reset it to null. IsNoChannelLayout
        /// reports this null state.
        /// </summary>
        private Component_L_FlexV_7714C5F6 noChannelView = null;
        public Layout AntennaLayout { get; private set; }
        public ButtonDropDown AntennaButton { get; private set; }
        public ButtonBasicIcon SortButton { get; private set; }

        /// <summary>
        /// Starts as AntennaAndSort, so a first SetAntennaLayout(AntennaAndSort) call does not hide
        /// the frame's existing children, while any other variant hides them all first.
        /// </summary>
        private AntennaLayoutVariant currentAntennaLayoutVariant = AntennaLayoutVariant.AntennaAndSort;

        /// <summary>
        /// Each view type maps to the Name of the layout created for it most recently. A later
        /// create for the same type overwrites the entry, so lookups find the newest instance.
        /// </summary>
        private Dictionary<CLViewType, string> floatingTextBoxClassName = new();
        private Dictionary<CLViewType, string> floatingCheckBoxClassName = new();
        /// <summary>
        /// Keyed by view type and circle flag, because the category type creates a different shadow
        /// class for each shape. Tuple compares by value, so a freshly built key with the same
        /// values finds the stored entry.
        /// </summary>
        private Dictionary<Tuple<CLViewType, bool /*circleType*/ >, string> floatingShadowClassName = new();

        public MainChannelListLayout(Layer layer) : base(layer)
        {
            Logger.Performance("[BEGIN] " + nameof(MainChannelListLayout));

            Streamline.AnnotateChannelEnd(4, null);

            this.RootLayout = this.mMainCHList;
            this.CategoryFrame = this._componentL_Frame_FD042E4F;
            this.CategoryHeader = this._componentC_TextBoxSingleLine_01_8BA2F058;
            this.CategoryList = this._componentP_ListV_01_80370AB9;
            this.CategoryList.ItemTemplate = new CategoryDataTemplateSelector()
            {
                SingleLineDataTemplate = this.XamlResources["DataTemplate_componentC_TextTileSingleLine_02_53F7BCF0"] as DataTemplate,
                DoubleLineDataTemplate = this.XamlResources["DataTemplate_componentC_TextTileDoubleLine_04_30500B04"] as DataTemplate
            };

            this.FavoriteFrame = this._componentL_Frame_16AA238D;
            this.FavoriteHeader = this._componentC_TextBoxSingleLine_01_3D9FC37F;
            this.FavoriteList = this._componentP_ListV_01_D133EADC;
            // Both selector slots get the same single-line template, so whichever slot the
            // selector picks for a favorite item, the item uses the single-line tile.
            this.FavoriteList.ItemTemplate = new CategoryDataTemplateSelector()
            {
                SingleLineDataTemplate = this.XamlResources["DataTemplate_componentC_TextTileSingleLine_02_B97B2AAC"] as DataTemplate,
                DoubleLineDataTemplate = this.XamlResources["DataTemplate_componentC_TextTileSingleLine_02_B97B2AAC"] as DataTemplate
            };

            this.ChannelList = this.Layout_3._componentP_ListV_01_11C5F317;
            this.ChannelList.PageScrollRecycleEnabled = true;

            // Holds Layout_1 until SetAntennaLayout replaces it with the variant's frame, or with
            // null for None.
            this.AntennaLayout = this.Layout_1;

            this.EditButton = this._componentC_ButtonBasicText_01_93A41D75;

            // Callbacks are matched by component name strings, which must equal the template
            // component names. The channel tiles use the channel callback; both category templates
            // and the favorite template use the category callback.
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_006BA2CD",
                TTSLogic.ChannelItemTTSCallback);
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileDoubleLine_02_9BBCF9D3",
                TTSLogic.ChannelItemTTSCallback);

            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_53F7BCF0",
                TTSLogic.CategoryItemTTSCallback);
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileDoubleLine_04_30500B04",
                TTSLogic.CategoryItemTTSCallback);
            TTSManager.Instance.AddTTSCallback("_componentC_TextTileSingleLine_02_B97B2AAC",
                TTSLogic.CategoryItemTTSCallback);

            Logger.Debug($"{nameof(this.RootLayout)}={this.RootLayout}");
            Logger.Debug($"{nameof(this.CategoryList)}={this.CategoryList}");
            Logger.Debug($"{nameof(this.FavoriteList)}={this.FavoriteList}");
            Logger.Debug($"{nameof(this.ChannelList)}={this.ChannelList}");
            Logger.Debug($"{nameof(this.EditButton)}={this.EditButton}");

            Logger.Performance("[END] " + nameof(MainChannelListLayout));
        }

        /// <summary>
        /// Declared with new, so a caller holding a base-typed reference reaches the base member
        /// instead, and this disposal of the no-channel view is skipped. The no-channel view is
        /// released first, then the base view.
        /// </summary>
        public new void CallDispose()
        {
            Logger.Debug("");
            if (this.noChannelView != null)
            {
                this.noChannelView.Dispose();
                this.noChannelView = null;
            }

            base.Dispose();
        }

        public void SetCategoriesVisibility(bool visible)
        {
            Logger.Debug($"{nameof(visible)}={visible}");

            if (!visible)
            {
                this.CategoryList.Hide();
            }
            else
            {
                this.CategoryList.Show();
            }
        }

        public void SetVisibility(bool visible)
        {
            Logger.Debug($"{nameof(visible)}={visible}");

            if (!visible)
            {
                this.RootLayout.Hide();
            }
            else
            {
                this.RootLayout.Show();
            }
        }

        /// <summary>
        /// Builds the view only when none exists, so SetNoChannelsView and GetNoChannelLayout share
        /// one instance until SetChannelsView disposes it. On a tunerless product the default image
        /// is hidden and a replacement image box is added to the same parent.
        /// </summary>
        private void CreateNoChannelView()
        {
            Logger.Debug("");

            if (this.noChannelView == null)
            {
                this.noChannelView = new Component_L_FlexV_7714C5F6();

                if (TVSUtil.IsTaiwanTunerlessProduct())
                {
                    Logger.Debug("tunerless");

                    // Set appropriate image for the tunerless product.
                    this.noChannelView.ImageBox_1.Hide();

                    this.noChannelView.ImageBox_1.GetParent().Add(
                        new Component_C_ImageBox_01_EABD8BCDEx());
                }
            }
        }

        public void SetNoChannelsView()
        {
            Logger.Debug("-- start RootLayout");

            // The channel list is detached before the no-channel view is attached, so only one of
            // the two fills Layout_3.
            this.Layout_3.Remove(this.ChannelList);

            this.CreateNoChannelView();
            this.Layout_3.Add(this.noChannelView);

            Logger.Debug("-- end");
        }

        public void SetChannelsView()
        {
            Logger.Debug("-- start RootLayout");

            // Swaps back only when a no-channel view exists. When it is null, the channel list is
            // taken to be in place already, so repeated calls do nothing.
            if (this.noChannelView != null)
            {
                Logger.Debug("removing");
                this.Layout_3.Remove(this.noChannelView);
                this.Layout_3.Add(this.ChannelList);

                Logger.Debug("disposing noChannelView");
                // Once disposed and nulled, IsNoChannelLayout returns false, and the next
                // SetNoChannelsView or GetNoChannelLayout builds a fresh view.
                this.noChannelView.Dispose();
                this.noChannelView = null;
            }

            Logger.Debug("-- end");
        }

        /// <summary>
        /// Ensures the view exists without attaching it to Layout_3, then wraps its text box and
        /// two buttons. The key handlers are attached before the wrapper is returned. Each call
        /// returns a new wrapper that adds its own handlers to the same buttons.
        /// </summary>
        public NoChannelLayout GetNoChannelLayout()
        {
            Logger.Debug("start");

            this.CreateNoChannelView();

            var noChannelLayout = new NoChannelLayout()
            {
                TextBox = this.noChannelView._componentC_TextBoxMultiLine_01_939FFD1C,
                ScanButton = this.noChannelView._componentC_ButtonBasicText_01_C51E46B4,
                CancelButton = this.noChannelView._componentC_ButtonBasicText_01_5574D3C7,
            };
            noChannelLayout.AddCallbacks();
            return noChannelLayout;
        }

        public bool IsNoChannelLayout()
        {
            Logger.Debug($"noChannelView !=? null -> {this.noChannelView != null} ");
            return this.noChannelView != null;
        }

        /// <summary>
        /// Pairs the option list for the variant with the TTS text of its first entry. Watch,
        /// EditFavorites and Genre share one option class; Move and EditChannels share another;
        /// both are placed at unit position (2, 0). For any other variant an error is logged, and
        /// listOption stays null but is still passed to UpdateListOptionPosition and returned.
        /// </summary>
        public (ListOption, string) GetListOption(ListOptionVariant variant, ComponentBase parent)
        {
            ListOption listOption = null;

            switch (variant)
            {
                case ListOptionVariant.Watch:
                case ListOptionVariant.EditFavorites:
                case ListOptionVariant.Genre:
                    listOption = new Component_P_ListOption_02_D89ADECE()
                    {
                        UnitPosition = new UnitPosition(2, 0),
                    };
                    break;

                case ListOptionVariant.Move:
                case ListOptionVariant.EditChannels:
                    listOption = new Component_P_ListOption_02_BA9DACF8()
                    {
                        UnitPosition = new UnitPosition(2, 0),
                    };
                    break;

                default:
                    Logger.Error($"Not valid {nameof(variant)}={variant}");
                    break;
            }

            Utils.UpdateListOptionPosition(parent, listOption);

            return (listOption, TTSLogic.GetFirstEntryTTS(variant));
        }

        /// <summary>
        /// Picks the antenna area content. When the variant changes, every child of the frame is
        /// hidden before the new variant's frame is taken from Utils.GetChildOrCreate. For example,
        /// going from AntennaAndSort to AntennaOnly hides the antenna-and-sort frame; AntennaButton
        /// then comes from the antenna-only frame and SortButton becomes null.
        /// </summary>
        public void SetAntennaLayout(AntennaLayoutVariant variant)
        {
            Logger.Debug($"{nameof(variant)}={variant}");

            Layout layout = this._componentL_Frame_58821ABF;

            // When the variant is unchanged, nothing is hidden, and the switch below only
            // refreshes the properties and TTS registration.
            if (this.currentAntennaLayoutVariant != variant)
            {
                Logger.Debug($"Changing from {this.currentAntennaLayoutVariant} to {variant}");
                this.currentAntennaLayoutVariant = variant;

                foreach (var child in layout.Children)
                {
                    Logger.Debug("hidding " + child.Name);
                    child.Hide();
                }
            }

            switch (variant)
            {
                case AntennaLayoutVariant.AntennaAndSort:
                    {
                        // The frame's button fields become the public AntennaButton and
                        // SortButton, and their TTS callbacks are registered under the same
                        // component names.
                        Component_L_Frame_3E6472E8Ex newLayout = Utils.GetChildOrCreate<Component_L_Frame_3E6472E8Ex>(layout);

                        this.AntennaLayout = newLayout;
                        this.AntennaButton = newLayout._componentC_ButtonDropdown_01_05B26D1A;
                        this.SortButton = newLayout._componentC_ButtonBasicIcon_01_BF5C0245;

                        TTSManager.Instance.AddTTSCallback("_componentC_ButtonDropdown_01_05B26D1A", TTSLogic.AntennaButtonCallback);
                        TTSManager.Instance.AddTTSCallback("_componentC_ButtonBasicIcon_01_BF5C0245", TTSLogic.SortButtonCallback);
                    }
                    break;

                case AntennaLayoutVariant.AntennaOnly:
                    {
                        var newLayout = Utils.GetChildOrCreate<Component_L_Frame_A9260F27Ex>(layout);

                        this.AntennaLayout = newLayout;
                        this.AntennaButton = newLayout._componentC_ButtonDropdown_01_108D1107;
                        // This variant has no sort control, so callers must handle a null
                        // SortButton.
                        this.SortButton = null;

                        TTSManager.Instance.AddTTSCallback("_componentC_ButtonDropdown_01_108D1107", TTSLogic.AntennaButtonCallback);
                    }
                    break;

                // None and unknown values clear all three properties and remove the whole antenna
                // frame from its flex container.
                case AntennaLayoutVariant.None:
                default:
                    this.AntennaButton = null;
                    this.SortButton = null;
                    this.AntennaLayout = null;
                    this._componentL_FlexV_FC7E8C6D.Remove(this._componentL_Frame_58821ABF);
                    break;
            }
            // Re-lays out the container so that its size and position reflect the added or removed
            // frame.
            this._componentL_FlexV_FC7E8C6D.UpdateLayout();

            if (this.AntennaButton != null)
            {
                // The text is cleared so that no earlier value remains shown until the caller sets
                // a new one.
                this.AntennaButton.Text = "";
            }
        }

        /// <summary>
        /// This layout keeps no PIG view. ShowPIG and HidePIG only log, to satisfy the interface.
        /// </summary>
        public void ShowPIG(LockVariant variant, ChannelItemData data)
        {
            Logger.Debug("no pig in landscape");
        }

        public void HidePIG()
        {
            Logger.Debug("no pig in landscape");
        }

        /// <summary>
        /// Declared with new, so it is reached only through a MainChannelListLayout reference. Only
        /// MainLayoutCategory yields a layout, anchored at the parent's center-left. Every other
        /// type logs a fatal message and returns null without recording a name. On success, the
        /// layout's Name is stored for GetFloatingTextBox.
        /// </summary>
        public new Layout CreateFloatingTextBox(CLViewType clViewType, ComponentBase parent)
        {
            Logger.Debug($"{nameof(clViewType)}={clViewType}");

            Layout layout = null;
            switch (clViewType)
            {
                case CLViewType.MainLayoutCategory:
                    layout = new Component_L_FlexV_F7CD76B1()
                    {
                        PivotPoint = Tizen.NUI.PivotPoint.CenterLeft,
                        ParentOrigin = Tizen.NUI.ParentOrigin.CenterLeft,
                        PositionUsesPivotPoint = true,
                        UnitPosition = new UnitPosition(0, 0),
                    };
                    break;

                case CLViewType.MainLayoutChannel:
                default:
                    break;
            }

            if (layout == null)
            {
                Logger.Fatal($"Fail to create Layout of type {clViewType}");
                return null;
            }
            this.floatingTextBoxClassName[clViewType] = layout.Name;

            return layout;
        }

        /// <summary>
        /// Searches the parent's children for the name stored by CreateFloatingTextBox. It returns
        /// null when no name was recorded for the type or no Layout of that name is under the
        /// parent. For example, a category text box created but not yet added to the parent is not
        /// found.
        /// </summary>
        public Layout GetFloatingTextBox(CLViewType clViewType, ComponentBase parent)
        {
            if (this.floatingTextBoxClassName.TryGetValue(clViewType, out string name))
            {
                Logger.Debug("className=" + name);
                if (parent.FindChildByName(name) is Layout layout)
                {
                    return layout;
                }
            }

            Logger.Debug($"Fail to get name of type {clViewType}");
            return null;
        }

        /// <summary>
        /// Category and channel types each get a centered frame of their own class. Any other type
        /// logs a fatal message and returns null, and no name is stored.
        /// </summary>
        public new Layout CreateFloatingCheckBox(CLViewType clViewType)
        {
            Logger.Debug($"{nameof(clViewType)}={clViewType}");
            Layout layout = null;

            switch (clViewType)
            {
                case CLViewType.MainLayoutCategory:
                    layout = new Component_L_Frame_172C4C8C()
                    {
                        PivotPoint = Tizen.NUI.PivotPoint.Center,
                        ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                        PositionUsesPivotPoint = true,
                        UnitPosition = new UnitPosition(0, 0),
                    };
                    break;

                case CLViewType.MainLayoutChannel:
                    layout = new Component_L_Frame_1530DD42()
                    {
                        PivotPoint = Tizen.NUI.PivotPoint.Center,
                        ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                        PositionUsesPivotPoint = true,
                        UnitPosition = new UnitPosition(0, 0),
                    };
                    break;

                default:
                    break;
            }

            if (layout != null)
            {
                this.floatingCheckBoxClassName[clViewType] = layout.Name; // add name to the dictionary for retrieval later

                return layout;
            }

            Logger.Fatal($"Fail to create Layout of type {clViewType}");
            return null;
        }

        /// <summary>
        /// Returns the name stored by the last successful CreateFloatingCheckBox for the type.
        /// Otherwise it logs a fatal message and returns null.
        /// </summary>
        public string GetFloatingCheckBoxClassName(CLViewType clViewType)
        {
            if (this.floatingCheckBoxClassName.ContainsKey(clViewType))
            {
                return this.floatingCheckBoxClassName[clViewType];
            }

            Logger.Fatal($"Fail to get name of type {clViewType}");
            return null;
        }

        /// <summary>
        /// Only MainLayoutCategory produces a shadow, and circle chooses between two centered
        /// classes. For example, (MainLayoutCategory, true) stores the circle shadow's name.
        /// MainLayoutChannel and other types log a fatal message and return null.
        /// </summary>
        public Layout CreateFloatingShadow(CLViewType clViewType, bool circle)
        {
            Logger.Debug($"{nameof(clViewType)}={clViewType}");
            Layout layout = null;

            switch (clViewType)
            {
                case CLViewType.MainLayoutCategory:
                    if (!circle)
                    {
                        layout = new Component_L_FlexV_5DB8B83AEx()
                        {
                            PivotPoint = Tizen.NUI.PivotPoint.Center,
                            ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                            PositionUsesPivotPoint = true,
                            UnitPosition = new UnitPosition(0, 0),
                        };
                    }
                    else
                    {
                        layout = new Component_L_FlexV_7A50C45EEx()
                        {
                            PivotPoint = Tizen.NUI.PivotPoint.Center,
                            ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                            PositionUsesPivotPoint = true,
                            UnitPosition = new UnitPosition(0, 0),
                        };
                    }
                    break;

                case CLViewType.MainLayoutChannel:
                default:
                    break;
            }

            var key = new Tuple<CLViewType, bool>(clViewType, circle);
            if (layout != null)
            {
                this.floatingShadowClassName[key] = layout.Name; // add name to the dictionary for retrieval later

                return layout;
            }

            Logger.Fatal($"Fail to create Layout of type {key}");
            return null;
        }

        /// <summary>
        /// Rebuilds the same key shape that CreateFloatingShadow used. It returns null with a fatal
        /// log when no shadow was created for that type and shape.
        /// </summary>
        public string GetFloatingShadowClassName(CLViewType clViewType, bool circle)
        {
            var key = new Tuple<CLViewType, bool>(clViewType, circle);
            if (this.floatingShadowClassName.ContainsKey(key))
            {
                return this.floatingShadowClassName[key];
            }

            Logger.Fatal($"Fail to get name of type {key}");
            return null;
        }
    }
}
