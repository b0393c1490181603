// Stand-in for the OS UI toolkit (Tizen.NUI.Binding): turns the text markup gives into a value of the property's type.
using System;

namespace Tizen.NUI.Binding
{
    public abstract class TypeConverter
    {
        public virtual bool CanConvertFrom(Type sourceType) => sourceType == typeof(string);

        public abstract object ConvertFromInvariantString(string value);
    }
}
