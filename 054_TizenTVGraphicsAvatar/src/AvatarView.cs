using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.TV.Graphics.Avatar
{
    /// <summary>
    /// A view that shows avatar models: it holds each model's container and takes the size of the largest
    /// loaded one. Disposing it disposes the models it holds.
    /// </summary>
    public class AvatarView : View
    {
        private readonly List<AvatarModel> models = new List<AvatarModel>();

        /// <summary>
        /// Adds a model's container to this view.
        /// </summary>
        public void Add(AvatarModel avatar)
        {
            if (avatar == null || models.Contains(avatar))
            {
                return;
            }

            models.Add(avatar);
            avatar.ModelSizeChanged += OnModelSizeChanged;
            Add(avatar.GetContainer());
            updateSize();
            Log.I($"AvatarView - added avatar [{avatar.ID}]");
        }

        /// <summary>
        /// Removes a model's container from this view; the model is not disposed.
        /// </summary>
        public void Remove(AvatarModel avatar)
        {
            if (avatar == null || !models.Remove(avatar))
            {
                return;
            }

            avatar.ModelSizeChanged -= OnModelSizeChanged;
            Remove(avatar.GetContainer());
            updateSize();
            Log.I($"AvatarView - removed avatar [{avatar.ID}]");
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }

            foreach (var avatar in models)
            {
                avatar.ModelSizeChanged -= OnModelSizeChanged;
                avatar.Dispose();
            }

            models.Clear();
            base.Dispose(type);
        }

        private void OnModelSizeChanged(object sender, SizeChangedEventArgs e)
        {
            updateSize();
        }

        private void updateSize()
        {
            int width = 0, height = 0;
            foreach (var avatar in models)
            {
                if (avatar.IsModelLoaded)
                {
                    width = global::System.Math.Max(width, avatar.Size2D.Width);
                    height = global::System.Math.Max(height, avatar.Size2D.Height);
                }
            }

            Size2D = new Size2D(width, height);
        }
    }
}
