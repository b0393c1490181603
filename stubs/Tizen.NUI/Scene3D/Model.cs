// Stand-in for the OS UI toolkit's 3-D model (Tizen.NUI.Scene3D.Model): reads its glTF/GLB file on the main loop's next
// turn (SharpGLTF): each of the file's animations becomes one of the model's (as long as it, moving nothing) and the
// model takes the size of its scene's bounds; then its resources count as loaded (a file that does not read logs an
// error and loads with no animations). It keeps its lighting and the animations added to it; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using Tizen.NUI.BaseComponents;
using V3 = System.Numerics.Vector3;

namespace Tizen.NUI.Scene3D
{
    public class Model : View
    {
        private readonly List<Animation> animations = new List<Animation>();

        public Model(string modelUrl, string resourceDirectoryUrl = "")
        {
            ModelUrl = modelUrl;
            ResourceDirectoryUrl = resourceDirectoryUrl;
            Tizen.Applications.CoreApplication.Post(() =>
            {
                LoadFile();
                ResourcesLoaded?.Invoke(this, EventArgs.Empty);
            });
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

        private void LoadFile()
        {
            SharpGLTF.Schema2.ModelRoot file;
            try
            {
                string path = string.IsNullOrEmpty(ResourceDirectoryUrl) ? ModelUrl : Path.Combine(ResourceDirectoryUrl, ModelUrl);
                file = SharpGLTF.Schema2.ModelRoot.Load(path);
            }
            catch (Exception e)
            {
                Tizen.Log.Error("NUI", "model " + ModelUrl + " not read: " + e.Message);
                return;
            }
            foreach (var animation in file.LogicalAnimations)
            {
                animations.Add(new Animation((int)Math.Round(animation.Duration * 1000)));
            }
            V3 min = new V3(float.MaxValue), max = new V3(float.MinValue);
            foreach (var node in file.LogicalNodes)
            {
                if (node.Mesh == null) continue;
                foreach (var primitive in node.Mesh.Primitives)
                {
                    var positions = primitive.GetVertexAccessor("POSITION");
                    if (positions == null) continue;
                    foreach (V3 p in positions.AsVector3Array())
                    {
                        V3 w = V3.Transform(p, node.WorldMatrix);
                        min = V3.Min(min, w);
                        max = V3.Max(max, w);
                    }
                }
            }
            if (min.X <= max.X) Size = new Size(max.X - min.X, max.Y - min.Y, max.Z - min.Z);
        }
    }
}
