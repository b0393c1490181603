using System.Collections.Generic;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// A page's view model over its <see cref="PageModelBase"/> (<c>refModel</c>), observed by its views:
    /// <see cref="Notify"/> hands each event to every view added with <see cref="AddObserver"/>.
    /// </summary>
    public abstract class PageViewModelBase
    {
        protected PageModelBase refModel;

        private readonly List<PageViewBase> observers = new List<PageViewBase>();

        protected PageViewModelBase(PageModelBase model)
        {
            refModel = model;
        }

        public void AddObserver(PageViewBase observer)
        {
            lock (observers)
            {
                observers.Add(observer);
            }
        }

        public void RemoveObserver(PageViewBase observer)
        {
            lock (observers)
            {
                observers.Remove(observer);
            }
        }

        protected void Notify(PageViewModelEventArgs args)
        {
            PageViewBase[] list;
            lock (observers)
            {
                list = observers.ToArray();
            }
            foreach (PageViewBase observer in list)
            {
                observer?.OnNotify(args);
            }
        }

        /// <summary>An event of the model (nothing to do unless a view model handles it).</summary>
        public virtual void OnNotify(PageModelEventArgs args)
        {
        }
    }
}
