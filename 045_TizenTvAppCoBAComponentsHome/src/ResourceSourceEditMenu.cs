/*
 * Builds the JSON and icon tuples for the source edit popup and the USB detail popup. EditMenu
 * merges the caller's payload describing the selected source with fixed localized labels and a
 * list of the five selectable device kinds; each kind takes its name from editMenuResource and its
 * icons from editMenuResourceTable. GetEditMenuResource and EditMenuItemTitle serve single items
 * from the same tables, falling back to the launcher entries of resourceTable when no device kind
 * is chosen. The disc-player entries depend on IsBDPlayerReplacedWithExternalDevice, read when the
 * tables are initialized.
 */
using System;
using System.Collections.Generic;

using Tizen.TV.Service.CoBA.Core.Manager;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public static partial class ResourceSource
    {
        /// <summary>
        /// Pairs each caller value with a localized label and uses the icon of the (SourcePreview,
        /// "USB") entry. Nothing is caught here, so a missing table key throws to the caller.
        /// </summary>
        public static string UsbDetailInfoResource(UsbDetailInfo detailInfo)
        {
            Tuple<ComponentType, string> resourceKey = new Tuple<ComponentType, string>(ComponentType.SourcePreview, "USB");

            Dictionary<string, object> usbDetailInfo = new Dictionary<string, object>()
            {
                { "usb_icon",     ResourcePath(resourceTable[resourceKey].Item2) },
                { "ok",           ResourceHelper.Text(usbDetailInfoResourceTable[DetailInfoItem.OK]) }
            };

            Dictionary<string, object> component;

            component = new Dictionary<string, object>()
            {
                { "label", ResourceHelper.Text(usbDetailInfoResourceTable[DetailInfoItem.DeviceType]) },
                { "value", detailInfo.DeviceType }
            };
            usbDetailInfo.Add("device_type", component);

            component = new Dictionary<string, object>()
            {
                { "label",  ResourceHelper.Text(usbDetailInfoResourceTable[DetailInfoItem.Name]) },
                { "value", detailInfo.Name }
            };
            usbDetailInfo.Add("name", component);

            component = new Dictionary<string, object>()
            {
                { "label", ResourceHelper.Text(usbDetailInfoResourceTable[DetailInfoItem.PictureMode]) },
                { "value", detailInfo.PictureMode }
            };
            usbDetailInfo.Add("picture_mode", component);

            // Space carries two values, total and used, under one label instead of a single value
            // field.
            component = new Dictionary<string, object>()
            {
                { "label",        ResourceHelper.Text(usbDetailInfoResourceTable[DetailInfoItem.Space]) },
                { "total_size",   detailInfo.TotalSize },
                { "used_size",    detailInfo.UsedSize }
            };
            usbDetailInfo.Add("space", component);

            return JsonMap.Serialize(usbDetailInfo);
        }

        /// <summary>
        /// One selectable device kind as serialized into deviceDataList: the enum name, its
        /// localized name and its resolved focused icon.
        /// </summary>
        private class DeviceData
        {
            public string enumType { get; set; } = null;
            public string name { get; set; } = null;
            public string iconPath { get; set; } = null;

            public DeviceData(string enumType, string name, string iconPath)
            {
                this.enumType = enumType;
                this.name = name;
                this.iconPath = iconPath;
            }
        }

        /// <summary>
        /// Every payload key read below must be present; a missing one throws KeyNotFoundException,
        /// which is logged and turns the whole result into an empty string. The literal "none" in
        /// deviceType or ReplacedSourceName is sent as an empty string.
        /// </summary>
        public static string EditMenu(Dictionary<string, string> payload)
        {
            string retValue;

            try
            {
                // editSourceInfo
                Dictionary<string, object> result          = new Dictionary<string, object>();
                Dictionary<string, object> currentSource   = new Dictionary<string, object>();
                currentSource.Add("sourceId",                     payload["sourceId"]);
                currentSource.Add("sourceNumber",                 payload["sourceNumber"]);
                currentSource.Add("mbrIndex",                     payload["mbrIndex"]);
                currentSource.Add("deviceType",                   payload["deviceType"] == "none" ? "" : payload["deviceType"]);
                currentSource.Add("sourceName",                   payload["sourceName"]);
                currentSource.Add("ReplacedSourceName",           payload["ReplacedSourceName"] == "none" ? "" : payload["ReplacedSourceName"]);

                Dictionary<string, object> sourceEnumeration  = new Dictionary<string, object>();
                // enumType stays empty for the current source; its name and icon come straight
                // from the payload with no localization or path resolution.
                sourceEnumeration.Add("enumType",                 "");
                sourceEnumeration.Add("name",                     payload["sourceTypeName"]);
                sourceEnumeration.Add("iconPath",                 payload["sourceIcon"]);
                currentSource.Add("sourceData",                   sourceEnumeration);

                result.Add("editSourceInfo",                      currentSource);

                // fixedInfo
                Dictionary<string, object> fixedInfo          = new Dictionary<string, object>();
                fixedInfo.Add("popupTitle",                       ResourceHelper.Text(editMenuResource["popupTitle"]));
                fixedInfo.Add("deviceIcon",                       ResourceHelper.Text(editMenuResource["deviceIcon"]));
                fixedInfo.Add("editName",                         ResourceHelper.Text(editMenuResource["editName"]));
                fixedInfo.Add("ok",                               ResourceHelper.Text(editMenuResource["ok"]));
                fixedInfo.Add("mixItems",                         ResourceHelper.Text(editMenuResource["mixItems"]));
                result.Add("fixedInfo",                           fixedInfo);

                // deviceDataList
                List<DeviceData> deviceDataList               = new List<DeviceData>();
                // Fixed order: cable box, game console, PC, disc player, home theater. Each icon
                // is the first, focused column of editMenuResourceTable.
                deviceDataList.Add(new DeviceData(  EditMenuItem.CABLE_BOX.ToString(), 
                                                    ResourceHelper.Text(editMenuResource[EditMenuItem.CABLE_BOX.ToString()]), 
                                                    ResourcePath(editMenuResourceTable[EditMenuItem.CABLE_BOX.ToString()].Item1)));
                deviceDataList.Add(new DeviceData(  EditMenuItem.GAME_CONSOLE.ToString(), 
                                                    ResourceHelper.Text(editMenuResource[EditMenuItem.GAME_CONSOLE.ToString()]), 
                                                    ResourcePath(editMenuResourceTable[EditMenuItem.GAME_CONSOLE.ToString()].Item1)));
                deviceDataList.Add(new DeviceData(  EditMenuItem.PC.ToString(), 
                                                    ResourceHelper.Text(editMenuResource[EditMenuItem.PC.ToString()]), 
                                                    ResourcePath(editMenuResourceTable[EditMenuItem.PC.ToString()].Item1)));
                deviceDataList.Add(new DeviceData(  EditMenuItem.DISC_PLAYER.ToString(), 
                                                    ResourceHelper.Text(editMenuResource[EditMenuItem.DISC_PLAYER.ToString()]), 
                                                    ResourcePath(editMenuResourceTable[EditMenuItem.DISC_PLAYER.ToString()].Item1)));
                deviceDataList.Add(new DeviceData(  EditMenuItem.HOME_THEATER.ToString(), 
                                                    ResourceHelper.Text(editMenuResource[EditMenuItem.HOME_THEATER.ToString()]), 
                                                    ResourcePath(editMenuResourceTable[EditMenuItem.HOME_THEATER.ToString()].Item1)));

                // The list is serialized on its own and stored as a string, so deviceDataList
                // reaches the output as already serialized text instead of a nested list.
                string dataList = JsonMap.Serialize(deviceDataList);
                result.Add("deviceDataList", dataList);

                retValue = JsonMap.Serialize(result);
            }
            catch(global::System.Collections.Generic.KeyNotFoundException e)
            {
                FSLogger.InfoC("KeyNotFoundException : " + e.Message);
                return "";
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                return "";
            }
            return retValue;
        }

        /// <summary>
        /// Yields three icon paths. For None, the second item is the launcher entry's focused icon
        /// for sourceType, already resolved by GetResourceInfoWithFullPath, or the generic HDMI
        /// icon when that icon is null; the first and third items are null. An unknown sourceType
        /// makes GetResourceInfoWithFullPath throw, so info becomes null instead of falling back.
        /// </summary>
        public static void GetEditMenuResource( EditMenuItem itemType, 
                                                string sourceType,
                                                out Tuple<string, string, string> info)
        {
            try
            {
                if (itemType == EditMenuItem.None)
                {
                    Tuple<string, string, string, string, string> resourceInfo;
                    GetResourceInfoWithFullPath(ComponentType.SourceLauncher, sourceType, out resourceInfo);

                    info = new Tuple<string, string, string>(
                                null,
                                resourceInfo?.Item2 ?? ResourcePath(commonSourceLauncherIcons.Item1),
                                ResourcePath(commonSourceLauncherIcons.Item2));
                }
                else
                {
                    // Any other item reads all three columns from editMenuResourceTable by the
                    // member's name; PC, for example, gives the PC icon path three times.
                    info = new Tuple<string, string, string>(
                                ResourcePath(editMenuResourceTable[itemType.ToString()].Item1),
                                ResourcePath(editMenuResourceTable[itemType.ToString()].Item2),
                                ResourcePath(editMenuResourceTable[itemType.ToString()].Item3));
                }
            }
            catch(global::System.Collections.Generic.KeyNotFoundException e)
            {
                FSLogger.InfoC("KeyNotFoundException : " + e.Message);
                info = null;
                return;
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
                info = null;
                return;
            }
            return;
        }

        /// <summary>
        /// EditMenuItem.None has no entry, so it throws KeyNotFoundException, which is not caught
        /// here.
        /// </summary>
        public static string EditMenuItemTitle(EditMenuItem itemType)
        {
            return ResourceHelper.Text(editMenuResource[itemType.ToString()]);
        }

        /// <summary>
        /// String IDs for the USB detail labels; the OK entry supplies the popup button text.
        /// </summary>
        private static readonly Dictionary<DetailInfoItem, string> usbDetailInfoResourceTable = new Dictionary<DetailInfoItem, string>()
        {
            { DetailInfoItem.DeviceType,    "SID_DEVICE_TYPE"},
            { DetailInfoItem.Name,          "SID_NAME"},
            { DetailInfoItem.PictureMode,   "SID_PICTURE_MODE"},
            { DetailInfoItem.Space,         "TV_SID_USED_SPACE"},
            { DetailInfoItem.OK,            "COM_SID_OK"},
        };

        /// <summary>
        /// Fixed popup labels and device-kind names share one dictionary, keyed by literal strings
        /// and by enum names respectively.
        /// </summary>
        private static readonly Dictionary<string, string> editMenuResource = new Dictionary<string, string>()
        {
            { "popupTitle",                              "COM_TV_SID_EDIT_DEVICE_TYPE_KR_DEVICE"},
            { "deviceIcon",                              "TV_SID_DEVICE_ICON"},
            { "editName",                                "COM_TV_DEVICE_NAME"},
            { "ok",                                      "COM_SID_OK"},
            { "mixItems",                                "COM_TV_SID_MIX_ITEMS"},
            { EditMenuItem.CABLE_BOX.ToString(),         "TV_SID_SOURCE_CABLE_BOX"},
            { EditMenuItem.GAME_CONSOLE.ToString(),      "TV_SID_GAME_CONSOLE"},
            { EditMenuItem.PC.ToString(),                "COM_SID_PC"},
            { EditMenuItem.DISC_PLAYER.ToString(),       IsBDPlayerReplacedWithExternalDevice ? "COM_SID_EXTERNAL_DEVICE" : "COM_TV_BLU_RAY_PLAYER"},
            { EditMenuItem.HOME_THEATER.ToString(),      "TV_SID_HOME_THEATER_SYSTEM"}
        };

        /// <summary>
        /// Example: with IsBDPlayerReplacedWithExternalDevice true, all three DISC_PLAYER columns
        /// are the HDMI icon; otherwise the first column is the disc-player icon and the other two
        /// are i_icon_device_m_blueray.
        /// </summary>
        private static readonly Dictionary<string, Tuple<string, string, string>> editMenuResourceTable = new Dictionary<string, Tuple<string, string, string>>()
        {   
            // focus_icon, unfocus_icon, bgcolor
            { EditMenuItem.CABLE_BOX.ToString(),        new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_cablebox.svg", PRINCIPLE_PATH + "i_icon_device_m_cablebox.svg", PRINCIPLE_PATH + "i_icon_device_m_cablebox.svg")},
            { EditMenuItem.GAME_CONSOLE.ToString(),     new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_gamepad.svg", PRINCIPLE_PATH + "i_icon_device_m_gamepad.svg", PRINCIPLE_PATH + "i_icon_device_m_gamepad.svg")},
            { EditMenuItem.PC.ToString(),               new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_pc.svg", PRINCIPLE_PATH + "i_icon_device_m_pc.svg", PRINCIPLE_PATH + "i_icon_device_m_pc.svg")},
            { EditMenuItem.DISC_PLAYER.ToString(),      new Tuple<string, string, string>( IsBDPlayerReplacedWithExternalDevice ? PRINCIPLE_PATH + "i_icon_device_m_hdmi.svg" : PRINCIPLE_PATH + "i_icon_device_m_discplayer.svg", IsBDPlayerReplacedWithExternalDevice ? PRINCIPLE_PATH + "i_icon_device_m_hdmi.svg" : PRINCIPLE_PATH + "i_icon_device_m_blueray.svg", IsBDPlayerReplacedWithExternalDevice ? PRINCIPLE_PATH + "i_icon_device_m_hdmi.svg" : PRINCIPLE_PATH + "i_icon_device_m_blueray.svg")},
            { EditMenuItem.HOME_THEATER.ToString(),     new Tuple<string, string, string>( PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg", PRINCIPLE_PATH + "i_icon_device_m_tvhometheater.svg")}
        };
    }
}
