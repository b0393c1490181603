// Stand-in for the OS UI toolkit (Tizen.NUI): one property value of any kind, read back with Get.
using System;

namespace Tizen.NUI
{
    public class PropertyValue : IDisposable
    {
        internal object Value { get; private set; }

        internal void Set(PropertyValue other) => Value = other.Value;

        public PropertyValue() { }

        public PropertyValue(object value)
        {
            Value = value;
        }

        private bool GetAs<T>(out T value)
        {
            if (Value is T t)
            {
                value = t;
                return true;
            }
            if (Value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)) && typeof(T) != typeof(string))
            {
                try
                {
                    value = (T)Convert.ChangeType(Value, typeof(T));
                    return true;
                }
                catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
                {
                }
            }
            value = default;
            return false;
        }

        public bool Get(out bool value) => GetAs(out value);
        public bool Get(out int value) => GetAs(out value);
        public bool Get(out float value) => GetAs(out value);
        public bool Get(out string value) => GetAs(out value);
        public bool Get(Color value) { Vector4 v = Value as Vector4 ?? (Value is Color c ? new Vector4(c.R, c.G, c.B, c.A) : null); if (v == null) return false; value.R = v.X; value.G = v.Y; value.B = v.Z; value.A = v.W; return true; }
        public bool Get(Vector4 value) { Vector4 v = Value as Vector4 ?? (Value is Color c ? new Vector4(c.R, c.G, c.B, c.A) : null); if (v == null) return false; value.X = v.X; value.Y = v.Y; value.Z = v.Z; value.W = v.W; return true; }
        public bool Get(Vector2 value) { if (!(Value is Vector2 v)) return false; value.X = v.X; value.Y = v.Y; return true; }
        public bool Get(PropertyMap value) { if (!(Value is PropertyMap m)) return false; value.Merge(m); return true; }
        public bool Get(Vector3 value) { if (!(Value is Vector3 v)) return false; value.X = v.X; value.Y = v.Y; value.Z = v.Z; return true; }

        /// <summary>
        /// Does nothing here, whereas the toolkit's Dispose frees the native property value.
        /// </summary>
        public void Dispose() { }
    }
}
