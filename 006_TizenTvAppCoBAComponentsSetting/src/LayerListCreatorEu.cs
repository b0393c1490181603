/*
 * Builds the ordered setting component list for the EU layout. After the shared prefix,
 * energy-saving solution comes before the BT and network entries. Auto motion, game mode, contrast
 * enhancer, color space and PiP are added only when their config or manufacturer checks pass.
 * Audio language is added without conditions.
 */
using System.Collections.Generic;
using Tizen.Tv.App.CoBA.Components.Setting;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting;

/// <summary>
/// Creates a layout classLayouts
/// </summary>
public sealed class LayerListCreatorEu : LayerListCreator
{
    /// <summary>
    /// Gets layer creator component list.
    /// </summary>
    /// <returns> component list </returns>
    public override List<string> ComponentList()
    {
        FSLogger.DebugC("LayerListCreatorEu start");
        List<string> lRetList = new List<string>();

        AddPrefixComponent(lRetList);

        // General
        lRetList.Add(CompSettingEnergySavingSolution.CLASS_ID);

        AddBTNetwork(lRetList, false);

        lRetList.Add(LayerListCreator.MULTIVIEW_CLASS_ID);
        // Picture
        lRetList.Add(CompSettingSleepTimer.CLASS_ID);
        AddGameMode(lRetList);
        AddEnergySaving(lRetList);
        lRetList.Add(CompSettingSubtitle.CLASS_ID);
        AddAutoMotion(lRetList);

        // Sound
        lRetList.Add(CompSettingAudioLang.CLASS_ID);
        lRetList.Add(CompSettingAudioFormat.CLASS_ID);

        // Contrast enhancer, color space and game mode share one manufacturer lookup, which is
        // cached after the first call.
        AddContrastEnhancer(lRetList);
        lRetList.Add(CompSettingColorTone.CLASS_ID);
        lRetList.Add(CompSettingPictureSize.CLASS_ID);

        AddPip(lRetList);
        AddColorSpace(lRetList);

        lRetList.Add(CompSettingAuraCast.CLASS_ID);
        AddSupport(lRetList);

        // Home Experience
        lRetList.Add(CompSettingStoreDemo.CLASS_ID);

        return lRetList;
    }
}
