// Stand-in for the OS UI toolkit's motion data (Tizen.NUI.Scene3D.MotionData): keeps the motions added to it; a load
// reads a BVH or blend-shape file or buffer (MotionFileReader) and adds its motions and duration, then completes (on
// the main loop's next turn, or at once when synchronous); what does not read logs an error and adds nothing.
using System;
using System.Collections.Generic;
using System.IO;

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
            Load(motionCaptureFilename, () => MotionFileReader.ReadBvh(File.ReadAllText(motionCaptureFilename), useRootTranslationOnly, scale), synchronousLoad);

        public void LoadMotionCaptureAnimationFromBuffer(string motionCaptureBuffer, bool useRootTranslationOnly, Vector3 scale, bool synchronousLoad) =>
            Load(motionCaptureBuffer, () => MotionFileReader.ReadBvh(motionCaptureBuffer, useRootTranslationOnly, scale), synchronousLoad);

        public void LoadBlendShapeAnimation(string blendShapeFilename, bool synchronousLoad) =>
            Load(blendShapeFilename, () => MotionFileReader.ReadBlendShapes(File.ReadAllText(blendShapeFilename)), synchronousLoad);

        public void LoadBlendShapeAnimationFromBuffer(string blendShapeBuffer, bool synchronousLoad) =>
            Load(blendShapeBuffer, () => MotionFileReader.ReadBlendShapes(blendShapeBuffer), synchronousLoad);

        private void Load(string source, Func<(List<MotionValue> values, int duration)> read, bool synchronousLoad)
        {
            LoadedFrom = source;
            Action load = () =>
            {
                try
                {
                    var (motions, duration) = read();
                    values.AddRange(motions);
                    Duration = duration;
                }
                catch (Exception e)
                {
                    Tizen.Log.Error("NUI", "motion not read: " + e.Message);
                }
                LoadCompleted?.Invoke(this, EventArgs.Empty);
            };
            if (synchronousLoad) load();
            else Tizen.Applications.CoreApplication.Post(load);
        }

        public void Dispose() { }
    }
}
