using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace BRIRENEX.Common.Core
{
    /// <summary>
    /// An ObservableCollection that can sort itself in place.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Sorts by the items' default comparer; equal items keep their order. With isNotifying
        /// false no CollectionChanged is raised, so a handler that itself sorts the collection is
        /// not re-entered.
        /// </summary>
        public void Sort(ListSortDirection direction, bool isNotifying)
        {
            CheckReentrancy();

            var sorted = direction == ListSortDirection.Ascending
                ? Items.OrderBy(item => item, Comparer<T>.Default).ToList()
                : Items.OrderByDescending(item => item, Comparer<T>.Default).ToList();

            Items.Clear();
            foreach (var item in sorted)
            {
                Items.Add(item);
            }

            if (isNotifying)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }
    }
}
