// Stand-in for the OS UI toolkit (Tizen.NUI): the UI analyzer's connection (no analyzer runs here).
namespace Tizen.NUI
{
    public static class NUIAnalyzer
    {
        public static void Initialize()
        {
        }
    }
}
