using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// A preset class implementing the design of button arrow.
    /// <para>
    /// This can be commonly instantiated or inherited to create button arrow-only presets.
    /// </para>
    /// <para>
    /// The design size of arrow can not be changed.
    /// </para>
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <example>
    /// <code>
    /// IButtonArrow buttonArrow = new IButtonArrow();
    /// </code>
    /// </example>
    public class IButtonArrow : IArrowBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public IButtonArrow()
        {
            // This runs after the IArrowBase constructor, so ArrowIcon already exists when the
            // angle is applied.
            Initialize();
        }

        internal override void SetComponentProperty(Component component)
        {
            base.SetComponentProperty(component);

            // A fixed 2x2 unit size, matching the class note that the size cannot change.
            component.UnitSizeWidth = 2;
            component.UnitSizeHeight = 2;
        }

        internal override void LoadResource()
        {
            if (ArrowIcon != null)
            {
                // The image comes from the common resource folder "i_img_buttonarrow_01".
                ArrowIcon.FolderPath = ResourceUtility.GetCommonResourcePath("i_img_buttonarrow_01");
            }
        }

        internal override void UpdateOverlayColor()
        {
            if (ArrowIcon != null)
            {
                // The arrow is tinted with the Basic1100 overlay chip in every state.
                ArrowIcon.ThemeColor[Constant.OverlayColor].ColorChip = ColorChip.Basic1100.Name;
            }
        }

        /// <summary>
        /// Subclasses rotate the image here. The base version leaves it unrotated, which is how
        /// IButtonArrowRight shows right.
        /// </summary>
        internal virtual void UpdateArrowAngle()
        {
        }

        private void Initialize()
        {
            UpdateArrowAngle();
        }

        /// <summary>
        /// Button arrows ignore direction strings, because their direction is fixed by the
        /// subclass.
        /// </summary>
        internal override void UpdateArrowDirection(string direction)
        {
        }
    }

    /// <summary>
    /// A preset class implementing the design of button arrow which showing the Down.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <example>
    /// <code>
    /// IButtonArrowDown arrow = new IButtonArrowDown();
    /// </code>
    /// </example>
    public class IButtonArrowDown : IButtonArrow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public IButtonArrowDown()
        {
        }

        internal override void UpdateArrowAngle()
        {
            if (ArrowIcon != null)
            {
                // A 90 degree turn about Z points the unrotated right-facing image down.
                ArrowIcon.Orientation = new Rotation(new Radian(new Degree(90f)), PositionAxis.Z);
            }
        }
    }

    /// <summary>
    /// A preset class implementing the design of button arrow which showing the Left.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <example>
    /// <code>
    /// IButtonArrowLeft arrow = new IButtonArrowLeft();
    /// </code>
    /// </example>
    public class IButtonArrowLeft : IButtonArrow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public IButtonArrowLeft()
        {
        }
        internal override void UpdateArrowAngle()
        {
            if (ArrowIcon != null)
            {
                // A 180 degree turn points the image left.
                ArrowIcon.Orientation = new Rotation(new Radian(new Degree(180f)), PositionAxis.Z);
            }
        }
    }

    /// <summary>
    /// A preset class implementing the design of button arrow which showing the Right.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <example>
    /// <code>
    /// IButtonArrowRight arrow = new IButtonArrowRight();
    /// </code>
    /// </example>
    public class IButtonArrowRight : IButtonArrow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public IButtonArrowRight()
        {
        }
    }

    /// <summary>
    /// A preset class implementing the design of button arrow which showing the Up.
    /// </summary>
    /// <since_tizen> 6 </since_tizen>
    /// <example>
    /// <code>
    /// IButtonArrowUp arrow = new IButtonArrowUp();
    /// </code>
    /// </example>
    public class IButtonArrowUp : IButtonArrow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <since_tizen> 6 </since_tizen>
        public IButtonArrowUp()
        {
        }

        internal override void UpdateArrowAngle()
        {
            if (ArrowIcon != null)
            {
                // A 270 degree turn points the image up.
                ArrowIcon.Orientation = new Rotation(new Radian(new Degree(270f)), PositionAxis.Z);
            }
        }
    }
}
