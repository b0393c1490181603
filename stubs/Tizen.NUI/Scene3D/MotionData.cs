// Stand-in for the OS UI toolkit's motion data (Tizen.NUI.Scene3D.MotionData): keeps the motions added to it and
// what was asked to load; no file or buffer is decoded, so a load completes (on the main loop's next turn) with the
// motions added so far.
using System;
using System.Collections.Generic;

namespace Tizen.NUI.Scene3D
{
    public class MotionData : IDisposable
    {
        private readonly List<MotionValue> values = new List<MotionValue>();

        public MotionData() { }

        public MotionData(int durationMilliSeconds)
        {
            Duration = durationMilliSeconds;
        }

        public Guid Id { get; } = Guid.NewGuid();

        public int Duration { get; set; }

        public string LoadedFrom { get; private set; }

        public event EventHandler LoadCompleted;

        public void Add(MotionValue value) => values.Add(value);

        public uint GetMotionCount() => (uint)values.Count;

        public MotionValue GetValue(uint index) => index < values.Count ? values[(int)index] : null;

        public void Clear() => values.Clear();

        public void LoadMotionCaptureAnimation(string motionCaptureFilename, bool useRootTranslationOnly, Vector3 scale, bool synchronousLoad) =>
            Load(motionCaptureFilename, synchronousLoad);

        public void LoadMotionCaptureAnimationFromBuffer(string motionCaptureBuffer, bool useRootTranslationOnly, Vector3 scale, bool synchronousLoad) =>
            Load(motionCaptureBuffer, synchronousLoad);

        public void LoadBlendShapeAnimation(string blendShapeFilename, bool synchronousLoad) =>
            Load(blendShapeFilename, synchronousLoad);

        public void LoadBlendShapeAnimationFromBuffer(string blendShapeBuffer, bool synchronousLoad) =>
            Load(blendShapeBuffer, synchronousLoad);

        private void Load(string source, bool synchronousLoad)
        {
            LoadedFrom = source;
            if (synchronousLoad) LoadCompleted?.Invoke(this, EventArgs.Empty);
            else Tizen.Applications.CoreApplication.Post(() => LoadCompleted?.Invoke(this, EventArgs.Empty));
        }

        public void Dispose() { }
    }
}
