// Stand-in for the OS UI toolkit (Tizen.NUI): a callback for each frame drawn, which reads and sets the views' place,
// size, scale and colour by their ID. OnUpdate is called on the main loop's frames (Window); the reads and sets work on
// the views of the windows.
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class FrameUpdateCallbackInterface
    {
        public FrameUpdateCallbackInterface() { }

        /// <summary>Called for each frame with the seconds since the last one.</summary>
        public virtual void OnUpdate(float elapsedSeconds) { }

        private static View Find(uint id)
        {
            foreach (Window window in Window.Made)
            {
                View view = window.FindView(id);
                if (view != null) return view;
            }
            return null;
        }

        protected bool GetPosition(uint id, Vector3 position)
        {
            View view = Find(id);
            if (view == null || position == null) return false;
            position.X = view.PositionX;
            position.Y = view.PositionY;
            position.Z = view.Position.Z;
            return true;
        }

        protected bool GetPositionAndSize(uint id, Vector3 position, Vector3 size)
        {
            View view = Find(id);
            if (view == null || size == null || !GetPosition(id, position)) return false;
            Size viewSize = view.Size;
            size.X = viewSize.Width;
            size.Y = viewSize.Height;
            size.Z = viewSize.Depth;
            return true;
        }

        protected bool GetScale(uint id, Vector3 scale)
        {
            View view = Find(id);
            if (view == null || scale == null) return false;
            scale.X = view.Scale.X;
            scale.Y = view.Scale.Y;
            scale.Z = view.Scale.Z;
            return true;
        }

        protected bool BakePosition(uint id, Vector3 position)
        {
            View view = Find(id);
            if (view == null || position == null) return false;
            view.Position = new Position(position.X, position.Y, position.Z);
            return true;
        }

        protected bool BakeSize(uint id, Vector3 size)
        {
            View view = Find(id);
            if (view == null || size == null) return false;
            view.Size = new Size(size.X, size.Y, size.Z);
            return true;
        }

        protected bool BakeScale(uint id, Vector3 scale)
        {
            View view = Find(id);
            if (view == null || scale == null) return false;
            view.Scale = new Vector3(scale.X, scale.Y, scale.Z);
            return true;
        }

        protected bool BakeColor(uint id, Vector4 color)
        {
            View view = Find(id);
            if (view == null || color == null) return false;
            view.Color = new Color(color.X, color.Y, color.Z, color.W);
            return true;
        }

        /// <summary>Releases the callback; nothing is held here.</summary>
        public void Dispose() { }
    }
}
