// Stand-in for the OS UI toolkit (Tizen.NUI.EXaml): loads the markup of a view's type at run time and disposes what it made.
// Its compiled (.eXaml) form is not known here: a path names a markup (.xaml) text under the app's resource folder; without
// a path the markup embedded for the type is loaded, as the XAML loader does.
using System;
using System.IO;
using Tizen.NUI.Xaml;

namespace Tizen.NUI.EXaml
{
    public static class EXamlExtensions
    {
        /// <summary>Builds the markup onto the view; returns the loaded data (the view), null when the type has no markup.</summary>
        public static object LoadFromEXamlByRelativePath<T>(this T view, string eXamlPath)
        {
            string xaml;
            if (string.IsNullOrEmpty(eXamlPath))
            {
                xaml = XamlLoader.FindXamlFor(typeof(T));
            }
            else
            {
                string folder = Tizen.Applications.Application.Current?.DirectoryInfo.Resource ?? AppContext.BaseDirectory;
                xaml = File.ReadAllText(Path.Combine(folder, eXamlPath));
            }
            if (xaml == null) return null;
            XamlLoader.Load(view, xaml, typeof(T).Assembly);
            return view;
        }

        /// <summary>Disposes the objects the markup loads made for the view (not the view itself).</summary>
        public static void DisposeXamlElements(this object view) => XamlLoader.DisposeCreated(view);
    }
}
