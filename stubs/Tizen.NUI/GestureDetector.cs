// Stand-in for the OS UI toolkit (Tizen.NUI): a detector of gestures on the views attached to it.
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class GestureDetector : BaseHandle
    {
        private static readonly List<GestureDetector> detectors = new List<GestureDetector>();
        private readonly List<View> attached = new List<View>();

        public GestureDetector()
        {
            detectors.Add(this);
        }

        public void Attach(View view)
        {
            if (view != null && !attached.Contains(view)) attached.Add(view);
        }

        public void Detach(View view) => attached.Remove(view);

        public void DetachAll() => attached.Clear();

        /// <summary>The live detectors attached to the view.</summary>
        internal static IEnumerable<T> AttachedTo<T>(View view) where T : GestureDetector
        {
            foreach (GestureDetector detector in detectors.ToArray())
            {
                if (detector is T found && !detector.Disposed && detector.attached.Contains(view)) yield return found;
            }
        }

        protected override void Dispose(DisposeTypes type)
        {
            attached.Clear();
            detectors.Remove(this);
            base.Dispose(type);
        }
    }
}
