/*
 * Extends ObservableCollection with batch, swap and refresh helpers. AddRange writes straight into
 * the inner list and then raises a single Reset, or no notice at all if the caller asks for none.
 * Swap builds an exchange out of two Move calls. NotifyItemChanged raises a Replace notice for an
 * item that was changed in place.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// An observable list that adds many items with one (or no) change notice
    /// </summary>
    public class ChannelObservableCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items, bool notifyCollectionChanged = true)
        {
            foreach (var item in items)
            {
                // Adding through Items skips the per-item notices that Add would raise.
                Items.Add(item);
            }
            if (notifyCollectionChanged)
            {
                // When notifyCollectionChanged is false, listeners learn nothing until
                // SendOnCollectionChanged is called.
                SendOnCollectionChanged();
            }
        }

        public void SendOnCollectionChanged()
        {
            OnPropertyChanged(new PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            // Reset tells listeners to reread the whole list rather than apply a single change.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>Exchanges two items, telling each move.</summary>
        public void Swap(int index1, int index2)
        {
            if (index1 == index2)
            {
                return;
            }
            int first = global::System.Math.Min(index1, index2);
            int second = global::System.Math.Max(index1, index2);
            // Swapping 2 and 5 in [a,b,c,d,e,f]: Move(5,2) gives [a,b,f,c,d,e], since c slid to
            // index 3.
            Move(second, first);
            // Move(3,5) then gives [a,b,f,d,e,c], with d and e back in their original places.
            Move(first + 1, second);
        }

        public void NotifyItemChanged(int index)
        {
            // Old and new item are the same object, so listeners redraw that index without the
            // list changing.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, this[index], this[index], index));
        }
    }
}
