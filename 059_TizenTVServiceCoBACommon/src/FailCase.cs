namespace Tizen.TV.Service.CoBA.Common
{
    /// <summary>Why a download failed: the file is larger than allowed, or the server refused it.</summary>
    public enum FailCase
    {
        OverSize,
        ServerError
    }
}
