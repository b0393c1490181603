// Stand-in for the OS UI toolkit (Tizen.NUI): an enum value's text (its Description, else its name) and back.
using System;
using System.ComponentModel;
using System.Reflection;

namespace Tizen.NUI
{
    internal static class EnumHelper
    {
        internal static string GetDescription<T>(T value) where T : struct, Enum
        {
            FieldInfo field = typeof(T).GetField(value.ToString());
            DescriptionAttribute description = field?.GetCustomAttribute<DescriptionAttribute>();
            return description?.Description ?? value.ToString();
        }

        /// <summary>The value whose text is the given one (case ignored), else the enum's default.</summary>
        internal static T GetValueByDescription<T>(string description) where T : struct, Enum
        {
            foreach (T value in Enum.GetValues<T>())
            {
                if (string.Equals(GetDescription(value), description, StringComparison.OrdinalIgnoreCase))
                {
                    return value;
                }
            }
            return default(T);
        }
    }
}
