// Stand-in for the TV's picture decoder (Tizen.TV.Multimedia.Unipicture): the file kept, parse and decode report to the registered callbacks, nothing drawn.
using System;
using System.Collections.Generic;
using System.IO;

namespace Tizen.TV.Multimedia
{
    public class Unipicture : IDisposable
    {
        private readonly Dictionary<UnipictureEventType, UnipictureEventHandler> callbacks = new Dictionary<UnipictureEventType, UnipictureEventHandler>();

        public string Url { get; private set; }
        public object Display { get; private set; }
        public UnipictureGeometryMode GeometryMode { get; private set; }
        public int DisplayValue { get; private set; }
        public bool MixerRender { get; private set; }
        public int RotateDegree { get; private set; }
        public bool Rendered { get; private set; }

        public void InitDisplayForNUI(object window) => Display = window;

        public void DestroyDisplay() => Display = null;

        public void CreateHandleFromUrl(string url) => Url = url;

        public void DestroyPicturHandle() => Url = null;

        /// <summary>Keeps the callback of the event (null removes it).</summary>
        public void AddEventCallback(UnipictureEventType eventType, UnipictureEventHandler callback)
        {
            if (callback == null)
            {
                callbacks.Remove(eventType);
            }
            else
            {
                callbacks[eventType] = callback;
            }
        }

        public void SetGeometrySize(UnipictureGeometryMode mode) => GeometryMode = mode;

        /// <summary>Reports the stream parsed, or the file not found.</summary>
        public void Parse()
        {
            if (Url != null && File.Exists(Url))
            {
                Raise(UnipictureEventType.UNI_PICTURE_DECODESTREAM_MODE, UnipictureEventResult.UNIPICTURE_RESULT_SUCCESS);
            }
            else
            {
                Raise(UnipictureEventType.UNI_PICTURE_ERROS, UnipictureEventResult.UNIPICTURE_RESULT_FILE_NOT_FOUND);
            }
        }

        /// <summary>Reports the decoded picture ready to render.</summary>
        public void Decode() => Raise(UnipictureEventType.UNI_PICTURE_DECODESTREAM_END_MODE, UnipictureEventResult.UIIPICIURE_RESULT_DEC_RENDER_READY);

        public void SetDisplayValue(int value) => DisplayValue = value;

        public void SetMixerRender(bool enable) => MixerRender = enable;

        public void Render() => Rendered = true;

        public void Rotate(int degree) => RotateDegree = degree;

        public void Dispose() => callbacks.Clear();

        private void Raise(UnipictureEventType eventType, UnipictureEventResult result)
        {
            if (callbacks.TryGetValue(eventType, out UnipictureEventHandler callback))
            {
                callback(IntPtr.Zero, eventType, result);
            }
        }
    }
}
