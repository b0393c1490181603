using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A preset class implementing the design of icon arrow.
    /// <para>
    /// This can be commonly instantiated or inherited to create icon arrow-only presets.
    /// </para>
    /// <para>
    /// The design size of icon arrow will be different following its designed size.
    /// </para>
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <example>
    /// <code>
    /// IIconArrow iconArrow = new IIconArrow();
    /// </code>
    /// </example>
    public class IIconArrow : IArrowBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public IIconArrow()
        {
        }

        /// <summary>
        /// Icon arrows use the same Basic1100 overlay as button arrows.
        /// </summary>
        internal override void UpdateOverlayColor()
        {
            if (ArrowIcon != null)
            {
                ArrowIcon.ThemeColor[Constant.OverlayColor].ColorChip = ColorChip.Basic1100.Name;
            }
        }

        /// <summary>
        /// ArrowIcon is used without a null check. An unmatched string, including a wrong case,
        /// leaves the orientation unchanged.
        /// </summary>
        internal override void UpdateArrowDirection(string direction)
        {
            if (direction.Equals("Right"))
            {
                // The unrotated icon image points left, so Right needs 180 degrees. These angles
                // differ from the button arrow ones.
                ArrowIcon.Orientation = new Rotation(new Radian(new Degree(180f)), PositionAxis.Z);
            }
            else if (direction.Equals("Down"))
            {
                ArrowIcon.Orientation = new Rotation(new Radian(new Degree(270f)), PositionAxis.Z);
            }
            else if (direction.Equals("Left"))
            {
                // Zero degrees resets any earlier rotation back to the image's own left-facing
                // direction.
                ArrowIcon.Orientation = new Rotation(new Radian(new Degree(0f)), PositionAxis.Z);
            }
            else if (direction.Equals("Up"))
            {
                ArrowIcon.Orientation = new Rotation(new Radian(new Degree(90f)), PositionAxis.Z);
            }
        }
    }

    /// <summary>
    /// A preset class implementing the design of icon arrow L.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <example>
    /// <code>
    /// IIconArrowL iconArrow = new IIconArrowL();
    /// </code>
    /// </example>
    public class IIconArrowL : IIconArrow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public IIconArrowL()
        {
        }

        internal override void SetComponentProperty(Component component)
        {
            base.SetComponentProperty(component);

            // Large size: 15x15 units. M, S and XS use 10, 6 and 4.
            component.UnitSizeWidth = 15;
            component.UnitSizeHeight = 15;
        }

        internal override void LoadResource()
        {
            if (ArrowIcon != null)
            {
                // The load is asynchronous, so the icon may appear after the first frame.
                ArrowIcon.SynchronousLoading = false;
                ArrowIcon.FolderPath = ResourceUtility.GetCommonResourcePath("i_icon_arrow_l");
            }
        }
    }

    /// <summary>
    /// A preset class implementing the design of icon arrow M.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <example>
    /// <code>
    /// IIconArrowM iconArrow = new IIconArrowM();
    /// </code>
    /// </example>
    public class IIconArrowM : IIconArrow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public IIconArrowM()
        {
        }

        internal override void SetComponentProperty(Component component)
        {
            base.SetComponentProperty(component);

            // Medium size: 10x10 units.
            component.UnitSizeWidth = 10;
            component.UnitSizeHeight = 10;
        }

        internal override void LoadResource()
        {
            if (ArrowIcon != null)
            {
                ArrowIcon.SynchronousLoading = false;
                ArrowIcon.FolderPath = ResourceUtility.GetCommonResourcePath("i_icon_arrow_m");
            }
        }
    }

    /// <summary>
    /// A preset class implementing the design of icon arrow S.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <example>
    /// <code>
    /// IIconArrowS iconArrow = new IIconArrowS();
    /// </code>
    /// </example>
    public class IIconArrowS : IIconArrow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public IIconArrowS()
        {
        }

        internal override void SetComponentProperty(Component component)
        {
            base.SetComponentProperty(component);

            // Small size: 6x6 units.
            component.UnitSizeWidth = 6;
            component.UnitSizeHeight = 6;
        }

        internal override void LoadResource()
        {
            if (ArrowIcon != null)
            {
                ArrowIcon.SynchronousLoading = false;
                ArrowIcon.FolderPath = ResourceUtility.GetCommonResourcePath("i_icon_arrow_s");
            }
        }
    }

    /// <summary>
    /// A preset class implementing the design of icon arrow xs.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <example>
    /// <code>
    /// IIconArrowXS iconArrow = new IIconArrowXS();
    /// </code>
    /// </example>
    public class IIconArrowXS : IIconArrow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public IIconArrowXS()
        {
        }

        internal override void SetComponentProperty(Component component)
        {
            base.SetComponentProperty(component);

            // Extra-small size: 4x4 units, the smallest of the set.
            component.UnitSizeWidth = 4;
            component.UnitSizeHeight = 4;
        }

        internal override void LoadResource()
        {
            if (ArrowIcon != null)
            {
                ArrowIcon.SynchronousLoading = false;
                // Each size has its own image folder, so the artwork is not scaled from one
                // source.
                ArrowIcon.FolderPath = ResourceUtility.GetCommonResourcePath("i_icon_arrow_xs");
            }
        }
    }
}
