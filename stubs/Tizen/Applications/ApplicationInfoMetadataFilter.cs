// Stand-in for the OS installed-app metadata filter (Tizen.Applications.ApplicationInfoMetadataFilter): metadata an app must have.
namespace Tizen.Applications
{
    public class ApplicationInfoMetadataFilter : ApplicationInfoFilter
    {
        /// <summary>Every key of Filter is a metadata key the app must have with that value.</summary>
        internal override bool Matches(ApplicationInfo info)
        {
            var metadata = info.Metadata;
            foreach (var kv in Filter)
            {
                if (!metadata.TryGetValue(kv.Key, out string value) || value != kv.Value)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
