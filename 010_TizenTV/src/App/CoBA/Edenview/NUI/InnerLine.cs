/*
 * A transparent component whose border color follows a theme color chip. The ThemeLineColorChip
 * setter maps BorderlineColor to the chip through ThemeHelper, and ApplyStateColor switches
 * between a focused chip and an unfocused chip. An explicit Dispose removes the mapping.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    /// <summary>
    /// InnerLine
    /// </summary>
    internal class InnerLine : Component
    {
        private string themeLineColorChip = "CC_Point11100";

        /// <summary>
        /// InnerLine
        /// </summary>
        public InnerLine()
        {
            Initialize();
        }

        /// <summary>
        /// ThemeLineColorChip
        /// </summary>
        public string ThemeLineColorChip
        {
            get
            {
                return themeLineColorChip;
            }
            set
            {
                themeLineColorChip = value;
                // Each assignment maps BorderlineColor to the new chip again, so setting the same
                // chip again still calls ThemeHelper.
                ThemeHelper.Instance.MapColorChip(this, "BorderlineColor", themeLineColorChip);
            }
        }

        /// <summary>
        /// ApplyStateColor
        /// </summary>
        public void ApplyStateColor(bool isFocused)
        {
            if (isFocused)
            {
                ThemeLineColorChip = "CC_Basic1100";
            }
            else
            {
                ThemeLineColorChip = "CC_Point11100";
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        protected override void Dispose(DisposeTypes type)
        {
            // Returns on a second dispose, so the mapping is not removed twice and this override
            // calls base.Dispose only once.
            if (Disposed)
            {
                return;
            }
            // Only an explicit dispose unmaps the chip; a dispose from the finalizer goes straight
            // to base.Dispose.
            if (type == DisposeTypes.Explicit)
            {
                themeLineColorChip = null;
                ThemeHelper.Instance.UnMapColorChip(this, "BorderlineColor");
            }

            base.Dispose(type);
        }

        /// <summary>
        /// Initialize
        /// </summary>
        private void Initialize()
        {
            // Set default value
            BackgroundColor = Tizen.NUI.Color.Transparent;
            // Four units scaled by UIConfig.ScaleFactor and truncated by the uint cast: a factor
            // of 1.3 gives 5.2, which is stored as 5.
            BorderlineWidth = (uint)(4f * UIConfig.ScaleFactor);
            // Assigned through the property rather than the field, so the initial mapping to
            // ThemeHelper is also made.
            ThemeLineColorChip = "CC_Point11100";
        }
    }
}
