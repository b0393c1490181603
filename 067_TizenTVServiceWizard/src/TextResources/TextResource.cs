using System.Globalization;
using System.Resources;

namespace Tizen.TV.Service.Wizard.Text
{
    /// <summary>
    /// The wizard's texts (TextResource.Resources.KEY), read from the embedded Resources.resx; only the neutral texts
    /// exist, so a culture set on Culture falls back to them.
    /// </summary>
    public static class TextResource
    {
        public static class Resources
        {
            private static readonly ResourceManager resourceManager =
                new ResourceManager("Tizen.TV.Service.Wizard.Text.TextResource.Resources", typeof(TextResource).Assembly);

            public static CultureInfo Culture { get; set; }

            public static string COM_SID_NEXT => resourceManager.GetString("COM_SID_NEXT", Culture);

            public static string COM_SID_PREVIOUS => resourceManager.GetString("COM_SID_PREVIOUS", Culture);

            public static string COM_SID_SKIP => resourceManager.GetString("COM_SID_SKIP", Culture);

            public static string REP_DEVICE_TV => resourceManager.GetString("REP_DEVICE_TV", Culture);
        }
    }
}
