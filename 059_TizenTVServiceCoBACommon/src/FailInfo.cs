/*
 * Holds a URL, its FailCase and a maxSize value passed to the constructor, and all three can also
 * be set afterwards.
 */
namespace Tizen.TV.Service.CoBA.Common
{
    public class FailInfo
    {
        public string url { get; set; }

        public FailCase failcase { get; set; }

        public int maxSize { get; set; }

        public FailInfo(string url, FailCase failcase, int maxSize)
        {
            this.url = url;
            this.failcase = failcase;
            this.maxSize = maxSize;
        }
    }
}
