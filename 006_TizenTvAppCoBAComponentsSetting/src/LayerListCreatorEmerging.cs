/*
 * Builds the ordered list of setting component IDs for the emerging-market layout. The shared
 * prefix comes first from the base class, then the remaining network, picture, sound, channel,
 * energy, general and demo entries. Several entries depend on device state: game mode on the
 * manufacturer check, PiP on the display count, and audio language on the broadcast standard,
 * tuner support and tuner counts checked here. The list's order is the order of the calls.
 */
using System.Collections.Generic;
using Tizen.Tv.App.CoBA.Components.Setting;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Components.Setting;

/// <summary>
/// Creates a layout classLayouts
/// </summary>
public sealed class LayerListCreatorEmerging : LayerListCreator
{
    /// <summary>
    /// Gets layer creator component list.
    /// </summary>
    /// <returns> component list </returns>
    public override List<string> ComponentList()
    {
        FSLogger.DebugC("LayerListCreatorEmerging start");
        List<string> lRetList = new List<string>();

        AddPrefixComponent(lRetList);

        // BT and network are added here only when ProjectorCommon.IsPremiere5OrFreestyle() is
        // false; when it is true the prefix has already added them.
        AddBTNetwork(lRetList, false);

        lRetList.Add(LayerListCreator.MULTIVIEW_CLASS_ID);
        // Picture
        AddGameMode(lRetList);
        lRetList.Add(CompSettingSubtitle.CLASS_ID);

        // Sound
        AddAudioLanguage(lRetList);

        // Channel
        lRetList.Add(CompSettingCaption.CLASS_ID);

        // PiP is skipped when the configured display count is 1; the returned flag is not used
        // here.
        AddPip(lRetList);

        // Energy Saving
        lRetList.Add(CompSettingEnergySavingSolution.CLASS_ID);

        // General
        lRetList.Add(CompSettingAuraCast.CLASS_ID);
        AddSupport(lRetList);

        lRetList.Add(CompSettingSleepTimer.CLASS_ID);
        // Home Experience
        lRetList.Add(CompSettingStoreDemo.CLASS_ID);

        return lRetList;
    }

    /// <summary>
    /// Add AudioLanguage menu
    /// </summary>
    /// <param name="componentList"> merdged component List</param>
    private void AddAudioLanguage(List<string> componentList)
    {
        // Any of the three checks can block the component; ATSC is checked before the tuner is
        // queried.
        if (CompSettingCommon.FlagATSC())
        {
            FSLogger.DebugC("ATSC region do not add audio language component");
            return;
        }
        if (!IsTunerSupport())
        {
            return;
        }

        if (FlagATVOnly())
        {
            FSLogger.DebugC("ATV Only do not add audio language component");
            return;
        }
        componentList.Add(CompSettingAudioLang.CLASS_ID);
    }

    /// <summary>
    /// Checking only Analog TV is support
    /// </summary>
    /// <returns>true </returns>
    private bool FlagATVOnly()
    {
        int lDTVcount = -1;
        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.KEY_NUM_OF_DTV, out lDTVcount);

        int lATVCount = -1;
        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.KEY_NUM_OF_ATV, out lATVCount);

        FSLogger.DebugC("KEY_NUM_OF_DTV: %d1 /KEY_NUM_OF_ATV: %d2", lDTVcount, lATVCount);
        // Analog-only means no digital tuners and at least one analog: DTV 0 with ATV 2 gives
        // true, while DTV 0 with ATV 0 gives false.
        if (lDTVcount == 0 && lATVCount != 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Is Tuner Support
    /// </summary>
    /// <returns> true if tuner support</returns>
    public static bool IsTunerSupport()
    {
        bool retVal = true;
        try
        {
            retVal = system_info.GetCustomBoolean("com.quavilor/featureconf/product.connectivity.rf_tuner_support");
            FSLogger.DebugC("[rf_tuner_support|%s1]", retVal ? "T" : "F");
        }
        catch (global::System.Exception e)
        {
            // A failed query falls back to true, so audio language can still be offered when the
            // feature key cannot be read.
            FSLogger.ErrorC("Exception:[IsTunerSupport] - %s1", e.Message);
            retVal = true;
        }

        return retVal;
    }
}
