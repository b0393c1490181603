using System;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    /// <summary>
    /// The class id of a source tile made from its class name, as the other tiles of this list are named:
    /// CompSourceX is "s/source.layer." and X in lower case (CompSourceTV: "s/source.layer.tv").
    /// </summary>
    public static class ComponentClassID
    {
        public static string CreateClassID(this Type type)
        {
            const string prefix = "CompSource";
            string name = type.Name.StartsWith(prefix) ? type.Name.Substring(prefix.Length) : type.Name;
            return "s/source.layer." + name.ToLowerInvariant();
        }
    }
}
