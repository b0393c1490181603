// Stand-in for the OS UI toolkit (Tizen.NUI): key frames, a value at each progress (0..1), kept in order of adding.
using System;
using System.Collections.Generic;

namespace Tizen.NUI
{
    public class KeyFrames : IDisposable
    {
        private readonly List<(float progress, PropertyValue value)> frames = new List<(float, PropertyValue)>();

        public void Add(float progress, PropertyValue value) => frames.Add((progress, value));

        public uint GetKeyFrameCount() => (uint)frames.Count;

        public void GetKeyFrame(uint index, out float progress, PropertyValue value)
        {
            progress = frames[(int)index].progress;
            value.Set(frames[(int)index].value);
        }

        public void Dispose() { }
    }
}
