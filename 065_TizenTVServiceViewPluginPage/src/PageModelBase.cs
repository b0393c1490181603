using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    /// <summary>
    /// The tile tree of a page built from the CoBA entities, observed by its view models: <see cref="Notify"/> hands each
    /// event to every view model added with <see cref="AddObserver"/>, in the order they were added.
    /// </summary>
    public abstract class PageModelBase
    {
        private readonly List<PageViewModelBase> observers = new List<PageViewModelBase>();

        public void AddObserver(PageViewModelBase observer)
        {
            lock (observers)
            {
                observers.Add(observer);
            }
        }

        public void RemoveObserver(PageViewModelBase observer)
        {
            lock (observers)
            {
                observers.Remove(observer);
            }
        }

        protected void Notify(PageModelEventArgs args)
        {
            PageViewModelBase[] list;
            lock (observers)
            {
                list = observers.ToArray();
            }
            foreach (PageViewModelBase observer in list)
            {
                observer?.OnNotify(args);
            }
        }

        public abstract Tile AddItem(Entity parent, Entity entity, bool tryNotify = true);

        public abstract Tile AddItem(Entity parent, Entity entity, List<string> childList, bool force = false);

        public abstract void RemoveItem(Entity parent, Entity entity, bool tryNotify = true);

        public abstract Tile UpdateItem(Entity entity, Entity replace = null);

        public abstract Tile UpdateItem(Entity entity, bool tryNotify);

        public abstract void UpdateChild(Entity entity, List<string> childList);

        public abstract bool MoveItem(Tile parent, Tile previous, Tile curr);

        public abstract void NotifyDownloadDone(string url);

        public abstract IReadOnlyList<Tile> GetChildren(Tile parent);

        public abstract Entity MapEntity(Tile tile);
    }
}
