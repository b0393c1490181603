/*
 * Builds and caches the key layout for each numeric pad kind, as rows of menu item ids wrapped in
 * a NumericModel together with a title. GetLayoutInfo checks a per-instance dictionary and calls
 * CreateModel only on a miss, so each kind is built and logged once per factory instance and later
 * calls return that same NumericModel object. CreateModel picks the rows by layout kind. Each RTL
 * kind mirrors both the row order and the key order within each row of its left-to-right
 * counterpart. For the Ext and WebApp kinds it asks the system info manager whether to add a
 * secure input row.
 */
using System.Collections.Generic;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.Core.Infrastructures;

namespace VirtualRemoteControl.Core.Models
{
    public class NumericModelFactory
    {
        /// <summary>
        /// Entries are only ever added, never removed, so whatever IsSupportSecret answered when a
        /// kind was first built stays baked into that cached model for the life of this factory.
        /// </summary>
        Dictionary<LayoutKind, NumericModel> _modelCache = new Dictionary<LayoutKind, NumericModel>();
        private ILogger _logger;
        private ISystemInfoManager _sysMgr;
        public NumericModelFactory(ILogger logger, ISystemInfoManager sysMgr)
        {
            _logger = logger;
            _sysMgr = sysMgr;
        }

        /// <summary>
        /// Callers asking for the same kind get the same instance back, because the lookup on the
        /// last line reads the cache rather than building a new model.
        /// </summary>
        public NumericModel GetLayoutInfo(LayoutKind layout)
        {
            // The guard keeps Dictionary.Add from throwing on a duplicate key. It also makes
            // CreateModel run, and log, once per kind.
            if (_modelCache.ContainsKey(layout) == false)
            {
                NumericModel model = CreateModel(layout);
                _modelCache.Add(layout, model);
            }

            return _modelCache[layout];
        }
        /// <summary>
        /// The outer list gives rows from first to last, and each inner list gives keys in display
        /// order within its row.
        /// </summary>
        private NumericModel CreateModel(LayoutKind layout)
        {
            _logger.Info("layout=" + layout);

            //default
            MenuItemId menuTitle = MenuItemId.Numeric_6;
            // Every case, the fallback included, leaves the title at the default set above. Only
            // the rows differ between kinds.
            List<List<MenuItemId>> listModel = new List<List<MenuItemId>>();

            // Mirroring example: NumPad_LIVE yields rows [1..9, 0, Dash] then [Delete], while
            // NumPad_LIVE_RTL yields [Delete] then [Dash, 0, 9..1].
            switch (layout)
            {
                case LayoutKind.NumPad_LIVE:
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_1, MenuItemId.Numeric_2, MenuItemId.Numeric_3, MenuItemId.Numeric_4, MenuItemId.Numeric_5, MenuItemId.Numeric_6, MenuItemId.Numeric_7, MenuItemId.Numeric_8, MenuItemId.Numeric_9, MenuItemId.Numeric_0, MenuItemId.Numeric_Dash});
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_Delete });
                    break;
                case LayoutKind.NumPad_LIVE_RTL:
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_Delete});
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_Dash, MenuItemId.Numeric_0, MenuItemId.Numeric_9, MenuItemId.Numeric_8, MenuItemId.Numeric_7, MenuItemId.Numeric_6, MenuItemId.Numeric_5, MenuItemId.Numeric_4, MenuItemId.Numeric_3, MenuItemId.Numeric_2, MenuItemId.Numeric_1});
                    break;
                   
                // Three rows: TTX, then the ten digits without Dash, then Delete. The RTL case
                // below reverses all three.
                case LayoutKind.NumPad_TTXSupport:
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_TTX });
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_1, MenuItemId.Numeric_2, MenuItemId.Numeric_3, MenuItemId.Numeric_4, MenuItemId.Numeric_5, MenuItemId.Numeric_6, MenuItemId.Numeric_7, MenuItemId.Numeric_8, MenuItemId.Numeric_9, MenuItemId.Numeric_0 });
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_Delete });
                    break;
                
                case LayoutKind.NumPad_TTXSupport_RTL:
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_Delete });
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_0, MenuItemId.Numeric_9, MenuItemId.Numeric_8, MenuItemId.Numeric_7, MenuItemId.Numeric_6, MenuItemId.Numeric_5, MenuItemId.Numeric_4, MenuItemId.Numeric_3, MenuItemId.Numeric_2, MenuItemId.Numeric_1 });
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_TTX });
                    break;
                // The secure input row goes first, and only when IsSupportSecret returns true. So
                // this kind has three rows with secret support and two rows without it.
                case LayoutKind.NumPad_Ext:
                    if(_sysMgr.IsSupportSecret() == true)
                    {
                        listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_SecureInput });
                    }
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_1, MenuItemId.Numeric_2, MenuItemId.Numeric_3, MenuItemId.Numeric_4, MenuItemId.Numeric_5, MenuItemId.Numeric_6, MenuItemId.Numeric_7, MenuItemId.Numeric_8, MenuItemId.Numeric_9, MenuItemId.Numeric_0, MenuItemId.Numeric_Dash });
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_Delete, MenuItemId.Numeric_Left, MenuItemId.Numeric_Right });
                    break;
                
                // The row order is mirrored from NumPad_Ext, so the optional secure row comes last
                // here. The Delete/Left/Right row is reversed to Right, Left, Delete.
                case LayoutKind.NumPad_Ext_RTL:               
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_Right, MenuItemId.Numeric_Left, MenuItemId.Numeric_Delete });
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_Dash, MenuItemId.Numeric_0, MenuItemId.Numeric_9, MenuItemId.Numeric_8, MenuItemId.Numeric_7, MenuItemId.Numeric_6, MenuItemId.Numeric_5, MenuItemId.Numeric_4, MenuItemId.Numeric_3, MenuItemId.Numeric_2, MenuItemId.Numeric_1 });
                    if (_sysMgr.IsSupportSecret() == true)
                    {
                        listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_SecureInput });
                    }
                    break;
                
                // A single row of ten digits, with no Dash, Delete or navigation keys.
                case LayoutKind.NumPad_Default:
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_1, MenuItemId.Numeric_2, MenuItemId.Numeric_3, MenuItemId.Numeric_4, MenuItemId.Numeric_5, MenuItemId.Numeric_6, MenuItemId.Numeric_7, MenuItemId.Numeric_8, MenuItemId.Numeric_9, MenuItemId.Numeric_0 });
                    break;
                case LayoutKind.NumPad_Default_RTL:
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_0, MenuItemId.Numeric_9, MenuItemId.Numeric_8, MenuItemId.Numeric_7, MenuItemId.Numeric_6, MenuItemId.Numeric_5, MenuItemId.Numeric_4, MenuItemId.Numeric_3, MenuItemId.Numeric_2, MenuItemId.Numeric_1 });
                    break;
               
                // Like NumPad_TTXSupport but without the trailing Delete row, giving two rows:
                // TTX, then digits.
                case LayoutKind.NumPad_Default_EU:
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_TTX });
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_1, MenuItemId.Numeric_2, MenuItemId.Numeric_3, MenuItemId.Numeric_4, MenuItemId.Numeric_5, MenuItemId.Numeric_6, MenuItemId.Numeric_7, MenuItemId.Numeric_8, MenuItemId.Numeric_9, MenuItemId.Numeric_0 });
                    break;
                
                case LayoutKind.NumPad_Default_EU_RTL:       
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_0, MenuItemId.Numeric_9, MenuItemId.Numeric_8, MenuItemId.Numeric_7, MenuItemId.Numeric_6, MenuItemId.Numeric_5, MenuItemId.Numeric_4, MenuItemId.Numeric_3, MenuItemId.Numeric_2, MenuItemId.Numeric_1 });
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_TTX });
                    break;
                // WebApp has no Dash and no Delete. Its last row carries only Left and Right. With
                // secret support it has three rows, otherwise two.
                case LayoutKind.NumPad_WebApp:
                    if (_sysMgr.IsSupportSecret() == true)
                    {
                        listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_SecureInput });
                    }
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_1, MenuItemId.Numeric_2, MenuItemId.Numeric_3, MenuItemId.Numeric_4, MenuItemId.Numeric_5, MenuItemId.Numeric_6, MenuItemId.Numeric_7, MenuItemId.Numeric_8, MenuItemId.Numeric_9, MenuItemId.Numeric_0 });
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_Left, MenuItemId.Numeric_Right });
                    break;
                
                // Mirrors NumPad_WebApp: the navigation row comes first as Right, Left, and the
                // optional secure row comes last.
                case LayoutKind.NumPad_WebApp_RTL:
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_Right, MenuItemId.Numeric_Left });
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_0, MenuItemId.Numeric_9, MenuItemId.Numeric_8, MenuItemId.Numeric_7, MenuItemId.Numeric_6, MenuItemId.Numeric_5, MenuItemId.Numeric_4, MenuItemId.Numeric_3, MenuItemId.Numeric_2, MenuItemId.Numeric_1});
                    if (_sysMgr.IsSupportSecret() == true)
                    {
                        listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_SecureInput });
                    }
                    break;
                // Any kind not listed above logs an error and falls back to the NumPad_Default
                // digit row, so callers still get a usable model. That fallback is cached under
                // the unknown kind like any other result.
                default:
                     _logger.Error("unknown " + layout);
                    listModel.Add(new List<MenuItemId>() { MenuItemId.Numeric_1, MenuItemId.Numeric_2, MenuItemId.Numeric_3, MenuItemId.Numeric_4, MenuItemId.Numeric_5, MenuItemId.Numeric_6, MenuItemId.Numeric_7, MenuItemId.Numeric_8, MenuItemId.Numeric_9, MenuItemId.Numeric_0 });
                    break;
            }

            // The same listModel instance built above is handed to the model. No copy is made
            // here.
            return new NumericModel(menuTitle, listModel);
        }
    }
}
