using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

namespace DorsaVel
{
    /// <summary>
    /// A view of a list of T: its Filter takes a T, and it enumerates the items that pass it.
    /// </summary>
    public class GenericCollectionView<T> : ListCollectionView, IEnumerable<T>
    {
        public GenericCollectionView(IEnumerable<T> items) : base(items.ToList())
        {
        }

        public new Func<T, bool> Filter
        {
            set => base.Filter = value == null ? (Predicate<object>)null : o => value((T)o);
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator() => ((IEnumerable)this).Cast<T>().GetEnumerator();
    }
}
