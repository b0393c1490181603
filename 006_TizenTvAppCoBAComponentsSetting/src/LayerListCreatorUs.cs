/*
 * Builds the ordered setting component list for the US layout: the shared prefix, the trailing BT
 * and network entries, and then picture, caption, sound and energy items. Game mode and auto
 * motion are added only when the manufacturer and config checks pass. Both the energy-saving
 * solution and energy-saving entries are added.
 */
using System.Collections.Generic;
using Tizen.Tv.App.CoBA.Components.Setting;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting;

/// <summary>
/// Creates a layout classLayouts
/// </summary>
public sealed class LayerListCreatorUs : LayerListCreator
{
    /// <summary>
    /// Gets layer creator component list.
    /// </summary>
    /// <returns> component list </returns>
    public override List<string> ComponentList()
    {
        FSLogger.DebugC("LayerListCreatorUs start");

        List<string> lRetList = new List<string>();

        AddPrefixComponent(lRetList);

        // General
        AddBTNetwork(lRetList, false);

        lRetList.Add(LayerListCreator.MULTIVIEW_CLASS_ID);
        // Picture
        lRetList.Add(CompSettingSleepTimer.CLASS_ID);
        AddGameMode(lRetList);

        lRetList.Add(CompSettingCaption.CLASS_ID);

        lRetList.Add(CompSettingAudioFormat.CLASS_ID);

        // Auto motion is added only when KEY_AUTO_MOTION_MODE_SUPPORT reads true from the config
        // adapter.
        AddAutoMotion(lRetList);
        lRetList.Add(CompSettingColorTone.CLASS_ID);
        lRetList.Add(CompSettingEnergySavingSolution.CLASS_ID);

        // Energy Saving
        AddEnergySaving(lRetList);

        // General
        lRetList.Add(CompSettingAuraCast.CLASS_ID);
        AddSupport(lRetList);

        // Home Experience
        lRetList.Add(CompSettingStoreDemo.CLASS_ID);

        return lRetList;
    }
}
