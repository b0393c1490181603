/*
 * Defines the serializable data objects that ResourceApps turns into JSON. The base class carries
 * the common display fields, and each sealed subclass adds an extension object and a default type.
 */
namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class ResourceCommon
    {
        public string title = null;
        public string focused_icon = null;
        public string unfocused_icon = null;
        public string type = null;
        public string subtitle = null;
        public bool item_separator = false;
        public int select_loading_time = 20;
    }

    public sealed class ResourceIconPreview : ResourceCommon
    {
        public PreviewExtention extension;

        /// <summary>
        /// Creating the extension here keeps it non-null on every new instance.
        /// </summary>
        public ResourceIconPreview()
        {
            extension = new PreviewExtention();
            type = "VPAppsIconView";
        }

        public sealed class PreviewExtention
        {
            public bool dim = false;
            public bool is_lock = false;
        }
    }
    
    public sealed class ResourceLauncherApps : ResourceCommon
    {
        public LauncherExtention extension;

        /// <summary>
        /// "System" is only a default; LauncherData overwrites it with its own type.
        /// </summary>
        public ResourceLauncherApps()
        {
            extension = new LauncherExtention();
            type = "System";
        }

        public sealed class LauncherExtention
        {
            public bool dim = false;
        }
    }

    public sealed class ResourcePreview : ResourceCommon
    {
        public PreviewExtention extension;

        public ResourcePreview()
        {
            extension = new PreviewExtention();
            type = "ImagePreview";
        }

        /// <summary>
        /// This is a separate type from ResourceIconPreview.PreviewExtention, though it has the
        /// same fields.
        /// </summary>
        public sealed class PreviewExtention
        {
            public bool dim = false;
            public bool is_lock = false;
        }
    }
}
