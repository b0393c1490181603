/*
 * Icon button with a plane color preset that can carry one multi-line tooltip. The tooltip is
 * created lazily and reused: CreateAndAttachTooltip builds it only when it is missing, then sets
 * its text and attaches it with a bottom-center arrow. DetachAndDestroyTooltip hides, detaches and
 * destroys it, and Dispose calls that same teardown.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using VirtualRemoteControl.TizenTV.Utils;

namespace VirtualRemoteControl.TizenTV.Views
{
    internal class NumericItemIconView : ButtonBasicIcon
    {
        // Tooltip
        private Tooltip _tooltip;

        public NumericItemIconView() : base("C_ButtonBasicIcon_01")
        {
            UseOverlayColor = true;
            ThemeColor["PlaneColorInternal"].ColorPreset = "CP_Plane200";
        }

        protected override void Dispose(Tizen.NUI.DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            // Please release the resources that create directly here.
            DetachAndDestroyTooltip();
            base.Dispose(type);
        }

        #region Tooltip
        public void CreateAndAttachTooltip(string text)
        {
            CreateTooltip();

            if (_tooltip != null)
            {
                _tooltip.Label = text;
                AttachTooltip(_tooltip, Tooltip.ArrowImagePosition.BottomCenter);
            }
        }

        /// <summary>
        /// When _tooltip is null, the hide and detach steps are skipped and DestroyTooltip does
        /// nothing.
        /// </summary>
        public void DetachAndDestroyTooltip()
        {
            if (_tooltip != null)
            {
                _tooltip.Hide();
                DettachTooltip(_tooltip);
            }

            DestroyTooltip();
        }

        /// <summary>
        /// Uses a width of 21 units for both the size and the line-wrap limit and draws as a 2D
        /// overlay; the label's point size is set only if the preset has a TextBox named "Label".
        /// </summary>
        private void CreateTooltip()
        {
            if (_tooltip == null)
            {
                _tooltip = new Tooltip("C_TooltipMultiLine_02", "");
                _tooltip.UnitSizeWidth = 21;
                _tooltip.MultiLineMaxWidth = 21;
                _tooltip.DrawMode = Tizen.NUI.DrawModeType.Overlay2D;

                TextBox labelElement = _tooltip.GetElement("Label") as TextBox;
                if(labelElement != null)
                {
                    labelElement.PointSize = Constant.T20;
                }
            }
        }

        private void DestroyTooltip()
        {
            if (_tooltip != null)
            {
                FluxDestroyUtility.DestroyView(ref _tooltip);
            }
        }
        #endregion
    }
}
