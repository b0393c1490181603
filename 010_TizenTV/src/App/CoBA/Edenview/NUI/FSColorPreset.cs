/*
 * Registers the home screen's tile-view presets and its fixed color presets, and registers
 * system-icon color presets and color chip tables on request. One static list records both
 * registered preset names and JSON table paths, so repeated requests can be recognised. Three
 * ColorPreset subclasses fill the state-to-chip map: two with fixed chip names, one with the
 * colors passed in.
 */
using System.Collections.Generic;
using System.IO;

using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.UIFW.UIConfig;

using StateUtility = Tizen.TV.FLUX.Component.StateUtility;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    public class PresetController
    {
        /// <summary>
        /// Static and shared by both on-demand methods; it holds preset names and file paths alike.
        /// </summary>
        private static List<string> colorTableList = new List<string>();
        /// <summary>
        /// Registers four tile-view presets and two color presets under fixed names.
        /// </summary>
        public static void RegisterPresets()
        {

            // Tile view Layout
            PresetManager.RegisterPreset("SideBarItemTileViewPreset", typeof(SideBarItemTileViewPreset));
            PresetManager.RegisterPreset("SidebarItemCircleTileViewPreset", typeof(SidebarItemCircleTileViewPreset));
            PresetManager.RegisterPreset("VendorLogoTileViewPreset", typeof(VendorLogoTileViewPreset));
            PresetManager.RegisterPreset("TizenLogoTileViewPreset", typeof(TizenLogoTileViewPreset));

            {   //ColorPreset for ColorChipTable
                ColorPresetManager.RegisterColorPreset("CP_Home_Info_170", new FSColorPresetInfo170());
                ColorPresetManager.RegisterColorPreset("CP_Home_Basic_1100", new FSColorPresetBasic1100());
            }

        }

        /// <summary>
        /// Registers a name only once; null or empty names are ignored. A later call with the same
        /// name but different colors changes nothing.
        /// </summary>
        public static void RegisterSystemIconColorPreSet(string colorPreset, string normal = null, string selected = null, string disabled = null)
        {
            if (string.IsNullOrEmpty(colorPreset) == false && !colorTableList.Contains(colorPreset))
            {
                FSLogger.InfoC("Register ColorPreset : %s1", colorPreset);
                ColorPresetManager.RegisterColorPreset(colorPreset, new FSColorPresetSystemIcon(normal, selected, disabled));
                colorTableList.Add(colorPreset);
            }
        }

        public static void RegisterColorChipTable(string jsonFilePath) {
            using(new CheckTime()) {
                try
                {
                    // An already-listed path is skipped only if it contains the theme-resource
                    // package name. Any other listed path is loaded again on each call, though it
                    // is added to the list just once.
                    if(string.IsNullOrEmpty(jsonFilePath) ||  (colorTableList.Contains(jsonFilePath) && jsonFilePath.Contains("com.quavilor.tv.theme-resource")) )
                    {
                        return;
                    }
                    // A missing file is skipped without logging; exceptions from loading are
                    // logged and swallowed.
                    if (File.Exists(jsonFilePath))
                    {
                        FSLogger.InfoC("Register ColorChipTable : %s1", jsonFilePath);
                        ColorChipTable.Instance.UpdateColorChipTable(jsonFilePath);
                        if(!colorTableList.Contains(jsonFilePath))
                        {
                            colorTableList.Add(jsonFilePath);
                        }
                    }
                }
                catch (global::System.Exception e)
                {
                    FSLogger.Error(e);
                }
            }
        }
    }


    /// <summary>
    /// Unfocused normal, disabled and their checked variants use CC_Basic170; every selected state
    /// and every focused state uses CC_Basic2100.
    /// </summary>
    public class FSColorPresetInfo170 : ColorPreset
    {
        public FSColorPresetInfo170()
        {
            ColorPresetSet[StateUtility.Normal] = "CC_Basic170";
            ColorPresetSet[StateUtility.Selected] = "CC_Basic2100";
            ColorPresetSet[StateUtility.Disabled] = "CC_Basic170";

            ColorPresetSet[StateUtility.NormalFocused] = "CC_Basic2100";
            ColorPresetSet[StateUtility.SelectedFocused] = "CC_Basic2100";
            ColorPresetSet[StateUtility.DisabledFocused] = "CC_Basic2100";

            ColorPresetSet[StateUtility.NormalChecked] = "CC_Basic170";
            ColorPresetSet[StateUtility.SelectedChecked] = "CC_Basic2100";
            ColorPresetSet[StateUtility.DisabledChecked] = "CC_Basic170";

            ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_Basic2100";
            ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_Basic2100";
            ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_Basic2100";
        }
    }

    /// <summary>
    /// Same state layout as FSColorPresetInfo170, with CC_Basic1100 in place of CC_Basic170.
    /// </summary>
    public class FSColorPresetBasic1100 : ColorPreset
    {
        public FSColorPresetBasic1100()
        {
            ColorPresetSet[StateUtility.Normal] = "CC_Basic1100";
            ColorPresetSet[StateUtility.Selected] = "CC_Basic2100";
            ColorPresetSet[StateUtility.Disabled] = "CC_Basic1100";

            ColorPresetSet[StateUtility.NormalFocused] = "CC_Basic2100";
            ColorPresetSet[StateUtility.SelectedFocused] = "CC_Basic2100";
            ColorPresetSet[StateUtility.DisabledFocused] = "CC_Basic2100";

            ColorPresetSet[StateUtility.NormalChecked] = "CC_Basic1100";
            ColorPresetSet[StateUtility.SelectedChecked] = "CC_Basic2100";
            ColorPresetSet[StateUtility.DisabledChecked] = "CC_Basic1100";

            ColorPresetSet[StateUtility.NormalFocusedChecked] = "CC_Basic2100";
            ColorPresetSet[StateUtility.SelectedFocusedChecked] = "CC_Basic2100";
            ColorPresetSet[StateUtility.DisabledFocusedChecked] = "CC_Basic2100";
        }
    }

    public class FSColorPresetSystemIcon : ColorPreset
    {
        /// <summary>
        /// Only states with a given color are set; the checked states are never filled here.
        /// </summary>
        public FSColorPresetSystemIcon(string normal, string selected, string disabled)
        {
            if (string.IsNullOrEmpty(normal) == false)
            {
                // The normal color also covers all three focused states.
                ColorPresetSet[StateUtility.Normal] = normal;
                ColorPresetSet[StateUtility.NormalFocused] = normal;
                ColorPresetSet[StateUtility.SelectedFocused] = normal;
                ColorPresetSet[StateUtility.DisabledFocused] = normal;
            }
            else
            {
                // Without a normal color, the Normal state stays unset and only the focused states
                // get defaults, with disabled-focused using CC_Basic230.
                ColorPresetSet[StateUtility.NormalFocused] = "CC_Basic2100";
                ColorPresetSet[StateUtility.SelectedFocused] = "CC_Basic2100";
                ColorPresetSet[StateUtility.DisabledFocused] = "CC_Basic230";
            }

            if (string.IsNullOrEmpty(selected) == false)
            {
                ColorPresetSet[StateUtility.Selected] = selected;
            }
            if (string.IsNullOrEmpty(disabled) == false)
            {
                ColorPresetSet[StateUtility.Disabled] = disabled;
            }
        }
    }
}
