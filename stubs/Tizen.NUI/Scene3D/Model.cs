// Stand-in for the OS UI toolkit's 3-D model (Tizen.NUI.Scene3D.Model): keeps its resource path, lighting and the
// animations added to it; nothing is decoded or drawn. Its resources count as loaded on the main loop's next turn.
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI.Scene3D
{
    public class Model : View
    {
        private readonly List<Animation> animations = new List<Animation>();

        public Model(string modelUrl, string resourceDirectoryUrl = "")
        {
            ModelUrl = modelUrl;
            ResourceDirectoryUrl = resourceDirectoryUrl;
            Tizen.Applications.CoreApplication.Post(() => ResourcesLoaded?.Invoke(this, EventArgs.Empty));
        }

        public string ModelUrl { get; }

        public string ResourceDirectoryUrl { get; }

        public event EventHandler ResourcesLoaded;

        public string DiffuseUrl { get; private set; }

        public string SpecularUrl { get; private set; }

        public float IblScaleFactor { get; private set; } = 1;

        public void SetImageBasedLightSource(string diffuseUrl, string specularUrl, float scaleFactor = 1)
        {
            DiffuseUrl = diffuseUrl;
            SpecularUrl = specularUrl;
            IblScaleFactor = scaleFactor;
        }

        public void AddAnimation(Animation animation) => animations.Add(animation);

        public uint GetAnimationCount() => (uint)animations.Count;

        public Animation GetAnimation(uint index) => index < animations.Count ? animations[(int)index] : null;

        /// <summary>An animation of the motion on this model: as long as the motion's duration, moving nothing here.</summary>
        public Animation GenerateMotionDataAnimation(MotionData motionData)
        {
            if (motionData == null || motionData.GetMotionCount() == 0) return null;
            return new Animation(motionData.Duration);
        }
    }
}
