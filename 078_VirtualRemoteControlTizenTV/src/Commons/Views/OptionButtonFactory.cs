/*
 * Builds round image-tile buttons for menu item ids and caches them, so each id maps to one shared
 * instance until Destroy runs. GetButton looks the id up in the pool. On a miss it calls
 * CreateButton, lays the new tile out once and stores it before returning the pooled entry.
 * CreateButton resets the plate and icon color presets to null, then a switch on the id assigns a
 * plate preset, an icon overlay preset and per-state icon paths resolved through GetImagePath.
 * Destroy disposes every pooled tile and empties the pool, after which GetButton builds fresh
 * tiles.
 */
using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TizenTV.Utils;

namespace VirtualRemoteControl.TizenTV.Commons.Views
{
    /// <summary>
    /// The only state is the pool, so one factory instance scopes the lifetime of every button it
    /// hands out. Two separate factories would each build their own tile for the same id, and each
    /// tile would be disposed only by its own factory's Destroy.
    /// </summary>
    class OptionButtonFactory
    {
        /// <summary>
        /// Maps each menu item id to the single tile built for it. Entries are added only by
        /// GetButton after a miss and removed only all at once by Destroy. So a key present here
        /// always points at a tile that has already been configured by CreateButton and had
        /// UpdateLayout called on it.
        /// </summary>
        private Dictionary<MenuItemId, ImageTileBasic> _btnPool = new Dictionary<MenuItemId, ImageTileBasic>();

        /// <summary>
        /// Returns the cached tile for the id, building it on first request. Repeated calls with
        /// the same id return the same object, so a caller that changes the tile's properties
        /// changes them for every later caller too. Example: GetButton(MenuItemId.Red) called twice
        /// builds one tile on the first call and returns that same reference on the second, with no
        /// further configuration or layout work.
        /// </summary>
        public ImageTileBasic GetButton(MenuItemId menuItemId)
        {
            // The ContainsKey check guards the Add below, which would throw for a key already in
            // the dictionary. Ids are enum values, so there is no null key to handle.
            if (!_btnPool.ContainsKey(menuItemId))
            {
                // Any id produces a tile here, including ids the switch in CreateButton has no
                // case for. Unmatched ids get a tile with null presets and no state images set by
                // this class.
                var myButton = CreateButton(menuItemId);
                // Layout runs here only, once, after CreateButton has applied every preset and
                // state image, so the computed layout matches the final configuration. Cached
                // tiles are returned later without another layout pass, so property changes made
                // afterwards by callers are not followed by a layout call from this class.
                myButton.UpdateLayout();
                // Storing after layout means the pool never holds a tile that skipped
                // UpdateLayout. If CreateButton or UpdateLayout throws, nothing is added, and the
                // next call for that id tries again from scratch.
                _btnPool.Add(menuItemId, myButton);
            }
            // After the miss branch has added the entry, this single indexer lookup serves both
            // the hit and the miss path, so it cannot fail with a missing key.
            return _btnPool[menuItemId];
        }

        /// <summary>
        /// Releases every tile built so far. Tiles a caller still holds from GetButton are disposed
        /// as well, so those references must not be used after this call. The factory stays usable:
        /// the pool is empty afterwards and the next GetButton rebuilds tiles on demand. Calling it
        /// twice in a row does nothing more to the pool, because the second loop sees no entries.
        /// </summary>
        public void Destroy()
        {
            // Disposal happens inside the loop and Clear only after it, because removing entries
            // while enumerating the dictionary would invalidate the enumerator and throw.
            foreach (var menuItemIdToBtn in _btnPool)
            {
                // Only the value is disposed; the key is an enum and needs no cleanup.
                menuItemIdToBtn.Value.Dispose();
            }
            // Dropping the disposed references keeps GetButton from handing out a disposed tile.
            // Without this, the ContainsKey check would still succeed for every old id and return
            // the dead tile.
            _btnPool.Clear();
        }

        /// <summary>
        /// Constructs and configures one tile for the id without touching the pool; GetButton adds
        /// the result itself. Common settings go first, then the switch overrides the color presets
        /// and adds state images per id. Every case writes the same three kinds of settings: plate
        /// preset, overlay preset and state image paths. A new id therefore needs a new case here
        /// to appear with an icon; otherwise it keeps the null defaults.
        /// </summary>
        private ImageTileBasic CreateButton(MenuItemId menuItemId)
        {
            // The string passed to the constructor names the tile style used. A UnitSize of 8 by 8
            // and a Round background plate are applied to every id alike, so all option buttons
            // share one size and shape and only colors and icons differ between them.
            var button = new ImageTileBasic("C_ImageTileBasic_03")
            {
                UnitSize = new UnitSize(8, 8),
                BackgroundPlateType = "Round",
            };

            // Setting for basic color preset
            button.ThemeColor["PlaneColorInternal"].ColorPreset = null;
            // Enables the overlay color for the main image for every id, since no case turns it
            // off; the preset assigned in the switch then decides which theme color the overlay
            // uses.
            button.MainImageUseOverlayColor = true;
            // This null, like the plate preset reset just above it, is only the fallback for ids
            // without a case. Each case replaces both values, so only unmatched ids keep null.
            button.MainImageThemeOverlayColorPreset = null;

            // Setting for member state
            switch (menuItemId)
            {
                // The most common pattern starts here: plate and overlay both use
                // CP_Control_Option, and one icon file serves Normal, Focused and Hovered, with no
                // Selected image set. Each image is stored under the MainImageResourceURL property
                // for its StateUtility state. Option_TVKey_Antenna_Type further down repeats this
                // exact configuration with the same antenna file.
                case MenuItemId.Option_Antenna:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_antenna.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_antenna.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_antenna.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Same single-icon pattern as the antenna case, with the bd_power icon. Only the
                // file name differs, so a change to the shared pattern has to be repeated in each
                // case that uses it.
                case MenuItemId.Option_BDPower:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_bd_power.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_bd_power.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_bd_power.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // One of three cases that set a Selected image. Normal, Focused and Selected each
                // get their own _n, _f and _s file, and Hovered reuses the focused file so
                // hovering looks like focus. Both plate and overlay use CP_Plane110 here instead
                // of CP_Control_Option.
                case MenuItemId.Option_BDSettings:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_bdplayersettings_n.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_bdplayersettings_f.svg"));
                    button.UpdateStateProperty(StateUtility.Selected, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_bdplayersettings_s.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_bdplayersettings_f.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Plane110";
                    break;
                // The color key cases (Blue, Green, Red, Yellow and their lettered variants) all
                // follow the single-icon CP_Control_Option pattern, each with its own file, such
                // as control_icon_blue.svg here.
                case MenuItemId.Blue:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_blue.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_blue.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_blue.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Lettered variants append an underscore and the lowercase letter to the color's
                // file name, so BlueB maps to control_icon_blue_b.svg.
                case MenuItemId.BlueB:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_blue_b.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_blue_b.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_blue_b.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // BlueD follows the same naming rule with the d suffix, giving
                // control_icon_blue_d.svg for all three of its states.
                case MenuItemId.BlueD:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_blue_d.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_blue_d.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_blue_d.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Same rule with the x suffix. The set of letters differs per color (Blue has B, D
                // and X; Green has A, B and D; Red has A, B and C; Yellow has A, C and Y), so not
                // every color has the same variants.
                case MenuItemId.BlueX:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_blue_x.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_blue_x.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_blue_x.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern with the bscs4k file for Normal, Focused
                // and Hovered.
                case MenuItemId.Option_BSCS4K:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_bscs4k.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_bscs4k.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_bscs4k.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon pattern with the cablebox_power file; the plate and overlay presets
                // match the other CP_Control_Option cases.
                case MenuItemId.Option_CableBoxPower:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cablebox_power.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cablebox_power.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cablebox_power.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // The cableboxmenu file is also used by Recallmenu below, but there it is paired
                // with CP_Plane110 and CP_Info1100 presets, so the two ids show the same icon in
                // different colors.
                case MenuItemId.Option_CableBoxMenu:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cableboxmenu.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cableboxmenu.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cableboxmenu.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon pattern; the file for this id is the short name control_icon_cf.svg
                // rather than one spelled after the member name.
                case MenuItemId.Option_ChannelFilter:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cf.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cf.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cf.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon pattern; the file name keeps the uppercase CI, and the path string
                // is passed to ImagePathUtility exactly as written here.
                case MenuItemId.Option_CIMenu:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_CI_menu.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_CI_menu.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_CI_menu.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern with the cs file for all three states.
                case MenuItemId.Option_CS:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cs.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cs.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cs.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Digit maps to control_icon_d.svg, a file name that does not follow the member
                // name, so changing the icon for this id means changing that file reference here.
                case MenuItemId.Digit:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_d.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_d.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_d.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern with the dash file.
                case MenuItemId.Option_Dash:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_dash.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_dash.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_dash.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern with the data file.
                case MenuItemId.Option_Data:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_data.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_data.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_data.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // First of six cases (DiscMenu, Home, Recallmenu, ScheduleManager, SelectDevice,
                // TitleMenu) that pair a CP_Plane110 plate with a CP_Info1100 icon overlay and set
                // the overlay before the plate. Each uses one file for Normal, Focused and Hovered
                // and sets no Selected image.
                case MenuItemId.Option_DiscMenu:
                    button.MainImageThemeOverlayColorPreset = "CP_Info1100";
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_discmenu.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_discmenu.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_discmenu.svg"));
                    break;
                // Single-icon CP_Control_Option pattern with the disktray file.
                case MenuItemId.Option_DiskTray:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_disktray.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_disktray.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_disktray.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Second case with a Selected image, using the same _f and _s files for focus,
                // hover and selection as BDSettings, but a Normal file without a suffix.
                // RecordingMngTSRecordings below uses the identical four files and the same
                // CP_Plane110 presets.
                case MenuItemId.LivetvRecordings:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_livetv_recordings.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_livetv_recordings_f.svg"));
                    button.UpdateStateProperty(StateUtility.Selected, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_livetv_recordings_s.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_livetv_recordings_f.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Plane110";
                    break;
                // Single-icon CP_Control_Option pattern with the enter file.
                case MenuItemId.Option_Enter:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_enter.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_enter.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_enter.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon pattern; Fastforward uses the short file name control_icon_ff.svg.
                case MenuItemId.Option_Fastforward:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_ff.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_ff.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_ff.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Plain Green uses control_icon_green.svg with no letter suffix, like the other
                // unlettered color keys.
                case MenuItemId.Green:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_green.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_green.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_green.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // GreenA follows the color-plus-letter naming rule, giving
                // control_icon_green_a.svg.
                case MenuItemId.GreenA:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_green_a.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_green_a.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_green_a.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // GreenB maps to control_icon_green_b.svg under the same naming rule.
                case MenuItemId.GreenB:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_green_b.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_green_b.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_green_b.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // GreenD maps to control_icon_green_d.svg under the same naming rule.
                case MenuItemId.GreenD:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_green_d.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_green_d.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_green_d.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Home uses the stbhome file with the CP_Plane110 plate and CP_Info1100 overlay,
                // like DiscMenu above.
                case MenuItemId.Option_Home:
                    button.MainImageThemeOverlayColorPreset = "CP_Info1100";
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_stbhome.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_stbhome.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_stbhome.svg"));
                    break;
                // Single-icon CP_Control_Option pattern with the hts_power file.
                case MenuItemId.Option_HTSPower:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_hts_power.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_hts_power.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_hts_power.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern with the hts_source file.
                case MenuItemId.Option_HTSSource:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_hts_source.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_hts_source.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_hts_source.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern with the info file.
                case MenuItemId.Option_Info:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_info.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_info.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_info.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // InfoPrev and Option_Previous both show control_icon_prev.svg with identical
                // presets, so the two ids are drawn the same.
                case MenuItemId.InfoPrev:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_prev.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_prev.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_prev.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // InfoRew and Option_Rewind both use control_icon_rew.svg with identical presets.
                case MenuItemId.InfoRew:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_rew.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_rew.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_rew.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern with the next file.
                case MenuItemId.InfoNext:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_next.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_next.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_next.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern; InfoOption maps to
                // control_icon_option.svg.
                case MenuItemId.InfoOption:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_option.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_option.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_option.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // InfPlay maps to control_icon_playdisc.svg, a file name not derived from the
                // member name.
                case MenuItemId.InfPlay:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_playdisc.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_playdisc.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_playdisc.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // PlaypauseSingle and PlaypauseRecording both use
                // control_icon_playpause.svg.
                case MenuItemId.PlaypauseSingle:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_playpause.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_playpause.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_playpause.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern with the power file.
                case MenuItemId.Option_Power:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_power.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_power.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_power.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Same file and presets as InfoPrev above.
                case MenuItemId.Option_Previous:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_prev.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_prev.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_prev.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Reuses the cableboxmenu icon from Option_CableBoxMenu but with the CP_Plane110
                // plate and CP_Info1100 overlay group, so it looks different from that id.
                case MenuItemId.Recallmenu:
                    button.MainImageThemeOverlayColorPreset = "CP_Info1100";
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cableboxmenu.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cableboxmenu.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_cableboxmenu.svg"));
                    break;
                // Single-icon CP_Control_Option pattern with the recall file, a different file
                // from the cableboxmenu icon that Recallmenu uses.
                case MenuItemId.Option_Recall:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_recall.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_recall.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_recall.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern with the record file.
                case MenuItemId.Option_Record:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_record.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_record.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_record.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Identical to LivetvRecordings above, including the Selected image; changing one
                // case without the other makes the two ids look different.
                case MenuItemId.RecordingMngTSRecordings:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_livetv_recordings.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_livetv_recordings_f.svg"));
                    button.UpdateStateProperty(StateUtility.Selected, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_livetv_recordings_s.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_livetv_recordings_f.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Plane110";
                    break;
                // Single-icon CP_Control_Option pattern with the relatedmenu file.
                case MenuItemId.Option_RelatedMenus:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_relatedmenu.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_relatedmenu.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_relatedmenu.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Same file and presets as InfoRew above.
                case MenuItemId.Option_Rewind:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_rew.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_rew.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_rew.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Part of the CP_Plane110 and CP_Info1100 group, with the schedulemanager file.
                case MenuItemId.Option_ScheduleManager:
                    button.MainImageThemeOverlayColorPreset = "CP_Info1100";
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_schedulemanager.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_schedulemanager.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_schedulemanager.svg"));
                    break;
                // Part of the CP_Plane110 and CP_Info1100 group, with the selectdevice file.
                case MenuItemId.Option_SelectDevice:
                    button.MainImageThemeOverlayColorPreset = "CP_Info1100";
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_selectdevice.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_selectdevice.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_selectdevice.svg"));
                    break;
                // Single-icon pattern; the file name keeps the mixed-case signalInfo as written.
                case MenuItemId.Option_SignalInfo:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_signalInfo.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_signalInfo.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_signalInfo.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern with the soundmode file.
                case MenuItemId.Option_SoundMode:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_soundmode.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_soundmode.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_soundmode.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern with the stop file.
                case MenuItemId.Option_Stop:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_stop.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_stop.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_stop.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern with the teletext file.
                case MenuItemId.Option_Teletext:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_teletext.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_teletext.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_teletext.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern, using the telestrial file name as
                // written.
                case MenuItemId.Option_Terrestrial:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_telestrial.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_telestrial.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_telestrial.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Single-icon CP_Control_Option pattern with the timeshift file.
                case MenuItemId.Option_TimeShift:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_timeshift.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_timeshift.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_timeshift.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Last of the CP_Plane110 and CP_Info1100 group, with the titlemenu file.
                case MenuItemId.Option_TitleMenu:
                    button.MainImageThemeOverlayColorPreset = "CP_Info1100";
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane110";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_titlemenu.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_titlemenu.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_titlemenu.svg"));
                    break;
                // Single-icon CP_Control_Option pattern with the tools file.
                case MenuItemId.Option_Tools:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_tools.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_tools.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_tools.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Same antenna file and presets as Option_Antenna, so both ids look the same.
                case MenuItemId.Option_TVKey_Antenna_Type:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_antenna.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_antenna.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_antenna.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                case MenuItemId.PlaypauseRecording:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_playpause.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_playpause.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_playpause.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // RedA maps to control_icon_red_a.svg under the color-plus-letter naming rule.
                case MenuItemId.RedA:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_red_a.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_red_a.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_red_a.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // YellowC maps to control_icon_yellow_c.svg under the same rule.
                case MenuItemId.YellowC:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_yellow_c.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_yellow_c.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_yellow_c.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Plain Red uses control_icon_red.svg without a letter suffix.
                case MenuItemId.Red:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_red.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_red.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_red.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // Plain Yellow uses control_icon_yellow.svg without a letter suffix.
                case MenuItemId.Yellow:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_yellow.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_yellow.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_yellow.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // RedC maps to control_icon_red_c.svg.
                case MenuItemId.RedC:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_red_c.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_red_c.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_red_c.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // YellowA maps to control_icon_yellow_a.svg.
                case MenuItemId.YellowA:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_yellow_a.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_yellow_a.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_yellow_a.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // RedB maps to control_icon_red_b.svg.
                case MenuItemId.RedB:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_red_b.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_red_b.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_red_b.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
                // YellowY maps to control_icon_yellow_y.svg, the last color variant handled.
                case MenuItemId.YellowY:
                    button.ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Control_Option";
                    button.UpdateStateProperty(StateUtility.Normal, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_yellow_y.svg"));
                    button.UpdateStateProperty(StateUtility.Focused, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_yellow_y.svg"));
                    button.UpdateStateProperty(StateUtility.Hovered, "MainImageResourceURL", GetImagePath("option_color_buttons/control_icon_yellow_y.svg"));
                    button.MainImageThemeOverlayColorPreset = "CP_Control_Option";
                    break;
            }
            // Falling out of the switch without a matching case returns the tile with the defaults
            // set before it: null plate and overlay presets, overlay enabled, and no state images
            // from this method. Nothing signals an unhandled id.
            return button;
        }
        /// <summary>
        /// Every icon path in this class goes through this helper, so how image files are located
        /// is decided in ImagePathUtility rather than in each case.
        /// </summary>
        private string GetImagePath(string fileName)
        {
            // Callers pass names relative to the option_color_buttons folder, and the returned
            // string is stored directly as the MainImageResourceURL for a state.
            return ImagePathUtility.GetFilePath(fileName);
        }
    }
}
