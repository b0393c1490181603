namespace Tizen.TV.Service.CoBA.Common
{
    public sealed partial class USBInfo
    {
        /// <summary>The source list's type of a USB source: the number the core (060) gives its SourceType.USB.</summary>
        private enum SourceType
        {
            USB = 53
        }
    }
}
