using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// The popups' base: the one instance of each (059's <c>Singleton</c>, so <c>Singleton&lt;X&gt;.GetInstance()</c>
    /// here is the core's too), the views it adds on the window above the quick settings' own layer
    /// (<see cref="win_layer"/>, the root the pads are laid out in), and the image views showing a downloaded image
    /// (set again when a download is done, <see cref="UpdateImg"/>).
    /// </summary>
    public class Singleton<T> : Tizen.TV.Service.CoBA.Common.Singleton<T> where T : class
    {
        /// <summary>The view the quick settings are laid out in (the window's default layer until set).</summary>
        internal static View WinLayer { get; set; }

        protected static View win_layer => WinLayer;

        protected readonly object listLock = new object();
        protected readonly List<ImageView> listImage = new List<ImageView>();
        private readonly List<View> windowViews = new List<View>();

        protected void AddViewOnWindow(View view)
        {
            Window.Instance.Add(view);
            windowViews.Add(view);
        }

        /// <summary>Shows an image file on an image view, kept so that an update of the image reaches it.</summary>
        protected void SetCopiedImage(ImageView view, string url)
        {
            if (view == null)
            {
                return;
            }
            view.ResourceUrl = url;
            lock (listLock)
            {
                if (!listImage.Contains(view))
                {
                    listImage.Add(view);
                }
            }
        }

        /// <summary>Lets the image view's image go (the view stays listed for later updates).</summary>
        protected void UnCopiedImage(ImageView view)
        {
            if (view == null)
            {
                return;
            }
            view.ResourceUrl = "";
        }

        /// <summary>An image was downloaded again: the views showing one take it.</summary>
        public virtual void UpdateImg(string url)
        {
        }

        /// <summary>The popup goes away: its views on the window are hidden and its images let go.</summary>
        public virtual void Dispose()
        {
            foreach (View view in windowViews)
            {
                view.Hide();
            }
            lock (listLock)
            {
                foreach (ImageView view in listImage)
                {
                    UnCopiedImage(view);
                }
            }
        }
    }
}
