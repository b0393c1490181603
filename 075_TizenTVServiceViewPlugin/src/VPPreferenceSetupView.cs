using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.NUI;

namespace Tizen.TV.Service.ViewPlugin
{
    /// \addtogroup VPLification
    /// @{
    /// \brief ViewPlugin for display preview for setup.
    internal class VPPreferenceSetupView : ViewPluginBase
    {
        ///< ClassID : PreferenceSetupView, This parameter is used to create an instance of the ViewPlugin for display preview for setup.
        public static readonly string CLASS_ID = "PreferenceSetupView";
        ///< Doxygen for export ViewPlugin information to json for UX team. Description : This ViewPlugin is used to display preview for setup(ex: SmartThings setup).
        public static readonly string DOXYGEN = "This ViewPlugin is used to display preview for setup(ex: SmartThings setup)." +
                                                "\n@Required Item : unfocused_bg_icon, title, subtitle"+
                                                "\n@Extension : btn_text";

        private Layout bgLayout = null;
        private TextBox description = null;
        private ButtonBasicText button = null;  ///< Button that calls the "Setup" process.

        /// <summary>
        /// Description (125 x 21) and button (43 x 9) are laid out inside this 208 x 44 tile.
        /// </summary>
        private UnitSize totalSize = new UnitSize(208, 44);
        private UnitSize titleSize = new UnitSize(125, 21);
        private UnitSize buttonSize = new UnitSize(43, 9);

        /// <summary>Json data structure use to paring extension</summary>
        private class ButtonExtension
        {
            /// <summary>
            /// The property name matches the "btn_text" key in the extension JSON.
            /// </summary>
            public string btn_text { get; set; }
        }

        /// \brief VPPreferenceSetupView constructor
        public VPPreferenceSetupView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        /// \brief Static function to allocate an instance of VPPreferenceSetupView.
        /// \param[in] parent ViewPlugin parent.
        /// \param[in] instanceId Identify same ViewPlugin shared same data.
        /// \return Allocated ViewPlugin instance
        public static new ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : " + instanceId + " " + CLASS_ID);
            return new VPPreferenceSetupView(parent, CLASS_ID, instanceId);
        }

        /// \brief Create function
        /// This function create contents instance of VPPreferenceSetupView ViewPlugin
        /// \param[in] myView Owner of VPPreferenceSetupView.
        /// \param[in] entity An entity includes user setting, state and data for VPPreferenceSetupView.
        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC("Create: " + ClassID + " - " + InstanceID);

            base.Create(myView, entity);

            bgLayout = new Layout(LayoutTypes.Absolute) { UnitSize = totalSize };

            // Padding and gap place the description 5 units from the left and 6 from the top, with
            // 3 units between the description and the button.
            bgLayout.LayoutParam.ItemGap = 3;
            bgLayout.LayoutParam.Padding.Left = 5;
            bgLayout.LayoutParam.Padding.Top = 6;

            myView.Add(bgLayout);

            // Parts are created after bgLayout is added to the view, because they are added into
            // bgLayout.
            CreateParts();

            // The first update runs during Create so the tile shows content and gets the right
            // focusability without waiting for an Update call.
            UpdateView(entity);
        }

        /// <summary>
        /// Create UI components such as textboxes or buttons which VPPreferenceSetupView used.
        /// </summary>
        private void CreateParts()
        {
            description = new TextBox("C_TextBoxMultiLine_01") { UnitSize = titleSize, ThemeTextColorChip = "CC_Basic1100", TextWeight = "QuavilorOneUI_500", PointSize = Constant.T32, OverflowOption = TextBox.OverFlowOption3, HorizontalAlign = HorizontalAlignment.Begin };
            // Touch and tap are disabled on the description and button, so only focus navigation
            // reaches the tile.
            description.InputEnabler["Touch"] = false;
            description.InputEnabler["Tap"] = false;
            bgLayout.Add(description);

            // Minimum, maximum and unit size are all the same, so the button never resizes to fit
            // its text; long labels are truncated below instead.
            button = new ButtonBasicText("C_ButtonBasicText_01") { UnitSize = buttonSize, MinimumUnitSize = buttonSize, MaximumUnitSize = buttonSize };
            button.InputEnabler["Touch"] = false;
            button.InputEnabler["Tap"] = false;
            if (button.GetElement("Label") is TextBox btn)
            {
                btn.OverflowOption = TextOverflowOptions.Truncate;
            }
            bgLayout.Add(button);
        }

        /// <summary>
        /// Destroy UI components such as textboxes or buttons which VPPreferenceSetupView used.
        /// </summary>
        private void DestroyParts()
        {
            // Children are disposed before bgLayout, which is disposed afterwards in Destroy.
            EraseUtil.DisposeAndErase(ref button);
            EraseUtil.DisposeAndErase(ref description);
        }

        /// \brief Destroy function
        /// This function destroy any loacl variables and unregister event handler.
        /// it should be called when ViewPlugin is released to avoid memory leak or un-expected behavior.
        public override void Destroy()
        {
            FSLogger.DebugC("Destroy " + ClassID + " - " + InstanceID);
            // Parts are released before the base Destroy so the base still owns a valid view while
            // children are removed.
            DestroyParts();
            EraseUtil.DisposeAndErase(ref bgLayout);
            base.Destroy();
        }

        /// \brief OnFocused function
        /// This function update contents of ViewPlugin by data of entity when focus of ViewPlugin is focused.
        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused " + ClassID + " - " + InstanceID);
            base.OnFocused(notifyEvent);
            // OnFocused and OnUnfocused use button directly, so they rely on Create having run and
            // Destroy not yet having run.
            button.SetFocus();
        }

        /// \brief OnUnfocused function
        /// This function update contents of ViewPlugin by data of entity when focus of ViewPlugin is unfocused.
        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused " + ClassID + " - " + InstanceID);
            base.OnUnfocused(selected, notifyEvent);
            button.KillFocus();
        }

        /// \brief Update function
        /// This function update contents of ViewPlugin by data of entity.
        /// \param[in] entity An entity includes user setting, state and data for VPPreferenceSetupView.
        public override void Update(Entity entity)
        {
            FSLogger.DebugC("Update " + ClassID + " - " + InstanceID);
            base.Update(entity);
            UpdateView(entity);
        }

        /// \brief UpdateView function
        /// This function update contents of ViewPlugin by data of entity.
        /// \param[in] entity An entity includes user setting, state and data for VPPreferenceSetupView.
        private void UpdateView(Entity entity)
        {
            // Both the owning view and the layout are reset to the fixed 208 x 44 unit size on
            // every update, and NoScale keeps the tile from being scaled.
            MyFluxView.UnitSize = totalSize;
            bgLayout.UnitSize = totalSize;

            NoScale = true;

            var json = new JsonMap();
            // A null entity or element passes null to Parse, and the lookups below then read from
            // the empty map.
            json.Parse(entity?.CurrentElement?.UIJson);


            var imagePath = json.GetValueStr(json.GetNode("unfocused_bg_icon"));
            // The background image is only assigned when a non-empty path differs from the current
            // one, so a missing icon keeps the previous image and an unchanged path does not
            // reload it.
            if (!string.IsNullOrEmpty(imagePath) && bgLayout.BackgroundImage != imagePath)
            {
                FSLogger.DebugC("imagePath = " + imagePath);
                bgLayout.BackgroundImage = imagePath;
            }

            description.Text = json.GetValueStr(json.GetNode("subtitle"));
            FSLogger.DebugC("descriptionSize = " + description.UnitSizeWidth + ", " + description.UnitSizeHeight);
            description.UpdateLayout();

            // Button text comes from the optional "extension.btn_text" key; when it is missing or
            // empty the tile is made non-focusable and the button is hidden, so the tile shows
            // only the image and description.
            var extension = json.GetValueStr(json.GetNode("extension.btn_text"));
            if (!string.IsNullOrEmpty(extension))
                {
                    Focusable = true;
                    button.Text = extension;
                    button.Show();
                    // Focus state is synchronized here because Update can arrive while the tile is
                    // already focused; without this a newly shown button would not take focus
                    // until the next focus change.
                    if (Focused)
                    {
                        button.SetFocus();
                    }
                    else
                    {
                        button.KillFocus();
                    }
                }
                else
                {
                    Focusable = false;
                    button.Hide();
                }
            bgLayout.UpdateLayout();
            // The parsed map is disposed only after all values are read; every string taken from
            // it is assigned before this point.
            json.Dispose();
        }
        /// \copydoc ViewPluginBase::UnfocusedUnitSize()
        public override UnitSize UnfocusedUnitSize()
        {
            // The unfocused size is the view's current size, which UpdateView fixes to totalSize.
            return MyFluxView.UnitSize;
        }

        /// \copydoc ViewPluginBase::Doxygen()
        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
    /// @}
}
