/*
 * Drives a numeric pad whose item groups and focused item come from a model chosen per layout by
 * NumericSoloModelFactory. BuildLayout must run before GetItems or GetFocusedItem, because _model
 * stays null until then. Digit, delete and left/right clicks are sent as virtual keys and restart
 * an optional inactivity timer. Done sends its key unless the system says to skip it, and then
 * requests a hide. The secure-input item stops the timer and hands control to
 * MainToSecureSwitchHandler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.Core.Models;
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.TextResources;

namespace VirtualRemoteControl.Core.ViewModels
{
    /// <summary>
    /// NumericPadSoloViewModel
    /// </summary>
    public class NumericPadSoloViewModel
    {
        private IServiceManager _svcMgr;
        private ILogger _logger;
        private IVirtualKeyManager _vkMgr;
        private ISystemInfoManager _sysMgr;
        private ITimer _inputTimer;
        /// <summary>
        /// 60000 ms, so each keypress restarts a one-minute timer.
        /// </summary>
        private const int DurationInMS = 60000;
        private NumericSoloModelFactory _factory;
        private NumericModel _model;

        /// <summary>
        /// MainToSecureSwitchHandler
        /// </summary>
        public Action MainToSecureSwitchHandler;
        /// <summary>
        /// SecureToMainTTSText
        /// </summary>
        public string SecureToMainTTSText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Spoken as the pad name, a comma, and the button label formatted with the
                // secure-input name.
                sb.Append(Resources.TV_SID_VG_ON_SCRREN_NUMBER_PAD_KR_CONTROL);
                sb.Append(", ");
                sb.Append(string.Format(Resources.COM_SID_CONTROLUI_MIX_CCOCT_BUTTON, Resources.TV_SID_SECURE_INPUT));
                return sb.ToString();
            }
        }

        /// <summary>
        /// ctor
        /// </summary>
        public NumericPadSoloViewModel(IServiceManager svcMgr, ITimer inputTimer)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _vkMgr = _svcMgr.VirtualKeyManager;
            _sysMgr = _svcMgr.SystemInfoManager;
            _inputTimer = inputTimer;
            _factory = new NumericSoloModelFactory(_logger, _sysMgr);
        }

        /// <summary>
        /// BuildLayout
        /// </summary>
        public void BuildLayout(LayoutKind layout)
        {
            _logger.Info($"Layout : {layout}");

            // Replaces the model on every call, so focus and items always follow the most recent
            // layout.
            _model = _factory.GetModel(layout);
        }

        /// <summary>
        /// GetFocusedItem
        /// </summary>
        public MenuItemId GetFocusedItem()
        {
            return _model.CurrentFocusedItem;
        }

        /// <summary>
        /// GetItems
        /// </summary>
        public List<List<MenuItemId>> GetItems()
        {
            return _model.MenuItemGroups;
        }

        /// <summary>
        /// OnItemClicked
        /// </summary>
        public void OnItemClicked(MenuItemId item)
        {
            _logger.Info($"{item} clicked");
            switch (item)
            {
                case MenuItemId.Numeric_SecureInput:
                    // The timer is stopped before switching to secure input so that it does not
                    // fire while the other view is active. The null checks let the pad work
                    // without a timer.
                    _inputTimer?.Stop();
                    MainToSecureSwitchHandler?.Invoke();
                    break;

                case MenuItemId.Numeric_0:
                case MenuItemId.Numeric_1:
                case MenuItemId.Numeric_2:
                case MenuItemId.Numeric_3:
                case MenuItemId.Numeric_4:
                case MenuItemId.Numeric_5:
                case MenuItemId.Numeric_6:
                case MenuItemId.Numeric_7:
                case MenuItemId.Numeric_8:
                case MenuItemId.Numeric_9:
                    _vkMgr.SendVKForMenuItemId(item);
                    _inputTimer?.ReStart(DurationInMS);
                    break;

                case MenuItemId.Numeric_Delete:
                    _vkMgr.SendVKForMenuItemId(item);
                    _inputTimer?.ReStart(DurationInMS);
                    break;

                case MenuItemId.Numeric_Done:
                    // Done always requests a hide; only the key itself is skipped when GetSkipDone
                    // returns true. The timer is not restarted on this path.
                    if (!_sysMgr.GetSkipDone())
                    {
                        _vkMgr.SendVKForMenuItemId(item, true);
                    }
                    _sysMgr.RequestHide();
                    break;

                case MenuItemId.Numeric_Left:
                case MenuItemId.Numeric_Right:
                    // Left and right are sent with the extra true argument, as Done is, while
                    // digits and delete use the single-argument call.
                    _vkMgr.SendVKForMenuItemId(item, true);
                    _inputTimer?.ReStart(DurationInMS);
                    break;

                default:
                    // Any other item is only logged as an error; no key is sent and the timer is
                    // left running unchanged.
                    _logger.Error($"{item}");
                    break;
            }
        }
    }
}
