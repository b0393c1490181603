/*
 * Builds and memoizes on-screen numeric keypad layouts. GetModel looks up a NumericModel by
 * LayoutKind and, on a miss, CreateModel builds it as an ordered list of rows of MenuItemId keys.
 * Each left-to-right layout has a right-to-left twin that reverses both the row order and the key
 * order within each row. The PIN layouts ask the system-info manager whether to add a secure-input
 * row. Built models stay in a per-factory dictionary, so repeated requests return the same
 * instance.
 */
using System.Collections.Generic;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.Core.Models
{
    public class NumericSoloModelFactory
    {
        private ILogger _logger;
        private ISystemInfoManager _sysMgr;
        /// <summary>
        /// Holds one model per layout, filled lazily by GetModel; entries are never removed or
        /// rebuilt, so anything read while building, such as the secret-support flag, is fixed at
        /// the first request.
        /// </summary>
        private Dictionary<LayoutKind, NumericModel> _modelCache = new Dictionary<LayoutKind, NumericModel>();

        public NumericSoloModelFactory(ILogger logger, ISystemInfoManager sysMgr)
        {
            _logger = logger;
            _sysMgr = sysMgr;
        }

        /// <summary>
        /// Builds and stores the model on the first call for a layout; later calls for that layout
        /// return the same object, so all callers share it.
        /// </summary>
        public NumericModel GetModel(LayoutKind layout)
        {
            if (!_modelCache.ContainsKey(layout))
            {
                var model = CreateModel(layout);
                _modelCache.Add(layout, model);
            }

            return _modelCache[layout];
        }

        private NumericModel CreateModel(LayoutKind layout)
        {
            _logger.Info($"layout={layout}");

            // Every layout, including the fallback, starts focused on Numeric_6, though its index
            // differs: 5 in the 1..9,0 digit row, but 4 in the reversed 0,9..1 row.
            var defaultFocusedItem = MenuItemId.Numeric_6;
            // The outer list holds rows from first to last, and each inner list holds keys in
            // visual order.
            var menuItemGroups = new List<List<MenuItemId>>();
            switch (layout)
            {
                case LayoutKind.NumPadSolo_IP:
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_1, MenuItemId.Numeric_2, MenuItemId.Numeric_3, MenuItemId.Numeric_4, MenuItemId.Numeric_5, MenuItemId.Numeric_6, MenuItemId.Numeric_7, MenuItemId.Numeric_8, MenuItemId.Numeric_9, MenuItemId.Numeric_0 });
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_Delete, MenuItemId.Numeric_Left, MenuItemId.Numeric_Right });
                    break;
                // Mirror of the IP layout: the navigation row comes first and reads Right, Left,
                // Delete, and the digits run from 0 down to 1.
                case LayoutKind.NumPadSolo_IP_RTL:
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_Right, MenuItemId.Numeric_Left, MenuItemId.Numeric_Delete });
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_0, MenuItemId.Numeric_9, MenuItemId.Numeric_8, MenuItemId.Numeric_7, MenuItemId.Numeric_6, MenuItemId.Numeric_5, MenuItemId.Numeric_4, MenuItemId.Numeric_3, MenuItemId.Numeric_2, MenuItemId.Numeric_1});
                    break;
                case LayoutKind.NumPadSolo_ZIP:
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_1, MenuItemId.Numeric_2, MenuItemId.Numeric_3, MenuItemId.Numeric_4, MenuItemId.Numeric_5, MenuItemId.Numeric_6, MenuItemId.Numeric_7, MenuItemId.Numeric_8, MenuItemId.Numeric_9, MenuItemId.Numeric_0 });
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_Delete });
                    break;
                case LayoutKind.NumPadSolo_ZIP_RTL:
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_Delete});
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_0, MenuItemId.Numeric_9, MenuItemId.Numeric_8, MenuItemId.Numeric_7, MenuItemId.Numeric_6, MenuItemId.Numeric_5, MenuItemId.Numeric_4, MenuItemId.Numeric_3, MenuItemId.Numeric_2, MenuItemId.Numeric_1});
                    break;
                // When secret entry is supported, a row holding only the secure-input key goes
                // before the digits; otherwise this layout matches ZIP.
                case LayoutKind.NumPadSolo_PIN:
                    if (_sysMgr.IsSupportSecret())
                    {
                        menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_SecureInput });
                    }
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_1, MenuItemId.Numeric_2, MenuItemId.Numeric_3, MenuItemId.Numeric_4, MenuItemId.Numeric_5, MenuItemId.Numeric_6, MenuItemId.Numeric_7, MenuItemId.Numeric_8, MenuItemId.Numeric_9, MenuItemId.Numeric_0 });
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_Delete });
                    break;
                case LayoutKind.NumPadSolo_PIN_RTL:
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_Delete });
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_0, MenuItemId.Numeric_9, MenuItemId.Numeric_8, MenuItemId.Numeric_7, MenuItemId.Numeric_6, MenuItemId.Numeric_5, MenuItemId.Numeric_4, MenuItemId.Numeric_3, MenuItemId.Numeric_2, MenuItemId.Numeric_1});
                    // In the mirrored PIN layout the secure-input row is appended last, so it
                    // stays at the opposite end from Delete.
                    if (_sysMgr.IsSupportSecret())
                    {
                        menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_SecureInput });
                    }
                    break;
                // Date/time, spin and picker inputs share one layout of digits plus Left/Right
                // navigation, with no Delete key.
                case LayoutKind.NumPadSolo_Date_Time:
                case LayoutKind.NumPadSolo_SpinCtrl:
                case LayoutKind.NumPadSolo_BasicPicker:
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_1, MenuItemId.Numeric_2, MenuItemId.Numeric_3, MenuItemId.Numeric_4, MenuItemId.Numeric_5, MenuItemId.Numeric_6, MenuItemId.Numeric_7, MenuItemId.Numeric_8, MenuItemId.Numeric_9, MenuItemId.Numeric_0 });
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_Left, MenuItemId.Numeric_Right });
                    break;
                case LayoutKind.NumPadSolo_Date_Time_RTL:
                case LayoutKind.NumPadSolo_SpinCtrl_RTL:
                case LayoutKind.NumPadSolo_BasicPicker_RTL:
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_Right, MenuItemId.Numeric_Left});
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_0, MenuItemId.Numeric_9, MenuItemId.Numeric_8, MenuItemId.Numeric_7, MenuItemId.Numeric_6, MenuItemId.Numeric_5, MenuItemId.Numeric_4, MenuItemId.Numeric_3, MenuItemId.Numeric_2, MenuItemId.Numeric_1});
                    break;
                // An unlisted layout is logged as an error and gets the ZIP arrangement, so
                // GetModel still returns and caches a usable model.
                default:
                    _logger.Error($"{layout}");
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_1, MenuItemId.Numeric_2, MenuItemId.Numeric_3, MenuItemId.Numeric_4, MenuItemId.Numeric_5, MenuItemId.Numeric_6, MenuItemId.Numeric_7, MenuItemId.Numeric_8, MenuItemId.Numeric_9, MenuItemId.Numeric_0 });
                    menuItemGroups.Add(new List<MenuItemId>() { MenuItemId.Numeric_Delete });
                    break;
            }

            return new NumericModel(defaultFocusedItem, menuItemGroups);
        }
    }
}
