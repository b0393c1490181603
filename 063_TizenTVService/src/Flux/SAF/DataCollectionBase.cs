/*
 * Holds an ordered list of arbitrary model objects and reports some of its changes to subscribers
 * through INotifyCollectionChanged. Inserts, removals and moves raise CollectionChanged with the
 * affected item and indices, while AddModel, ClearAll and OrderBy raise no collection event.
 * Subscriptions go to a private delegate, and RaiseCollectionChanged is public, so code that
 * changes the list silently can announce the change itself. DataList and GetDataList return the
 * live list, not a copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Tizen.TV.Service.Flux.SAF
{
    /// <summary>
    /// Collection type class
    /// </summary>
    public class DataCollectionBase : ModelBase, INotifyCollectionChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                this.collectionChanged += value;
            }
            remove
            {
                this.collectionChanged -= value;
            }
        }

        private List<object> dataList = new List<object>();

        private string classType;
        private NotifyCollectionChangedEventHandler collectionChanged;

        public DataCollectionBase()
        {
            // classType is taken from the runtime type, so a subclass logs its own full name.
            classType = this.GetType().FullName;
            SAFLogger.Log("###################DatacollectionBase, collectionType = " + classType);
        }

        public List<object> DataList
        {
            get
            {
                return dataList;
            }
            set
            {
                SetProperty(ref dataList, value);
            }
        }

        /// <summary>
        /// Indices at or past ModelSize return null instead of throwing; a negative index still
        /// reaches the list indexer, which throws ArgumentOutOfRangeException.
        /// </summary>
        public object GetModel(int index)
        {
            object item = null;
            if (index < this.dataList.Count)
                item = this.dataList[index];
            return item;
        }
        public void AddModel(object item)
        {
            dataList.Add(item);
        }

        public int ModelSize
        {
            get { return this.dataList.Count; }
        }

        /// <summary>
        /// There is no range check here: List.Insert accepts 0 through ModelSize and throws outside
        /// that range. The Add event is raised after the insert, so handlers already see the new
        /// item at index.
        /// </summary>
        public void InsertModel(int index, object item, bool sendEvent = true)
        {
            this.dataList.Insert(index, item);

            if (sendEvent)
            {
                SAFLogger.Log("RaiseCollectionChanged, Insert");
                NotifyCollectionChangedEventArgs eventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index);
                RaiseCollectionChanged(eventArgs);
            }
        }

        public void RemoveModel(int index, bool sendEvent = true, int needAni=0)
        {
            if (index < 0 || index >= this.dataList.Count)
            {
                SAFLogger.Log("Index out of range.");
                return;
            }

            // The Remove event is raised while the item is still in the list, so handlers can read
            // it at index. It is removed afterwards even if a handler threw, because
            // RaiseCollectionChanged catches the exception.
            if (sendEvent)
            {
                SAFLogger.Log("RaiseCollectionChanged, Remove.");
                object item = this.dataList[index];
                NotifyCollectionChangedEventArgs eventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index);
                RaiseCollectionChanged(eventArgs);
            }
            this.dataList.RemoveAt(index);
        }

        /// <summary>
        /// Both indices must lie inside the current list or the call does nothing, and newIndex
        /// counts positions after the item is taken out. Example: [A,B,C] with MoveModel(0,2)
        /// removes A to get [B,C], inserts it at 2 to get [B,C,A], then raises Move with item A,
        /// newIndex 2, oldIndex 0.
        /// </summary>
        public void MoveModel(int oldIndex, int newIndex)
        {
            if (oldIndex < 0 || oldIndex >= this.ModelSize || newIndex < 0 || newIndex >= this.ModelSize)
            {
                return;
            }
            object item = this.GetModel(oldIndex);
            this.dataList.RemoveAt(oldIndex);
            this.dataList.Insert(newIndex, item);
            NotifyCollectionChangedEventArgs eventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, newIndex, oldIndex);
            RaiseCollectionChanged(eventArgs);
        }
        public void ClearAll()
        {
            // Empties the list without raising CollectionChanged.
            this.dataList.Clear();
        }

        public List<object> GetDataList()
        {
            return dataList;
        }

        public void RaiseCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
        {
            SAFLogger.Log("RaiseCollectionChanged, NotifyCollectionChangedEventArgs");

            if (this.collectionChanged != null)
            {
                SAFLogger.Log("RaiseCollectionChanged, Invoke callback.");
                // Handler exceptions are caught and logged, so the caller's change goes on. A
                // throwing handler still stops any handlers after it in the delegate list.
                try
                {
                    SAFLogger.Log("Invoke callback. this: " + this + ",eventArgs:" + eventArgs.ToString());
                    SAFLogger.Log("collectionChanged: " + collectionChanged);
                    this.collectionChanged(this, eventArgs);
                }
                catch (Exception e)
                {
                    SAFLogger.Log("e = " + e.Message);
                }
            }
        }
        /// <summary>
        /// Sorts by ModelBase.Type with a stable sort; items that are not ModelBase get a null key.
        /// The sorted copy replaces the field, so lists obtained earlier from DataList or
        /// GetDataList keep the old order, and no event is raised.
        /// </summary>
        public void OrderBy()
        {
            var newList = dataList.OrderBy(s => (s as ModelBase)?.Type)?.ToList();
            this.dataList = newList;
        }
    }
}
