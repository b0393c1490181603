using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A preset class implementing the design of image arrow.
    /// <para>
    /// This can be commonly instantiated or inherited to create arrow-only presets.
    /// It has the following elements and you can access them using ElementName property.
    /// </para>
    /// <para>
    ///  - ArrowIcon : Configure the arrow shape and color to be displayed on screen.
    /// </para>
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <example>
    /// <code>
    /// IArrowBase arrow = new IArrowBase();
    /// </code>
    /// </example>
    public class IArrowBase : PresetBase
    {
        /// <summary>
        /// Indicates FrameImageBox component for arrow
        /// </summary>
        internal FrameImageBox ArrowIcon = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public IArrowBase()
        {
            // The hooks are virtual, so Initialize runs the derived LoadResource and
            // UpdateOverlayColor before any derived constructor body runs.
            Initialize();
        }

        /// <summary>
        /// This hook sets the image folder. The base version loads nothing.
        /// </summary>
        internal virtual void LoadResource()
        {
        }

        internal virtual void UpdateOverlayColor()
        {
        }

        /// <summary>
        /// This hook takes "Right", "Down", "Left" or "Up". The base version ignores it.
        /// </summary>
        internal virtual void UpdateArrowDirection(string direction)
        {
        }

        internal override void Destroy()
        {
            base.Destroy();
            // The arrow view is destroyed after the base teardown.
            DestroyUtility.DestroyView(ref ArrowIcon);
        }

        private void Initialize()
        {
            // The image fills its parent, so the icon size comes from the component's unit size.
            // It plays once.
            ArrowIcon = new FrameImageBox
            {
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HeightResizePolicy = ResizePolicyType.FillToParent,
                LoopCount = 1
            };

            // Resources load before the colour is set, both on the same new ArrowIcon.
            LoadResource();
            UpdateOverlayColor();
        }
    }
}
