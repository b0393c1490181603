using System;

namespace Tizen.TV.Broadcast.TVService.API.Interface
{
    /// <summary>
    /// Provides functions to control the video of a profile. Each returns <c>1</c> on success, <c>-1</c> on failure.
    /// </summary>
    public interface IVideoControl : IDisposable
    {
        int SetXWindow(int windowId);

        int SetPictureSize(Types.PictureSizeType pictureSize);

        int GetPictureSize(out Types.PictureSizeType pictureSize);

        int CheckPictureSize(Types.PictureSizeType pictureSize, out bool supported);
    }
}
