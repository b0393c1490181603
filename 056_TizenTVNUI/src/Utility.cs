using System;
using Tizen.NUI.BaseComponents;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.NUI;

namespace Tizen.TV.NUI
{
    /// <summary>
    /// Helper for colors, state names and resource paths.
    /// Also include helper for the GUI.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// Whether round corner resources are used.
        /// </summary>
        internal static bool IsSupportRoundCorner = true;


        /// <summary>
        /// This variable represent string value Normal
        /// </summary>
        public static readonly string Normal = "Normal";

        /// <summary>
        /// This variable represent string value Disabled
        /// </summary>
        public static readonly string Disabled = "Disabled";

        /// <summary>
        /// This variable represent string value Selected
        /// </summary>
        public static readonly string Selected = "Selected";

        /// <summary>
        /// This variable represent string value Focused
        /// </summary>
        public static readonly string Focused = "Focused";

        /// <summary>
        /// This variable represent string value DisableFocused
        /// </summary>
        public static readonly string DisableFocused = "DisableFocused";

        /// <summary>
        /// Change Uint to Tizen.NUI Color
        /// </summary>
        /// <param name="hex"> The Hexadecimal value which user want change Color.</param>
        /// <param name="a"> The alpha value of the color.</param>
        /// <returns> Change Value hex to Tizen.NUI.Color.</returns>
        public static Tizen.NUI.Color Hex2Color(uint hex, float a)
        {
            float red = 0.0f;
            float green = 0.0f;
            float blue = 0.0f;

            // Only the low 24 bits are read as 0xRRGGBB and any bits above bit 23 are ignored. For
            // example, 0xFF8000 gives red 1.0, green 128/255 ≈ 0.502 and blue 0.0.
            blue = ((float)(hex & 0xFFu) / 255.0f);
            green = ((float)((hex >> 8) & 0xFFu) / 255.0f);
            red = ((float)((hex >> 16) & 0xFFu) / 255.0f);

            // Alpha comes only from the parameter and is passed through without range checks.
            return new Tizen.NUI.Color(red, green, blue, a);
        }

        /// <summary>
        /// Dump the view tree under the given view
        /// </summary>
        /// <param name="parent"> Root view of the dump.</param>
        public static void ObjectDump(View parent = null)
        {
            // A null root logs nothing, so calling this with no argument is a no-op.
            if (parent == null)
            {
                return;
            }

            // The root starts at depth 0, so its line has no indent prefix.
            int depth = 0;
            Dump(parent, depth);
        }

        /// <summary>
        /// Assign the resource directory
        /// </summary>
        internal static string BasicButtonResourceDir
        {
            get
            {
                // The flag is read on every get, so changing IsSupportRoundCorner affects only
                // paths fetched afterwards. Square variants always sit in a "rect/" subdirectory
                // of the round path.
                if (IsSupportRoundCorner)
                {
                    // The directory is relative and ends with "/", so callers append a file name
                    // directly.
                    return "component/c_buttonbasic/";
                }
                else //square
                {
                    return "component/c_buttonbasic/rect/";
                }
            }
        }

        internal static string ButtonDropdownResourceDir
        {
            get
            {
                if (IsSupportRoundCorner)
                {
                    return "component/c_buttondropdown/";
                }
                else //square
                {
                    return "component/c_buttondropdown/rect/";
                }
            }
        }

        internal static string ListDropdownResourceDir
        {
            get
            {
                if (IsSupportRoundCorner)
                {
                    return "component/c_listdropdown/";
                }
                else //square
                {
                    return "component/c_listdropdown/rect/";
                }
            }
        }

        internal static string InputFieldResourceDir
        {
            get
            {
                if (IsSupportRoundCorner)
                {
                    return "component/c_inputfield/";
                }
                else //square
                {
                    return "component/c_inputfield/rect/";
                }
            }
        }

        /// <summary>
        /// HighlightBgResource Get the HighlightBgResource from UIFW.CommonResource
        /// </summary>
        internal static string HighlightBgResource
        {
            get
            {
                if (IsSupportRoundCorner)
                {
                    // Only the "rect/" segment differs between the round and square highlight
                    // paths.
                    return ResourceUtility.GetCommonResourcePath(@"/highlight/r_highlight_bg_focus.9.webp");
                }
                else //square
                {
                    return ResourceUtility.GetCommonResourcePath(@"/highlight/rect/r_highlight_bg_focus.9.webp");
                }
            }
        }

        /// <summary>
        /// ButtonHighlightResource Get the ButtonHighlightResource from UIFW.CommonResource
        /// </summary>
        internal static string ButtonHighlightResource
        {
            get
            {
                if (IsSupportRoundCorner)
                {
                    return ResourceUtility.GetCommonResourcePath(@"/highlight/r_highlight_textbutton_focus.9.webp");
                }
                else //square
                {
                    return ResourceUtility.GetCommonResourcePath(@"/highlight/rect/r_highlight_textbutton_focus.9.webp");
                }
            }
        }

        /// <summary>
        /// Dump the view tree under the given view
        /// </summary>
        /// <param name="parent"> View to dump.</param>
        /// <param name="depth"> Nesting depth of the view in the dump.</param>
        private static void Dump(View parent, int depth = 0)
        {
            string indent = "";
            // Each nesting level adds one "- ", so a grandchild of the root gets "- - ".
            for (int i = 0; i < depth; i++)
            {
                indent += "- ";
            }
            string info = indent + "Name["+parent.Name+"] Type["+parent.GetTypeName()
                + "] Visible["+parent.Visibility.ToString()
                +"] ParentOrigin["+parent.ParentOrigin.X.ToString()+", "+parent.ParentOrigin.Y.ToString()
                +"] PivotPoint[ "+parent.PivotPoint.X.ToString()+", "+parent.PivotPoint.Y.ToString()
                +"] PositionUsesPivotPoint["+ parent.PositionUsesPivotPoint.ToString()
                +"] Rect["+parent.PositionX.ToString()+", "+parent.PositionY.ToString()+", "+parent.SizeWidth.ToString()+", "+parent.SizeHeight.ToString()
                +"]";

            // Image views also log their resource URL, and text labels log text, font family and
            // point size. A view matching neither type gets only the common fields.
            ImageView image = parent as ImageView;
            if (image != null)
            {
                info +=" Uri["+image.ResourceUrl+"]";
            }

            TextLabel label = parent as TextLabel;
            if (label != null)
            {
                info += " Text[" + label.Text + "] FontFamily[" + label.FontFamily + "] PointSize[" + label.PointSize.ToString() + "]";
            }

            // Each view is written as a single log line before its children, so the output is in
            // depth-first pre-order.
            TNLog.E(info);
            for (uint i = 0; i < parent.ChildCount; i++)
            {
                View child = parent.GetChildAt(i);
                // Null children are skipped without a log line, and their index still advances.
                if (child != null)
                {
                    // Each tree level adds one recursive call, so stack depth grows with tree
                    // depth.
                    Dump(child, depth + 1);
                }
            }
        }
    }
}
