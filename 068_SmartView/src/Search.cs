using System;
using System.Collections.Generic;

namespace SmartView
{
    /// <summary>
    /// Called with the result of an asynchronous request: the result, or an error.
    /// </summary>
    public delegate void OnResultHandler<T>(T result, Error error);

    /// <summary>
    /// Device search: what a search provider reports to.
    /// </summary>
    public class Search
    {
        /// <summary>
        /// Told of each service a search finds, and of each it loses.
        /// </summary>
        public interface ISearchListener
        {
            void OnFound(Service service);
            void OnLost(Service service);
        }
    }

    /// <summary>
    /// A way of finding the services on the network; keeps the services found and tells its listener.
    /// </summary>
    public abstract class SearchProvider
    {
        private readonly List<Service> services = new List<Service>();
        private readonly Search.ISearchListener searchListener;

        protected SearchProvider()
        {
        }

        protected SearchProvider(Search.ISearchListener searchListener)
        {
            this.searchListener = searchListener;
        }

        /// <summary>
        /// True while a search is in progress.
        /// </summary>
        public bool Searching { get; protected set; }

        public abstract void Start();

        public abstract bool Stop();

        /// <summary>
        /// The services found so far.
        /// </summary>
        public List<Service> GetServices()
        {
            lock (services)
            {
                return new List<Service>(services);
            }
        }

        /// <summary>
        /// Keeps a newly found service and tells the listener; a service already kept (same id) is not reported again.
        /// </summary>
        protected internal void AddService(Service service)
        {
            lock (services)
            {
                if (service == null || services.Exists(s => s.Id == service.Id))
                {
                    return;
                }
                services.Add(service);
            }
            searchListener?.OnFound(service);
        }

        protected internal void RemoveServiceAndNotify(Service service)
        {
            bool removed;
            lock (services)
            {
                removed = services.Remove(service);
            }
            if (removed)
            {
                searchListener?.OnLost(service);
            }
        }

        public Service GetServiceById(string id)
        {
            lock (services)
            {
                return services.Find(s => s.Id == id);
            }
        }

        public Service GetServiceByIP(string ip)
        {
            lock (services)
            {
                return services.Find(s => s.Uri != null && s.Uri.Host == ip);
            }
        }

        protected void ClearServices()
        {
            lock (services)
            {
                services.Clear();
            }
        }
    }
}
