// Stand-in for the TV's picture decoder callback (Tizen.TV.Multimedia.UnipictureEventHandler).
using System;

namespace Tizen.TV.Multimedia
{
    public delegate void UnipictureEventHandler(IntPtr pictureHandle, UnipictureEventType eventType, UnipictureEventResult eventResult);
}
