using System.Collections.Generic;
using Tizen.Tv.App.CoBA.Components.Setting;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Config;

namespace Tizen.Tv.App.CoBA.Components.Setting;

/// <summary>
/// Super Class of LayerListCreator
/// </summary>
 public abstract class LayerListCreator 
{
    /// <summary>
    /// Gets layer creator component list.
    /// </summary>
    /// <returns> component list </returns>
    public abstract List<string> ComponentList();

    /// <summary>
    /// Add component list
    /// </summary>
    /// <param name="componentList"> merdged component List</param>
    protected void AddPrefixComponent(List<string> componentList)
    {
        // Order here is the order shown on the panel, and every region list starts with this
        // block, so moving a line reorders all regions at once.
        componentList.Add(CompSettingMore.CLASS_ID);
        // Projector keystone and focus sit right after the first item; the second AddLuxo call
        // below adds the rest, so the pair must stay split with the true call first.
        AddLuxo(componentList, true);
        // Paired with AddBTNetwork(list, false) in each region list: exactly one of the two calls
        // adds the items, decided by IsPremiere5OrFreestyle.
        AddBTNetwork(componentList, true);
        componentList.Add(CompSettingSoundOutput.CLASS_ID);
        AddPictureSetup(componentList);
        AddPictureMode(componentList);
        componentList.Add(CompSettingSoundMode.CLASS_ID);
        // Added unconditionally for every region except the emulator, which does not call this
        // method.
        componentList.Add(this.AITECH_CLASS_ID);
        AddLuxo(componentList, false);
    }

    /// <summary>
    /// Add input device
    /// </summary>
    /// <param name="componentList"> merdged component List</param>
    protected void AddInputDevice(List<string> componentList)
    {
        if (!FSSystemProperty.IsTheWall)
        {
            componentList.Add(CompSettingInputDevice.CLASS_ID);
        }
    }

    /// <summary>
    /// Add picture mode
    /// </summary>
    /// <param name="componentList"> merdged component List</param>
    protected void AddPictureMode(List<string> componentList)
    {
        if (PictureModeCommon.FlagSupportPictureMode())
        {
            componentList.Add(CompSettingPictureMode.CLASS_ID);
        }
    }

    /// <summary>
    /// Add picture setup
    /// </summary>
    /// <param name="componentList"> merdged component List</param>
    protected void AddPictureSetup(List<string> componentList)
    {
        if (PictureModeCommon.FlagSupportPictureMode())
        {
            componentList.Add(CompSettingPictureSetup.CLASS_ID);
        }
    }

    /// <summary>
    /// Add auto motion
    /// </summary>
    /// <param name="componentList"> merdged component List</param>
    protected void AddAutoMotion(List<string> componentList)
    {
        // If the key cannot be read, configValue keeps its default false, so the item is left out.
        FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.KEY_AUTO_MOTION_MODE_SUPPORT, out bool configValue);

        FSLogger.DebugC("KEY_AUTO_MOTION_MODE_SUPPORT: %s1", configValue ? "T" : "F");
        if (configValue)
        {
            componentList.Add(CompSettingAutoMotion.CLASS_ID);
        }
    }

    /// <summary>
    /// Add pip
    /// </summary>
    /// <param name="componentList"> merdged component List</param>
    protected bool AddPip(List<string> componentList)
    {
        FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.KEY_MULTI_VIEW_NUMBER_OF_DISPLAY, out int configValue);
        FSLogger.DebugC("numberOfDisplay: %d1", configValue);

        // Only a display count of exactly 1 hides PIP; 0 or any other value still adds it. The
        // return value tells the caller whether the item was added.
        if (configValue == 1)
        {
            FSLogger.DebugC("PIP func does not supported");
            return false;
        }

        componentList.Add(CompSettingPip.CLASS_ID);
        return true;
    }

    /// <summary>
    /// Add projector
    /// </summary>
    /// <param name="componentList"> merdged component List</param>
    protected void AddProjector(List<string> componentList)
    {
        if (FSSystemProperty.IsProjector && FSSystemProperty.IsLightHome == false && !ProjectorCommon.FlagPremierM)
        {
            FSLogger.DebugC("AddProjector");
            componentList.Add(CompSettingPremireScreenfit.CLASS_ID);
        }
    }

    /// <summary>
    /// Add Luxo
    /// </summary>
    /// <param name="componentList"> merdged component List</param>
    protected void AddLuxo(List<string> componentList, bool front)
    {
        // Non-projector devices get nothing from either the front or the back call.
        if (FSSystemProperty.IsProjector == false)
            return;

        if (front)
        {
            componentList.Add(CompSettingLuxoKeystone.CLASS_ID);
            componentList.Add(CompSettingLuxoFocus.CLASS_ID);
            // ScaleMove is added exactly once per projector: at the front for Premiere5/Freestyle,
            // otherwise after PictureOff. Both branches must stay mirrored.
            if (ProjectorCommon.IsPremiere5OrFreestyle())
            {
                componentList.Add(CompSettingLuxoScaleMove.CLASS_ID);
            }
        }
        else
        {
            componentList.Add(CompSettingPictureOff.CLASS_ID);
            if (!ProjectorCommon.IsPremiere5OrFreestyle())
            {
                componentList.Add(CompSettingLuxoScaleMove.CLASS_ID);
            }
        }
    }

    /// <summary>
    /// Add BT device list and network
    /// </summary>
    /// <param name="componentList"> merdged component List</param>
    /// <param name="front"> true if added at the front</param>
    protected void AddBTNetwork(List<string> componentList, bool front)
    {
        // Same split as AddLuxo: the front call adds only for Premiere5/Freestyle and the back
        // call only for other models, so the pair never adds the items twice.
        if (front)
        {
            if (ProjectorCommon.IsPremiere5OrFreestyle())
            {
                componentList.Add(CompSettingBTDeviceList.CLASS_ID);
                componentList.Add(NETWORK_CLASS_ID);
            }
        }
        else
        {
            if (!ProjectorCommon.IsPremiere5OrFreestyle())
            {
                componentList.Add(CompSettingBTDeviceList.CLASS_ID);
                componentList.Add(NETWORK_CLASS_ID);
            }
        }
    }

    public static readonly string NETWORK_CLASS_ID = "s/setting.layer.network";
    public static readonly string MULTIVIEW_CLASS_ID = "s/setting.layer.multiview";
    public static readonly string TLOGGUIDE_CLASS_ID = "s/setting.layer.tlogguide";
    protected readonly string AITECH_CLASS_ID = "s/setting.layer.aitech";

    /// <summary>
    /// Add color space
    /// </summary>
    /// <param name="componentList"> merdged component List</param>
    protected void AddColorSpace(List<string> componentList)
    {
        if (IsQuavilorTv)
        {
            componentList.Add(CompSettingColorSpace.CLASS_ID);
        }
    }

    /// <summary>
    /// Add game mode
    /// </summary>
    /// <param name="componentList"> merdged component List</param>
    protected void AddGameMode(List<string> componentList)
    {
        if (IsQuavilorTv)
        {
            componentList.Add(CompSettingGameMode.CLASS_ID);
        }
    }

    /// <summary>
    /// Add Energy Saving
    /// </summary>
    /// <param name="componentList">component List</param>
    protected void AddEnergySaving(List<string> componentList)
    {
        componentList.Add(CompSettingEnergySaving.CLASS_ID);
    }

    /// <summary>
    /// Add support
    /// </summary>
    /// <param name="componentList">component List</param>
    public void AddSupport(List<string> componentList)
    {
        componentList.Add(CompSettingSupport.CLASS_ID);
    }

    /// <summary>
    /// Null means the manufacturer has not been read yet; after the first read the value is cached
    /// for the life of this instance.
    /// </summary>
    private bool? isQuavilorTv = null;
    /// <summary>
    /// Add ContrastEnhancer
    /// </summary>
    /// <param name="componentList">component List</param>
    protected void AddContrastEnhancer(List<string> componentList)
    {
        if (IsQuavilorTv)
        {
            componentList.Add(CompSettingContrastEnhancer.CLASS_ID);
        }
    }

    private bool IsQuavilorTv
    {
        get
        {
            try
            {
                if (isQuavilorTv == null)
                {
                    // Starts as true and is cleared only when the manufacturer string differs, so
                    // the cache holds a definite value before the comparison runs.
                    isQuavilorTv = true;
                    string lManufacturer = system_info.GetCustomString("com.quavilor/featureconf/product.manufacturer");
                    FSLogger.ErrorC("manufacturer: %s1", lManufacturer);

                    // Exact, case-sensitive comparison; a null or differently cased string counts
                    // as not matching.
                    if (lManufacturer != "Quavilor")
                    {
                        isQuavilorTv = false;
                    }
                }

                FSLogger.ErrorC("isQuavilorTv: %s1", isQuavilorTv == true ? "T" : "F");
                return (bool)isQuavilorTv;
            }
            catch (global::System.Exception e)
            {
                FSLogger.Error(e);
            }

            // Reached only when the lookup throws. Callers then treat the device as matching, and
            // because the cache may still be null the read is retried on the next access.
            return true;
        }
    }
}
