// Stand-in for the OS UI toolkit (Tizen.NUI): an enum value as the text the native side keeps for it (its Description, else
// its name) and back.
using System;
using System.ComponentModel;
using System.Reflection;

namespace Tizen.NUI
{
    internal static class EnumHelper
    {
        public static string GetDescription<T>(T value) where T : struct, Enum
        {
            string name = value.ToString();
            FieldInfo field = typeof(T).GetField(name);
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? name;
        }

        /// <summary>The value whose description or name is the text (or whose number it is); the first value otherwise.</summary>
        public static T GetValueByDescription<T>(string description) where T : struct, Enum
        {
            foreach (T value in Enum.GetValues<T>())
            {
                if (string.Equals(GetDescription(value), description, StringComparison.OrdinalIgnoreCase)) return value;
            }
            return Enum.TryParse(description, true, out T parsed) ? parsed : default;
        }
    }
}
