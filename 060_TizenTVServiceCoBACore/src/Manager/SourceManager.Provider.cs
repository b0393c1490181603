/*
 * Keeps the last current source ID and hands it to every still-live current-source handler. The ID
 * is null until OnCurrentSourceChanged has run once.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    /// <summary>
    /// The current source provider: told of a current-source change it reads the current source, told of a
    /// source-info change it calls the current source handlers with it.
    /// </summary>
    public sealed partial class SourceManager
    {
        internal interface IPrivateListener
        {
            void OnCurrentSourceChanged();
        }

        internal interface IListener
        {
            void OnSourceInfoChanged();
        }

        private sealed class CurrentSourceProvider : IPrivateListener, IListener
        {
            private string currentSourceID = null;

            public void OnCurrentSourceChanged()
            {
                CurrentSourceInfo.GetCurrentSource(out currentSourceID, out _);
            }

            public void OnSourceInfoChanged()
            {
                // Live handlers are collected under lockForCurrentSourceEvent and called after it
                // is released, so a handler that adds or removes handlers runs without the lock
                // held.
                List<CurrentSourceEvent> handlers = new List<CurrentSourceEvent>();
                lock (lockForCurrentSourceEvent)
                {
                    foreach (var item in currentSourceEventHandler)
                    {
                        // Handlers are held weakly; one whose target has been collected is skipped
                        // here, not removed from the list.
                        if (item.TryGetTarget(out var handler))
                        {
                            handlers.Add(handler);
                        }
                    }
                }
                // Every handler gets the same args, carrying the ID as of this call, with
                // SourceManager.GetInstance() as sender.
                var args = new CurrentSourceEventArgs(currentSourceID);
                foreach (var handler in handlers)
                {
                    handler(SourceManager.GetInstance(), args);
                }
            }
        }

        internal readonly object provider = new CurrentSourceProvider();
    }
}
