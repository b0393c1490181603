using System;
using System.Collections.Generic;
using System.Reflection;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.FLUX.Component
{
    /// <summary>
    /// The work the progress bars (wide, stacked) share: the bar's values by property name, their labels' texts,
    /// properties and colours, the root layout's padding, gap and alignment. One instance, made when first asked for
    /// (or at preload) and dropped by <see cref="Dispose"/>.
    /// </summary>
    internal class ProgressBarCommonUtility
    {
        private static ProgressBarCommonUtility instance;

        private ProgressBarCommonUtility()
        {
        }

        internal static ProgressBarCommonUtility Instance => instance ??= new ProgressBarCommonUtility();

        /// <summary>Drops the shared instance.</summary>
        internal static void Dispose()
        {
            instance = null;
        }

        private static PropertyInfo FindProperty(View view, string propertyName)
        {
            return view?.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        /// <summary>A number property of the bar by name (0 without a bar or such a property).</summary>
        internal int GetNumberValue(View progressBar, string propertyName)
        {
            object value = FindProperty(progressBar, propertyName)?.GetValue(progressBar);
            return value == null ? 0 : Convert.ToInt32(value);
        }

        /// <summary>Sets a number property of the bar by name, then lays the bar out again.</summary>
        internal void SetNumberValue(View progressBar, int value, string propertyName)
        {
            PropertyInfo property = FindProperty(progressBar, propertyName);
            if (property == null || !property.CanWrite)
            {
                return;
            }
            property.SetValue(progressBar, Convert.ChangeType(value, property.PropertyType));
            (progressBar as ComponentBase)?.UpdateLayout();
        }

        /// <summary>Sets a label's text and lays the root out again, as the label's width may change.</summary>
        internal void SetTextValue(TextBox label, string value, Layout rootLayout)
        {
            if (label == null)
            {
                return;
            }
            label.Text = value;
            rootLayout?.UpdateLayout();
        }

        internal void SetLayoutPadding(Layout layout, Padding padding)
        {
            if (layout == null || padding == null)
            {
                return;
            }
            layout.LayoutParam.Padding = padding;
            layout.UpdateLayout();
        }

        internal void SetLayoutItemGap(Layout layout, int itemGap)
        {
            if (layout == null)
            {
                return;
            }
            layout.LayoutParam.ItemGap = itemGap;
            layout.UpdateLayout();
        }

        internal void SetLayoutAlignment(Layout layout, Aligns alignment)
        {
            if (layout == null)
            {
                return;
            }
            layout.LayoutParam.Align = alignment;
            layout.UpdateLayout();
        }

        /// <summary>Applies a dictionary of properties to a label (those it takes).</summary>
        internal void SetLabelProperty(TextBox label, Dictionary<string, object> value)
        {
            Component.SetPropertyToPart(label, value);
        }

        internal string GetLabelThemeTextColorChip(TextBox label)
        {
            return label?.ThemeColor[TextBox.TextThemeColor].ColorChip;
        }

        internal void SetLabelThemeTextColorChip(TextBox label, string colorChip)
        {
            if (label != null)
            {
                label.ThemeColor[TextBox.TextThemeColor].ColorChip = colorChip;
            }
        }

        internal Color GetLabelTextColor(TextBox label)
        {
            return label?.TextColor;
        }

        internal void SetLabelTextColor(TextBox label, Color color)
        {
            if (label != null)
            {
                label.TextColor = color;
            }
        }

        internal Color GetIndicatorColor(View progressBar)
        {
            return FindProperty(progressBar, "IndicatorColor")?.GetValue(progressBar) as Color;
        }

        internal void SetIndicatorColor(View progressBar, Color color)
        {
            FindProperty(progressBar, "IndicatorColor")?.SetValue(progressBar, color);
        }

        internal Color GetTrackColor(View progressBar)
        {
            return FindProperty(progressBar, "TrackColor")?.GetValue(progressBar) as Color;
        }

        internal void SetTrackColor(View progressBar, Color color)
        {
            FindProperty(progressBar, "TrackColor")?.SetValue(progressBar, color);
        }
    }
}
