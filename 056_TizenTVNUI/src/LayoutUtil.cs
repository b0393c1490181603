/*
 * Sets and reads layout members of NUI views through reflection by name, including non-public
 * members. SetLayout builds a LinearLayout through GetDummyLayout, with orientation and alignment
 * chosen by LayoutType, and assigns it to the view's Layout property. RequestLayout calls
 * RequestLayout on whatever Layout the view holds. The remaining methods write or read the fixed
 * and specification width and height members. Every public method returns early on a null view and
 * catches any exception, logging its message, so nothing is thrown to the caller; getters report
 * failure with -1.
 */
using System;
using System.Globalization;
using System.Reflection;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.NUI
{
    internal static class LayoutUtil
    {
        /// <summary>
        /// LinearLayout is created from this assembly by full type name; if the type is absent,
        /// CreateInstance returns null, the following GetType call throws, and the catch returns
        /// null.
        /// </summary>
        private static readonly Assembly assembly = Assembly.GetAssembly(typeof(Animation));

        /// <summary>
        /// Enum values from LinearLayout's nested Orientation and Alignment types, cached after the
        /// first successful lookup and shared by later calls; a field whose nested type isn't found
        /// stays null and is looked up again next call.
        /// </summary>
        private static object horizontal = null;
        private static object vertical = null;
        private static object top = null;
        private static object centerhorizontal = null;

        /// <summary>
        /// Each member names the alignment and orientation GetDummyLayout applies; DEFAULT sets
        /// neither and ALIGN_TOP sets only alignment, leaving the other as the new layout starts.
        /// </summary>
        public enum LayoutType
        {
            DEFAULT,
            ALIGN_TOP_N_ORIENTATION_VERTICAL,
            ALIGN_TOP_N_ORIENTATOIN_HORIZONATL,
            ALIGN_CENTERHORIZONTAL_ORIENTATION_VERTICAL,
            ALIGN_CENTERHORIZONTAL_ORIENTATION_HORIZONTAL,
            ALIGN_TOP,
        }

        /// <summary>
        /// Builds a new LinearLayout on every call, so no two views share one. It returns the
        /// layout configured for type, an unconfigured one if LinearOrientation or LinearAlignment
        /// is missing, or null if any reflection step throws.
        /// </summary>
        private static object GetDummyLayout(LayoutType type)
        {
            object layout = null;
            try
            {
                layout = assembly.CreateInstance("Tizen.NUI.LinearLayout");
                if (horizontal == null)
                {
                    // If the nested type exists but lacks the named field, GetField yields null
                    // and GetValue throws, so the whole call returns null through the catch.
                    horizontal = layout.GetType().GetNestedType("Orientation", BindingFlags.NonPublic | BindingFlags.Public)?.GetField("Horizontal").GetValue(layout);
                }

                if (vertical == null)
                {
                    vertical = layout.GetType().GetNestedType("Orientation", BindingFlags.NonPublic | BindingFlags.Public)?.GetField("Vertical").GetValue(layout);
                }

                if (top == null)
                {
                    top = layout.GetType().GetNestedType("Alignment", BindingFlags.NonPublic | BindingFlags.Public)?.GetField("Top").GetValue(layout);
                }

                if (centerhorizontal == null)
                {
                    centerhorizontal = layout.GetType().GetNestedType("Alignment", BindingFlags.NonPublic | BindingFlags.Public)?.GetField("CenterHorizontal").GetValue(layout);
                }

                PropertyInfo orientation = layout.GetType().GetProperty("LinearOrientation", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.SetProperty);
                PropertyInfo alignment = layout.GetType().GetProperty("LinearAlignment", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.SetProperty);

                // Nothing is set unless both properties were found; otherwise both handles are
                // logged and the layout is returned as created.
                if (orientation != null && alignment != null)
                {
                    switch (type)
                    {
                        case LayoutType.ALIGN_TOP_N_ORIENTATION_VERTICAL:
                            alignment.SetValue(layout, top);
                            orientation.SetValue(layout, vertical);
                            break;
                        case LayoutType.ALIGN_TOP_N_ORIENTATOIN_HORIZONATL:
                            alignment.SetValue(layout, top);
                            orientation.SetValue(layout, horizontal);
                            break;
                        case LayoutType.ALIGN_CENTERHORIZONTAL_ORIENTATION_VERTICAL:
                            alignment.SetValue(layout, centerhorizontal);
                            orientation.SetValue(layout, vertical);
                            break;
                        case LayoutType.ALIGN_CENTERHORIZONTAL_ORIENTATION_HORIZONTAL:
                            alignment.SetValue(layout, centerhorizontal);
                            orientation.SetValue(layout, horizontal);
                            break;
                        case LayoutType.ALIGN_TOP:
                            alignment.SetValue(layout, top);
                            break;
                        default:
                            break;
                    }
                    return layout;
                }

                TNLog.E("orientation : " + orientation + ", alignment : " + alignment);
            }
            catch (Exception e)
            {
                // Any failure, including a missing type or field, ends here, and null is returned
                // instead of a partly set layout.
                TNLog.E(e.Message);
                layout = null;
            }
            return layout;
        }

        /// <summary>
        /// Assigns a freshly built layout to the view's Layout property, public or not; a missing
        /// property is logged and the view is left unchanged.
        /// </summary>
        public static void SetLayout(View view, LayoutType type)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("Layout", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (po != null)
                {
                    var l = GetDummyLayout(type);
                    // The layout assigned comes from its own GetDummyLayout call; if that call
                    // fails, it returns null, and Layout receives null.
                    po.SetValue(view, GetDummyLayout(type));
                }
                else
                {
                    TNLog.E("SetLayout po is null");
                }
            }
            catch (Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        public static void RequestLayout(View view)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                // Both public and non-public Layout properties are found; if none exists, this logs
                // and does nothing.
                PropertyInfo po = view.GetType().GetProperty("Layout", BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (po != null)
                {
                    // When Layout currently holds null, the ?. yields no method, so this logs
                    // instead of invoking; Layout is read again as the Invoke target.
                    var mi = po.GetValue(view)?.GetType().GetMethod("RequestLayout", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                    if (mi != null)
                    {
                        TNLog.E(mi.ToString());
                        mi.Invoke(po.GetValue(view), null);
                    }
                    else
                    {
                        TNLog.E("RequestLayout mi is null");
                    }
                }
                else
                {
                    TNLog.E("RequestLayout po is null");
                }

                return;
            }
            catch (Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// The lookup flags omit Public, so only a non-public instance property named
        /// LayoutingRequired is found; a public one leads to the log below and no change.
        /// </summary>
        public static void SetLayoutingRequired(View view, bool flag)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutingRequired", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty);
                if (po != null)
                {
                    po.SetValue(view, flag);
                }
                else
                {
                    TNLog.E("SetLayoutingRequired po is null");
                }
            }
            catch (Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// Same non-public-only lookup as the other setters; the int is written as given, with no
        /// range check here.
        /// </summary>
        public static void SetLayoutHeightSpecificationFixed(View view, int value)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutHeightSpecificationFixed", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty);
                if (po != null)
                {
                    po.SetValue(view, value);
                }
                else
                {
                    TNLog.E("SetLayoutHeightSpecificationFixed po is null");
                }
            }
            catch (Exception e)
            {
                TNLog.E(e.Message);
            }
        }
        /// <summary>
        /// Reads the value through its string form, parsed with the current culture, so a stored
        /// 120 becomes "120" and then 120. Returns -1 for a null view, a missing property, a null
        /// value or an exception; text that isn't an integer gives 0, because TryParse sets its out
        /// value to 0 on failure.
        /// </summary>
        public static int GetLayoutHeightSpecificationFixed(View view)
        {
            if (view == null)
            {
                return -1;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutHeightSpecificationFixed", BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.NonPublic);
                if (po != null)
                {
                    if(po.GetValue(view) != null)
                    {
                        int ret;
                        int.TryParse(po.GetValue(view).ToString(), NumberStyles.Integer, CultureInfo.CurrentCulture, out ret);
                        return ret;
                    }
                    return -1;
                }
                else
                {
                    TNLog.E("GetLayoutHeightSpecificationFixed po is null");
                }
            }
            catch (Exception e)
            {
                TNLog.E(e.Message);
            }

            return -1;
        }


        /// <summary>
        /// Width counterpart of SetLayoutHeightSpecificationFixed, with the same non-public-only
        /// lookup.
        /// </summary>
        public static void SetLayoutWidthSpecificationFixed(View view, int value)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutWidthSpecificationFixed", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty);
                if (po != null)
                {
                    po.SetValue(view, value);
                }
                else
                {
                    TNLog.E("SetLayoutWidthSpecificationFixed po is null");
                }
            }
            catch (Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// Same conversion as the height getter: -1 for a null view, missing property, null value
        /// or exception, and 0 when the value's text isn't an integer.
        /// </summary>
        public static int GetLayoutWidthSpecificationFixed(View view)
        {
            if (view == null)
            {
                return -1;
            }

            try
            {
                PropertyInfo po = view.GetType().GetProperty("LayoutWidthSpecificationFixed", BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.NonPublic);
                if (po != null)
                {
                    if(po.GetValue(view) != null)
                    {
                        int ret;
                        int.TryParse(po.GetValue(view).ToString(), NumberStyles.Integer, CultureInfo.CurrentCulture, out ret);
                        return ret;
                    }
                    return -1;
                }
                else
                {
                    TNLog.E("GetLayoutWidthSpecificationFixed po is null");
                }
            }
            catch (Exception e)
            {
                TNLog.E(e.Message);
            }
            return -1;
        }

        /// <summary>
        /// Writes the constant -2 to the non-public LayoutHeightSpecification;
        /// SetLayoutWidthSpecificationAsWrapContent writes the same constant to the width member.
        /// </summary>
        public static void SetLayoutHeightSpecificationAsWrapConent(View view)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                 PropertyInfo po = view.GetType().GetProperty("LayoutHeightSpecification", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty);
                 if (po != null)
                 {
                     po.SetValue(view, -2);
                 }
                 else
                {
                    TNLog.E("SetLayoutHeightSpecificationAsWrapConent po is null");
                 }

            }
            catch (Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// Same lookup as the wrap-content setter but writes -1, the value the width match-parent
        /// setter also uses.
        /// </summary>
        public static void SetLayoutHeightSpecificationAsMatchParent(View view)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                 PropertyInfo po = view.GetType().GetProperty("LayoutHeightSpecification", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty);
                 if (po != null)
                 {
                     po.SetValue(view, -1);
                 }
                 else
                 {
                    TNLog.E("SetLayoutHeightSpecificationAsMatchParent po is null");
                 }
            }
            catch (Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// Writes -2 to the non-public LayoutWidthSpecification and logs through TNLog.E on success
        /// as well as on failure.
        /// </summary>
        public static void SetLayoutWidthSpecificationAsWrapContent(View view)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                 PropertyInfo po = view.GetType().GetProperty("LayoutWidthSpecification", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty);
                 if (po != null)
                 {
                     po.SetValue(view, -2);
                     TNLog.E("SetLayoutWidthSpecification : WrapContent");
                 }
                 else
                 {
                    TNLog.E("SetLayoutWidthSpecificationAsWrapContent po is null");
                 }
            }
            catch (Exception e)
            {
                TNLog.E(e.Message);
            }
        }

        /// <summary>
        /// Writes -1 to LayoutWidthSpecification, mirroring the height match-parent setter, and
        /// also logs on success.
        /// </summary>
        public static void SetLayoutWidthSpecificationAsMatchParent(View view)
        {
            if (view == null)
            {
                return;
            }

            try
            {
                 PropertyInfo po = view.GetType().GetProperty("LayoutWidthSpecification", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty);
                 if (po != null)
                 {
                     po.SetValue(view, -1);
                     TNLog.E("SetLayoutWidthSpecification : MatchParent");
                 }
                 else
                 {
                    TNLog.E("SetLayoutWidthSpecificationAsMatchParent po is null");
                 }
            }
            catch (Exception e)
            {
                TNLog.E(e.Message);
            }
        }
    }
}
