namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>
    /// The end of a file download: unknown yet, downloaded, failed, cancelled, or the same file is already here.
    /// </summary>
    public enum FSDLResult
    {
        Unknown,
        Success,
        Fail,
        Cancel,
        Equal
    }
}
