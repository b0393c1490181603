using System;
using System.Text.Json;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Broadcast.TVService;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Service.ViewPlugin
{
    /**
    * @brief This class inherit from VPHomeImageView class and paint component on My View.
    * @since_tizen_tv 5.5
    */
    internal class VPHomeImageTitleView : VPHomeImageView
    {
        /**
        * @brief Viewplugin's class Id is related with UI template. HomeImage ViewPlugin has two kinds of UI template (.xml) currently
        * @since_tizen_tv 5.5
        */
        public static readonly string CLASS_ID = "ImageTitlePreview";

        /**
        * @brief This component is parent of imageText. It is Layout and change ImageText's position.
        * TITLE_LAYOUT or TITLE_ALWAYS_ON_LAYOUT
        * @since_tizen_tv 5.5
        */
        private Layout titleLayout;

        /**
        * @bierf This component is imageText.
        * @since_tizen_tv 5.5
        */
        private TextBox imageTextBox;

        /**
        * @brief This variable include title_display_mode's value of the home's extension.
        * @since_tizen_tv 5.5
        */
        private string titleShowAttribute;

        /** 
        * @brief DoxyGen Info Fragment
        * @since_tizen_tv 5.5
        */
        public static readonly string DOXYGEN
            = "This ViewPlugin is used to display Image and Title.\n" +
            "@Required Item : focused_icon, Unfosuced_icon, title\n" +
            "@Extension : isLock, dim";

        /**
        * @brief VPHomeImageTitleView Class Constructor.
        * @param[in] parent View object
        * @param[in] classId ViewPlugin's ClassId which is related with UI template
        * @param[in] instanceId ViewPlugin's InstanceId which is used to distinguish from Other ViewPlugin object which has same classId.
        * @return Not Return.
        * @since_tizen_tv 5.5
        * @see Create
        * @see Destroy
        */
        public VPHomeImageTitleView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        /**
        * @brief alloc My ViewPlugin Object
        * @param[in] parent ViewPluginPage Object
        * @param[in] instanceId ViewPlugin's InstanceId which is used to distinguish from Other ViewPlugin object which has same classId.
        * @return My ViewPlugin Object
        * @since_tizen_tv 5.5
        * @see Create
        */
        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : " + instanceId + " " + CLASS_ID);
            return new VPHomeImageTitleView(parent, CLASS_ID, instanceId);
        }

        /**
		 * @brief Create My ViewPlugin, related with XML Data (Entity) 
		 * @param[in] myView My ViewPlugin's parent object 
		 * @param[in] entity  XML Data of home ui, parent group
		 * @post
		 * @return
		 * @since_tizen_tv 5.5
		 * @see Alloc
		 * @see Destroy
		 */
        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC("Create: " + ClassID + " - " + InstanceID);

            base.Create(myView, entity);

            // This full-size layout holds only the caption, so its alignment can move the caption
            // between the bottom and top of the tile.
            titleLayout = new Layout(LayoutTypes.Frame)
            {
                UnitSize = viewSize
            };
            titleLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            titleLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            titleLayout.LayoutParam.Align = Aligns.BottomLeft;
            myView.Add(titleLayout);

            //make imageT`ext`
            imageTextBox = new TextBox("C_TextBoxSingleLine_01")
            {
                ThemeTextColorChip = "CC_Basic1100",
                TextWeight = "QuavilorOneUI_600",
                PointSize = Constant.T24,
                UnitSizeHeight = 5,
                HorizontalAlign = HorizontalAlignment.Center,
                VerticalAlign = VerticalAlignment.Center,
            };
            // The caption ignores touch and tap input.
            imageTextBox.InputEnabler["Touch"] = false;
            imageTextBox.InputEnabler["Tap"] = false;
            //Title hidden initially
            imageTextBox.Hide();
            titleLayout.Add(imageTextBox);
            // Applies the entity's title and display mode right away, so the caption state is
            // correct before the first focus event.
            UpdateView(entity);
        }

        /**
		 * @brief Destroy My Object
		 * @post Destroy canvas object
		 * @return
		 * @since_tizen_tv 5.5
		 * @see Alloc
		 * @see Create
		 */
        public override void Destroy()
        {
            FSLogger.DebugC("Destroy " + ClassID + " - " + InstanceID);
            // The caption is released before the layout that holds it, then the base class tears
            // down the tile.
            EraseUtil.DisposeAndErase(ref imageTextBox);
            EraseUtil.DisposeAndErase(ref titleLayout);
            base.Destroy();
        }

        /**
        * @brief FocusIn event is delivered. VPHomeImageView object need to change it's state to focus.
        * @post change SelectView material to Focused Material in FocusedOut state
        * @return
        * @since_tizen_tv 5.5
        */
        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused " + ClassID + " - " + InstanceID);
            base.OnFocused(notifyEvent);
            // Runs after the base handler, because TextTileVisibility reads the Focused state the
            // base handler changes.
            TextTileVisibility();
        }

        /**
        * @brief FocusOut event is delivered. VPHomeImageView object need to change it's state to FocusedOut.
        * @post change SelectView material to Focused Material in Focused state
        * @return
        * @since_tizen_tv 5.5
        */
        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused " + ClassID + " - " + InstanceID);
            base.OnUnfocused(selected, notifyEvent);
            // Same order as in OnFocused: visibility is rechecked only after the base handler
            // clears focus.
            TextTileVisibility();
        }

        /**
        * @brief XmlEntity's component'sdata has update. VPHomeImageView object need to call UpdateView method.
        * @param[in] entity Xml  entity 
        * @post Update changed values of Data
        * @return
        * @since_tizen_tv 5.5
        */
        private void UpdateView(Entity entity)
        {
            UIData ui = GetUIData(entity);
            HomeExtension extension = GetHomeExtension(ui);
            // Reset tile' title
            imageTextBox.Text = ui.title ?? string.Empty;
            // A null, empty or whitespace title_display_mode, or a missing extension, falls back
            // to "AlwaysOn", so the caption shows in both focus states by default.
            titleShowAttribute = (string.IsNullOrWhiteSpace(extension?.title_display_mode)) ? "AlwaysOn":extension.title_display_mode;

            // The caption is two units narrower than the tile, leaving a one-unit margin on each
            // side when centred.
            imageTextBox.UnitSizeWidth = viewSize.Width - 2;
            // Resizes the layout to the current tile size so it matches the tile again after an
            // update.
            titleLayout.UnitSize = viewSize;
            // With no extension, the layout keeps the alignment and padding from the previous
            // update, or from Create on the first one.
            if (extension != null)
            {
                if (extension.is_lock)
                {
                    // A locked tile aligns the caption layout to the top instead of the bottom.
                    titleLayout.LayoutParam.Align = Aligns.TopLeft;
                    // Locked tiles pick caption padding, size and point size from the tile height
                    // in units: 36 gives padding 9, a 60x7 box and T32; 27 gives padding 6, a 44x6
                    // box and T28; any other height gives padding 5, a 36x5 box and T24.
                    if (MyFluxView.UnitSizeHeight == 36)
                    {
                        titleLayout.LayoutParam.Padding.Top = 9;
                        imageTextBox.UnitSize = new UnitSize(60, 7);
                        imageTextBox.PointSize = Constant.T32;
                    }
                    else if (MyFluxView.UnitSizeHeight == 27)
                    {
                        titleLayout.LayoutParam.Padding.Top = 6;
                        imageTextBox.UnitSize = new UnitSize(44, 6);
                        imageTextBox.PointSize = Constant.T28;
                    }
                    else
                    {
                        titleLayout.LayoutParam.Padding.Top = 5;
                        imageTextBox.UnitSize = new UnitSize(36, 5);
                        imageTextBox.PointSize = Constant.T24;
                    }
                }
                else
                {
                    // Unlocking resets the padding, alignment, caption height and point size,
                    // because an earlier update of the same tile may have applied the locked ones.
                    titleLayout.LayoutParam.Padding.Top = 0;
                    titleLayout.LayoutParam.Align = Aligns.BottomLeft;
                    imageTextBox.UnitSizeHeight = 5;
                    imageTextBox.PointSize = Constant.T24;
                }
            }
            TextTileVisibility();
        }
        /**
        * @brief Image Tile Text Visibility
        * Settings -> Set Up Channel Logo Theme 
        * AlwaysOn -> Text is displayed in all states, HighlightedOnly -> Text is displayed only when focused, UnfocusedOnly -> Text is displayed only when unfocused.
        * @return
        */
        private void TextTileVisibility()
        {
            // Returns early when Create has not yet built the caption or Destroy has released it,
            // since focus events can arrive outside that window.
            if (titleLayout == null || imageTextBox == null)
            {
                return;
            }
	        if (Focused)
	        {
	            // Any mode other than the three named values matches no case, so the caption keeps
	            // whatever visibility it already had; after Create that is hidden.
	            switch (titleShowAttribute)
		        {
			        case "AlwaysOn":	//title_display_mode value
			        case "HighlightedOnly":
				        imageTextBox.Show();
				        break;
			        case "UnfocusedOnly":
				        imageTextBox.Hide();
				        break;
		        }
	        }
            else
            {
                switch (titleShowAttribute)
                {
                    case "AlwaysOn":
                    case "UnfocusedOnly":
                        imageTextBox.Show();
                        break;
                    case "HighlightedOnly":
                        imageTextBox.Hide();
                        break;
                }
            }
            // Re-runs layout after a visibility change so the caption's placement is recalculated.
            titleLayout.UpdateLayout();
        }

        /**
        * @brief XmlEntity's component updated data. VPHomeImageView object need to call UpdateView method.
        * @param[in] entity Xml  entity
        * @post
        * @return
        * @since_tizen_tv 5.5
        * @see UpdateView
        */
        public override void Update(Entity entity)
        {
            base.Update(entity);
            // The base class is updated first, so viewSize and the tile height used by UpdateView
            // reflect the new entity.
            UpdateView(entity);
        }

        /** 
        * @brief DoxyGen Info method
        */
        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
