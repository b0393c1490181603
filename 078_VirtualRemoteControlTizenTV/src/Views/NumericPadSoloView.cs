/*
 * Builds a full-screen, bottom-aligned frame that holds a numeric keypad and, on demand, a secure
 * input pad, and handles Back by requesting a hide. The constructor nests a centered linear
 * layout, a fixed 115x33-unit container and a NumericView whose input field is hidden. Explicit
 * disposal tears these down child first. The secure pad is created lazily by CreateSecurePadView
 * and added to the frame itself. Its show and hide methods pair key grabs, fake focus, a
 * visibility status report to the system manager, and text reading.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using System;
using VirtualRemoteControl.Core.Infrastructures;
using VirtualRemoteControl.TizenTV.Utils;
using VirtualRemoteControl.Core.Shared;

namespace VirtualRemoteControl.TizenTV.Views
{
    internal class NumericPadSoloView : Layout
    {
        private readonly IServiceManager _svcMgr;
        private readonly ILogger _logger;
        private readonly ISystemInfoManager _sysMgr;
        private readonly ITimer _inputTimer;
        private Layout _numericPadLayout = null;
        private Layout _padContainer = null;
        private NumericView _numericView = null;
        private SecurePadView _securePadView = null;
        /// <summary>
        /// Set when Back requests a hide and cleared by ShowNumericPadSoloView, so IsReturnHide
        /// tells whether Back closed the view since the last show.
        /// </summary>
        bool _isReturnHide = false;
        public Action RequestHideHandler;

        public NumericView NumericView => _numericView;

        public bool IsReturnHide => _isReturnHide;

        public NumericPadSoloView(IServiceManager svcMgr, ISystemInfoManager sysMgr, ITimer inputTimer) : base(LayoutTypes.FlexV)
        {
            _svcMgr = svcMgr;
            _logger = _svcMgr.Logger;
            _sysMgr = sysMgr;
            _inputTimer = inputTimer;
            Name = "_1L_Frame";
            LayoutParam.Align = Aligns.BottomCenter;
            LayoutParam.ItemGap = 0;
            LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            LayoutParam.ExpandWidthToUIArea = true;

            KeyEvent += OnNumericPadSoloViewKeyEvent;

            CreateNumericPadLayout();
            CreatePadsContainer();
        }

        /// <summary>
        /// The secure pad goes first, then the container, which destroys its NumericView before
        /// itself, then the outer layout, so each child is released before its parent.
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }
            if (type == DisposeTypes.Explicit)
            {
                DestroySecurePadView();
                DestroyPadsContainer();
                DestroyNumericPadLayout();
                KeyEvent -= OnNumericPadSoloViewKeyEvent;
            }
            base.Dispose(type);
        }

        /// <summary>
        /// Acts only on the release of XF86Back, invoking the hide request before recording the
        /// flag. Returning true marks every key event, Back or not, as handled.
        /// </summary>
        private bool OnNumericPadSoloViewKeyEvent(object source, KeyEventArgs e)
        {
            _logger.Info($"{e.Key.KeyPressedName}, {e.Key.State}, {e.Key.KeyCode}");

            var key = e.Key.KeyPressedName;
            if (e.Key.State == Key.StateType.Up)
            {
                if (key == "XF86Back")
                {
                    RequestHideHandler?.Invoke();
                    _isReturnHide = true;
                }
            }
            return true;
        }

        private void CreateNumericPadLayout()
        {
            _numericPadLayout = new Layout(LayoutTypes.Linear);
            _numericPadLayout.LayoutParam.Align = Aligns.Center;
            _numericPadLayout.LayoutParam.ItemGap = 0;
            _numericPadLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            _numericPadLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            _numericPadLayout.LayoutParam.ExpandWidthToUIArea = true;
            Add(_numericPadLayout);
        }

        private void DestroyNumericPadLayout()
        {
            FluxDestroyUtility.DestroyView(ref _numericPadLayout);
        }

        /// <summary>
        /// Adds itself to _numericPadLayout, so the constructor must call CreateNumericPadLayout
        /// first.
        /// </summary>
        private void CreatePadsContainer()
        {
            _padContainer = new Layout(LayoutTypes.FlexV)
            {
                Name = "PadsContainer",
                UnitSizeHeight = 33,
                UnitSizeWidth = 115,
            }; 
            _padContainer.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Fixed;
            _numericPadLayout.Add(_padContainer);

            CreateNumericView();
        }

        private void DestroyPadsContainer()
        {
            DestroyNumericView();
            FluxDestroyUtility.DestroyView(ref _padContainer);
        }

        private void CreateNumericView()
        {
            _numericView = new NumericView(_sysMgr, _svcMgr, null, _inputTimer, 111, Aligns.BottomCenter, Aligns.Center, 16, 11, 6, true);
            _numericView.InputFieldView.Hide();
            _padContainer.Add(_numericView);
        }

        private void DestroyNumericView()
        {
            FluxDestroyUtility.DestroyView(ref _numericView);
        }

        public void ShowNumericPadSoloView()
        {
            _numericPadLayout.Show();
            _isReturnHide = false;
        }

        public void HideNumericPadSoloView()
        {
            _numericPadLayout.Hide();
        }

        public void SetFocusNumericPadSoloView()
        {
            _numericView.SetFakeFocus();
        }

        /// <summary>
        /// Repeated calls reuse the existing pad. The show, hide and handler methods below
        /// dereference _securePadView and need this call first.
        /// </summary>
        public void CreateSecurePadView()
        {
            if (_securePadView == null)
            {
                _securePadView = new SecurePadView(_svcMgr, _inputTimer, true);
                Add(_securePadView);
            }
        }

        private void DestroySecurePadView()
        {
            if (_securePadView != null)
            {
                // Drops the pad's reference to the caller's delegate before the view is destroyed.
                _securePadView.RequestSwithFromSecureToMainHandler = null;
                FluxDestroyUtility.DestroyView(ref _securePadView);
            }
        }

        /// <summary>
        /// Shows the pad if hidden and updates layout before it grabs keys, takes fake focus and
        /// starts reading its appear text. The system manager is told ShowingATDisableInputField
        /// while the pad is up.
        /// </summary>
        public void ShowSecurePadView()
        {
            if (_securePadView.Visibility == false)
            {
                _securePadView.Show();
            }
            UpdateLayout();

            _securePadView.GrabKeys();
            _securePadView.SetFakeFocus();
            _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.ShowingATDisableInputField);
            _securePadView.ReadAppearText();
        }

        /// <summary>
        /// Reverses ShowSecurePadView: keys are released before hiding, the status returns to
        /// ShowingRemoteControllerUI and reading stops.
        /// </summary>
        public void HideSecurePadView()
        {
            _securePadView.UnGrabKeys();
            if (_securePadView.Visibility == true)
            {
                _securePadView.Hide();
            }
            _sysMgr.NotifyControlUIVisiableStatus(ControlUIVisibleStatus.ShowingRemoteControllerUI);
            _securePadView.StopReadText();
        }

        public void SetSecurePadSwitchToMainHandler(Action action)
        {
            _securePadView.RequestSwithFromSecureToMainHandler = action;
        }

        /// <summary>
        /// XF86Exit is grabbed exclusively and XF86Back shared on the main window; UnGrabKeys
        /// releases each with the same mode.
        /// </summary>
        public void GrabKeys()
        {
            TVWindow.GrabKey(Window.Instance, "XF86Exit", TVKeyGrabModes.Exclusive);
            TVWindow.GrabKey(Window.Instance, "XF86Back", TVKeyGrabModes.Shared);
        }

        public void UnGrabKeys()
        {
            TVWindow.UnGrabKey(Window.Instance, "XF86Exit", TVKeyGrabModes.Exclusive);
            TVWindow.UnGrabKey(Window.Instance, "XF86Back", TVKeyGrabModes.Shared);
        }
    }
}
